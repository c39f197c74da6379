/*
 * Checks and stores the sales receipt field mapping edited in dataGridViewMapping, where each row
 * holds a field name, a source column, a constant and a function in cells 0 to 3. Each row's
 * placeholders are cleared, required or malformed entries prompt through
 * CommonUtilities.ShowMappingMessage, and the cells are copied into the Mappings, ConstantMappings
 * and FunctionMappings of a UserMappings object. Outside New mode that object is the shared
 * SelectedMapping, first checked against the test sheet's columns; in New mode it is built fresh
 * and its name checked against MappingsList. Saving needs at least one mapped row and closes the
 * dialog with OK.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Imaging;
using BriveVel;
using EDI.Constant;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        #region Protected Methods

        #region Protected Methods For Sales Receipt Mapping

        /// <summary>
        /// Returns early and leaves the dialog open on a refused combo selection, a missing sheet
        /// column, any Cancel answer to a prompt, a grid with no mapped row or, in New mode, a
        /// blank or duplicate name. Otherwise it closes the form with DialogResult.OK. The two
        /// branches below run the same row rules but differ in which UserMappings object receives
        /// the rows and in which checks come before and after the grid pass.
        /// </summary>
        protected void SaveSalesReceiptMapping()
        {
            // Collects one character per processed row: '1' when the row ends with a column or a
            // constant, '0' when both cells are null. For a grid of three rows where only the
            // second is mapped it ends as "010". That holds a '1', so the mapping is saved. Only
            // one of the two branches below runs, so the string never mixes rows from both.
            string isMappingEntered = string.Empty;
            // The combo selection is checked only outside New mode. Index 0 is refused with an
            // error before any grid cell or mapping is touched.
            if (m_Mode != MappingMode.New && (comboBoxMappingNames.SelectedIndex == 0))
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Outside New mode the rows are written into the UserMappings instance already held by
            // CommonUtilities.SelectedMapping. The edits therefore change that shared object
            // itself, not a separate copy built here.
            if (m_Mode != MappingMode.New)
            {
                UserMappings userMappingsSelectedForADD = CommonUtilities.GetInstance().SelectedMapping;

                // If no mapping is selected, the column check, the grid pass and the save are all
                // skipped. Control goes straight to the close at the end of this branch.
                if (userMappingsSelectedForADD != null)
                {
                    GetInstance();

                    // Column names are read from the sheet named by TestSheetName. A null result
                    // skips the whole column check below, and the grid then proceeds without being
                    // compared with the sheet.
                    Collection<string> availableColumns = ExcellUtility.GetInstance().GetColumnNames(this.TestSheetName);

                    if (availableColumns != null && userMappingsSelectedForADD != null)
                    {
                        bool isIn = false;

                        // Every non-empty column name chosen in the grid must appear
                        // among the test sheet's column names. Empty entries count as present. The
                        // loop stops at the first missing name, so isIn ends false exactly when
                        // some grid column is absent. If the grid holds no rows the loop
                        // never runs, isIn stays false, and the warning below blocks the save.
                        for (int idx = 0; idx < dataGridViewMapping.Rows.Count; idx++)
                        {
                            if (GridColumn(idx) != string.Empty)
                            {
                                // Collection.Contains uses default string equality, which is exact
                                // and case-sensitive. A grid "Date" does not match a sheet
                                // column "date".
                                isIn = availableColumns.Contains(GridColumn(idx));
                            }
                            else
                                isIn = true;
                            if (!isIn)
                                break;
                        }

                        // A missing column stops here, before any grid cell is changed and before
                        // any value is Set on the mapping.
                        if (!isIn)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }

                    // Each row is first normalized in place in the grid and then written into the
                    // mapping. If a prompt later cancels, rows already visited have been Set on
                    // the shared mapping object and their grid cells stay changed, but Save is not
                    // reached.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        // Cell 0 holds the target field name and is read with ToString, so every
                        // row must carry one. A name that matches no case below still gets the
                        // constant-over-column rule and the Set calls after the switch.
                        switch (row.Cells[0].Value.ToString())
                        {
                            // Customer name is one of three required fields, with the ref number
                            // and item name. Each of them separates three cases: both cells null,
                            // a column with no constant, and a column together with a constant.
                            case "CustomerRefFullName":
                                // With both cells null nothing maps this field. The user is warned
                                // unless an earlier Ignore already set m_CustomerNameIndex to 1.
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    // m_CustomerNameIndex is a form field, so it keeps its value
                                    // between calls. After an Ignore it is 1 and later saves in
                                    // this form skip the prompt; after a Cancel it is set back to
                                    // 0 and the prompt returns next time.
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string strMessage = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult rs = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                        // The DialogResult is compared through its enum name, so
                                        // only the Cancel and Ignore buttons branch. Any other
                                        // result leaves the flag as it was and falls through to
                                        // the clearing of the column cell.
                                        if (Convert.ToString(rs) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            // Returning here aborts the save with nothing
                                            // persisted by this call. The dialog stays open so the
                                            // user can fill the row.
                                            return;
                                        }
                                        else if (Convert.ToString(rs) == "Ignore")
                                        {
                                            // Storing 1 here means the rest of this form's life
                                            // treats a missing customer name as accepted.
                                            m_CustomerNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    // Cell 1 is nulled on every path out of this branch, so the
                                    // row always ends with both cells null and records '0'.
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        // "<None>" and the empty string both mean no column was
                                        // picked. They get the same warning as a field with
                                        // nothing mapped.
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_CustomerNameIndex == 0)
                                            {
                                                string strMessage = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult rs = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                                if (Convert.ToString(rs) == "Cancel")
                                                {
                                                    m_CustomerNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(rs) == "Ignore")
                                                {
                                                    m_CustomerNameIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            // Whatever the answer, the placeholder never reaches
                                            // the saved mapping: the null cell is stored as an
                                            // empty string.
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        // When both cells are set, a non-empty constant wins and
                                        // the column is dropped. A constant holding the empty
                                        // string leaves the column in place.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            // Optional fields like this one only turn "<None>" or an empty string
                            // into null, so the saved Mappings entry is empty instead of the
                            // placeholder text. No prompt is shown, and any constant in cell 2 is
                            // left to the handling after the switch.
                            case "ClassRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // This is handled like the class field. A real column name passes
                            // through unchanged.
                            case "TemplateRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Date fields accept either a column or a constant. Only a constant is
                            // checked for a parsable date; a column name is never parsed.
                            case "TxnDate":
                                // This test makes sure that when cell 2 is null, cell 1 is not.
                                // The ToString call on cell 1 just below therefore always has a
                                // value.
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
                                        // A constant holding the empty string skips the date
                                        // check. Because it is not null, it is stored as an empty
                                        // constant.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime resultDate = new DateTime();
                                            // The constant is first parsed with the current
                                            // culture's rules, and success ends this case.
                                            // Example: under a culture that puts the month first,
                                            // "12/31/2024" parses here.
                                            if(DateTime.TryParse(row.Cells[2].Value.ToString(),out resultDate))
                                            {
                                                // This break leaves the switch, not the foreach. The
                                                // row still reaches the constant-over-column rule
                                                // and the Set calls below.
                                                break;
                                            }
                                            // When the culture-based parse fails, the fixed
                                            // day-first pattern is tried with the invariant
                                            // culture. Example: "31/12/2024" fails above under a
                                            // month-first culture but matches dd/MM/yyyy, so it is
                                            // accepted. "99/99/2024" fails both and leads to the
                                            // prompt.
                                            bool isValidFormat = false;
                                            try
                                            {
                                                string format = "dd/MM/yyyy";
                                                DateTime dt = DateTime.ParseExact(row.Cells[2].Value.ToString(), format, System.Globalization.CultureInfo.InvariantCulture);
                                                isValidFormat = true;
                                            }
                                            catch
                                            {
                                                isValidFormat = false;
                                            }
                                            if (isValidFormat)
                                                break;
                                            // The message quotes the constant exactly as typed in
                                            // cell 2, so the user sees the rejected text.
                                            string strMessage = "This TxnDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult rs = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                            // Cancel clears both the column and the constant in
                                            // the grid before aborting. The rejected date is
                                            // therefore gone from the row when the dialog returns
                                            // to the user.
                                            if (Convert.ToString(rs) == "Cancel")
                                            {
                                                row.Cells[1].Value = null;
                                                row.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(rs) == "Ignore")
                                            {
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                                break;
                            // The ref number is required and follows the customer-name logic. It
                            // has its own remembered flag, m_RefNumIndex, so ignoring one required
                            // field does not silence the prompts for the others.
                            case "SalesReceiptRefNumber":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    // As with the customer name, 0 means the user has not yet
                                    // chosen Ignore in this form.
                                    if (m_RefNumIndex == 0)
                                    {
                                        string strMessage = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult rs = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                        if (Convert.ToString(rs) == "Cancel")
                                        {
                                            m_RefNumIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(rs) == "Ignore")
                                        {
                                            m_RefNumIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    // The row ends with both cells null and adds '0' to
                                    // isMappingEntered, whichever answer was given.
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_RefNumIndex == 0)
                                            {
                                                string strMessage = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult rs = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                                if (Convert.ToString(rs) == "Cancel")
                                                {
                                                    m_RefNumIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(rs) == "Ignore")
                                                {
                                                    m_RefNumIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        // A non-empty constant replaces the chosen column here.
                                        // The same rule is applied again to every row after the
                                        // switch.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            // The check number is optional; only a placeholder column is cleared.
                            case "CheckNumber":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The payment method gets placeholder clearing only. A constant is
                            // stored as typed, with no check against a list of methods.
                            case "PaymentMethodRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The item name is the third required field. It uses m_ItemNameIndex
                            // in the same way the customer name uses its own flag.
                            case "ItemRefFullName":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    // An earlier Ignore on the item name in this form leaves this
                                    // at 1 and skips the prompt.
                                    if (m_ItemNameIndex == 0)
                                    {
                                        string strMessage = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult rs = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                        if (Convert.ToString(rs) == "Cancel")
                                        {
                                            m_ItemNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            // This aborts the save before later rows are visited.
                                            // Their grid cells are left as the user entered them.
                                            return;
                                        }
                                        else if (Convert.ToString(rs) == "Ignore")
                                        {
                                            m_ItemNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    // Nulling cell 1 here keeps the row unmapped, and it
                                    // contributes '0'.
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_ItemNameIndex == 0)
                                            {
                                                string strMessage = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult rs = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                                if (Convert.ToString(rs) == "Cancel")
                                                {
                                                    m_ItemNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(rs) == "Ignore")
                                                {
                                                    m_ItemNameIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        // Same rule as the other required fields: a typed constant
                                        // takes priority over a chosen column.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            // DueDate is validated exactly like TxnDate. Only the field name in
                            // the prompt differs.
                            case "DueDate":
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
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime resultDate = new DateTime();
                                            // A constant the current culture can read is accepted
                                            // without trying the fixed pattern.
                                            if(DateTime.TryParse(row.Cells[2].Value.ToString(),out resultDate))
                                            {
                                                break;
                                            }
                                            bool isValidFormat = false;
                                            try
                                            {
                                                string format = "dd/MM/yyyy";
                                                DateTime dt = DateTime.ParseExact(row.Cells[2].Value.ToString(), format, System.Globalization.CultureInfo.InvariantCulture);
                                                isValidFormat = true;
                                            }
                                            catch
                                            {
                                                isValidFormat = false;
                                            }
                                            if (isValidFormat)
                                                break;
                                            // An Ignore answer here keeps a due date constant that
                                            // neither parse accepted.
                                            string strMessage = "This DueDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult rs = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                            if (Convert.ToString(rs) == "Cancel")
                                            {
                                                // Both cells are cleared, so the row shows as
                                                // unmapped when the user returns to the grid.
                                                row.Cells[1].Value = null;
                                                row.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(rs) == "Ignore")
                                            {
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                                break;

                            // The sales rep is optional; only a placeholder column is cleared.
                            case "SalesRepRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // The FOB field is optional and gets placeholder clearing only.
                            case "FOB":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // ShipDate uses the same two-step date check as the other date fields.
                            case "ShipDate":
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
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime resultDate = new DateTime();
                                            if(DateTime.TryParse(row.Cells[2].Value.ToString(),out resultDate))
                                            {
                                                break;
                                            }
                                            bool isValidFormat = false;
                                            try
                                            {
                                                string format = "dd/MM/yyyy";
                                                // The pattern needs day, then month, then a
                                                // four-digit year, separated by slashes.
                                                DateTime dt = DateTime.ParseExact(row.Cells[2].Value.ToString(), format, System.Globalization.CultureInfo.InvariantCulture);
                                                isValidFormat = true;
                                            }
                                            catch
                                            {
                                                isValidFormat = false;
                                            }
                                            if (isValidFormat)
                                                break;
                                            // As with the other dates, Ignore keeps the unparsed
                                            // constant and Cancel removes it.
                                            string strMessage = "This ShipDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult rs = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                            if (Convert.ToString(rs) == "Cancel")
                                            {
                                                row.Cells[1].Value = null;
                                                row.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(rs) == "Ignore")
                                            {
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                                break;

                            // The ship method gets placeholder clearing only.
                            case "ShipMethodRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // The deposit account is optional here. A constant is stored as typed,
                            // with no check against known accounts.
                            case "DepositToAccountRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // Only the placeholder is cleared. A chosen column name passes through
                            // unchanged, and the earlier sheet check is the only test that it
                            // exists.
                            case "Other1":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // Handled the same way as Other1.
                            case "Other2":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // The five billing address lines are handled independently, so a
                            // mapping may fill any subset of them.
                            case "BillAddr1":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "BillAddr2":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "BillAddr3":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "BillAddr4":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "BillAddr5":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // The billing city, state, postal code and country below are optional
                            // and are only cleared of placeholders.
                            case "BillCity":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "BillState":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "BillPostalCode":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "BillCountry":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // The bill note is optional, like the address lines.
                            case "BillNote":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // The shipping address lines mirror the billing ones. Each is cleared
                            // of placeholders on its own.
                            case "ShipAddr1":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "ShipAddr2":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "ShipAddr3":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "ShipAddr4":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "ShipAddr5":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // The shipping city, state, postal code and country below follow the
                            // same optional rule.
                            case "ShipCity":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "ShipState":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "ShipPostalCode":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "ShipCountry":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // The ship note is optional, like the shipping address lines.
                            case "ShipNote":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // The line description is optional, and a constant here is stored as
                            // typed.
                            case "Description":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // Quantity, Rate and Amount get no numeric check here. A constant for
                            // any of them is stored exactly as typed, unlike the date fields.
                            case "Quantity":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "Rate":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // The line class is optional and is only cleared of placeholders.
                            case "SalesReceiptLineClassName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "Amount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // The unit of measure is optional and gets placeholder clearing only.
                            case "UnitOfMeasure":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // The item sales tax and the inventory site below are optional line
                            // fields, only cleared of placeholders.
                            case "ItemSalesTaxRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "InventorySiteRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // The sales tax code is optional here, with the same placeholder rule.
                            case "SalesTaxCodeRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // The customer message is optional and is only cleared of
                            // placeholders.
                            case "CustomerMsgRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // Flag fields such as this one, IsToBePrinted, IsPending and
                            // IsTaxIncluded also store a constant as typed. There is no check that
                            // it reads as true or false.
                            case "IsToBeEmailed":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "IsToBePrinted":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "IsPending":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // The customer sales tax code is optional, with the same placeholder
                            // rule.
                            case "CustomerSalesTaxCodeRefFullName":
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

                            // The exchange rate constant is not checked as a number, the same as
                            // Quantity and Amount.
                            case "ExchangeRate":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // Memo, Phone, Fax and Email are the last optional fields and are only
                            // cleared of placeholders.
                            case "Memo":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "Phone":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "Fax":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "Email":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }
                        // This runs for every row, listed above or not. A non-empty constant
                        // always replaces the column, so a row never saves both. Example: column
                        // "Cust" with constant "Walk-in" saves an empty Mappings entry and
                        // "Walk-in" as the ConstantMappings entry.
                        if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                        {
                            row.Cells[1].Value = null;
                        }
                        // Each null cell is stored as an empty string. Every grid row therefore
                        // writes an entry into all three collections under the field name from
                        // cell 0, even when nothing is mapped.
                        userMappingsSelectedForADD.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                        userMappingsSelectedForADD.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                        // The function cell is copied as is. It plays no part in deciding whether
                        // the row counts as mapped.
                        userMappingsSelectedForADD.FunctionMappings.Set(row.Cells[0].Value.ToString(), row.Cells[3].Value == null ? string.Empty : row.Cells[3].Value.ToString());
                        // A row counts as mapped when either cell is still non-null after
                        // normalization. A constant cell holding the empty string is not null, so
                        // such a row adds '1'.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            isMappingEntered += "0";
                        }
                        else
                        {
                            isMappingEntered += "1";
                        }
                    }
                    // If every row ended with both cells null, the string holds only zeros (or is
                    // empty for an empty grid), and the save is refused.
                    if (isMappingEntered.Contains("1"))
                    {
                        // Save runs only after every row has been normalized and Set. A Cancel
                        // anywhere above therefore leaves nothing persisted by this call.
                        userMappingsSelectedForADD.Save();
                        // flag is set only on the paths that reach Save.
                        flag = true;
                        // The name box text is trimmed and appended to the combo list after the
                        // save.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim().TrimEnd().TrimStart());

                        // The success message is formatted with the saved mapping's Name property.
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), (userMappingsSelectedForADD.Name)), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Nothing is saved and the dialog stays open. Rows already visited keep
                        // the values Set on the shared mapping object.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }

                // Reached after a save, or when no mapping was selected. The form closes and
                // reports OK to its caller.
                DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // New mode builds a fresh UserMappings. Nothing outside this method sees it until
                // it is assigned to SelectedMapping after the grid pass.
                UserMappings userMappingsSelectedForUpdate = new UserMappings();

                if (userMappingsSelectedForUpdate != null)
                {
                    // The name is trimmed here. A blank result is caught only after the whole grid
                    // has been processed.
                    userMappingsSelectedForUpdate.Name = textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                    // ImType takes the string form of the currently selected import type, and
                    // MappingType takes the form's ConnectedSoft member.
                    userMappingsSelectedForUpdate.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    userMappingsSelectedForUpdate.MappingType = ConnectedSoft;

                    // No test-sheet column check is made in New mode. The grid goes straight to
                    // the same row-by-row normalization as the other branch.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        // These cases mirror the other branch field for field. A change to one set
                        // of rules has to be made in both for editing and creating to behave the
                        // same.
                        switch (row.Cells[0].Value.ToString())
                        {
                            case "CustomerRefFullName":
                                // The required-field flags are the same form fields used by the
                                // other branch. An Ignore given while editing also suppresses this
                                // prompt when creating in the same form.
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string strMessage = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult rs = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                        if (Convert.ToString(rs) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            // Cancel returns before the new object is assigned
                                            // anywhere, so it is dropped with the rows Set so far.
                                            return;
                                        }
                                        else if (Convert.ToString(rs) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    // As in the other branch, the row ends with both cells null
                                    // and records '0'.
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_CustomerNameIndex == 0)
                                            {
                                                string strMessage = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult rs = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                                if (Convert.ToString(rs) == "Cancel")
                                                {
                                                    m_CustomerNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(rs) == "Ignore")
                                                {
                                                    m_CustomerNameIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        // A typed constant replaces the chosen customer column in
                                        // the new mapping as well.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            // Optional fields in this branch only clear placeholders, exactly as
                            // in the other branch.
                            case "ClassRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "TemplateRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Date constants are validated as in the other branch: first the
                            // culture parse, then dd/MM/yyyy, then the prompt.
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
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime resultDate = new DateTime();
                                            if(DateTime.TryParse(row.Cells[2].Value.ToString(),out resultDate))
                                            {
                                                // The break exits only the switch, so the row
                                                // continues to the Set calls on the new object.
                                                break;
                                            }
                                            bool isValidFormat = false;
                                            try
                                            {
                                                string format = "dd/MM/yyyy";
                                                DateTime dt = DateTime.ParseExact(row.Cells[2].Value.ToString(), format, System.Globalization.CultureInfo.InvariantCulture);
                                                isValidFormat = true;
                                            }
                                            catch
                                            {
                                                isValidFormat = false;
                                            }
                                            if (isValidFormat)
                                                break;
                                            string strMessage = "This TxnDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult rs = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                            if (Convert.ToString(rs) == "Cancel")
                                            {
                                                row.Cells[1].Value = null;
                                                row.Cells[2].Value = null;
                                                // Returning here discards the new object. The date
                                                // and column cells cleared just above stay cleared
                                                // in the grid.
                                                return;
                                            }
                                            else if (Convert.ToString(rs) == "Ignore")
                                            {
                                                // Ignore keeps the unparsed constant, which the new
                                                // mapping then stores in ConstantMappings.
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                                break;
                            // The ref number is required here too and shares m_RefNumIndex with
                            // the other branch.
                            case "SalesReceiptRefNumber":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_RefNumIndex == 0)
                                    {
                                        string strMessage = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult rs = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                        if (Convert.ToString(rs) == "Cancel")
                                        {
                                            m_RefNumIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(rs) == "Ignore")
                                        {
                                            m_RefNumIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_RefNumIndex == 0)
                                            {
                                                string strMessage = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult rs = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                                if (Convert.ToString(rs) == "Cancel")
                                                {
                                                    m_RefNumIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    // This aborts before any later row is written to the
                                                    // new object.
                                                    return;
                                                }
                                                else if (Convert.ToString(rs) == "Ignore")
                                                {
                                                    m_RefNumIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            // The check number is optional and is only cleared of placeholders.
                            case "CheckNumber":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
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
                            // The item name is required and shares m_ItemNameIndex with the other
                            // branch.
                            case "ItemRefFullName":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_ItemNameIndex == 0)
                                    {
                                        string strMessage = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult rs = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                        if (Convert.ToString(rs) == "Cancel")
                                        {
                                            m_ItemNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(rs) == "Ignore")
                                        {
                                            m_ItemNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_ItemNameIndex == 0)
                                            {
                                                string strMessage = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult rs = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                                if (Convert.ToString(rs) == "Cancel")
                                                {
                                                    m_ItemNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    // Cancel drops the new object, and the form stays
                                                    // open for the item name to be chosen.
                                                    return;
                                                }
                                                else if (Convert.ToString(rs) == "Ignore")
                                                {
                                                    m_ItemNameIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            // DueDate in New mode uses the same two-step parse and the same prompt
                            // text as when editing.
                            case "DueDate":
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
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime resultDate = new DateTime();
                                            if(DateTime.TryParse(row.Cells[2].Value.ToString(),out resultDate))
                                            {
                                                break;
                                            }
                                            bool isValidFormat = false;
                                            try
                                            {
                                                string format = "dd/MM/yyyy";
                                                DateTime dt = DateTime.ParseExact(row.Cells[2].Value.ToString(), format, System.Globalization.CultureInfo.InvariantCulture);
                                                isValidFormat = true;
                                            }
                                            catch
                                            {
                                                isValidFormat = false;
                                            }
                                            if (isValidFormat)
                                                break;
                                            // The prompt shows the constant as typed. Ignore keeps
                                            // it and Cancel clears it.
                                            string strMessage = "This DueDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult rs = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                            if (Convert.ToString(rs) == "Cancel")
                                            {
                                                row.Cells[1].Value = null;
                                                row.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(rs) == "Ignore")
                                            {
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                                break;
                            case "SalesRepRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "FOB":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // ShipDate in New mode follows the same date rules.
                            case "ShipDate":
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
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime resultDate = new DateTime();
                                            if(DateTime.TryParse(row.Cells[2].Value.ToString(),out resultDate))
                                            {
                                                break;
                                            }
                                            bool isValidFormat = false;
                                            try
                                            {
                                                string format = "dd/MM/yyyy";
                                                DateTime dt = DateTime.ParseExact(row.Cells[2].Value.ToString(), format, System.Globalization.CultureInfo.InvariantCulture);
                                                isValidFormat = true;
                                            }
                                            catch
                                            {
                                                isValidFormat = false;
                                            }
                                            if (isValidFormat)
                                                break;
                                            string strMessage = "This ShipDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult rs = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                            if (Convert.ToString(rs) == "Cancel")
                                            {
                                                row.Cells[1].Value = null;
                                                row.Cells[2].Value = null;
                                                // Returning leaves the mapping unsaved and
                                                // unassigned.
                                                return;
                                            }
                                            else if (Convert.ToString(rs) == "Ignore")
                                            {
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                                break;
                            case "ShipMethodRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The deposit account and the optional fields after it only have
                            // placeholders cleared in this branch.
                            case "DepositToAccountRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "Other1":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "Other2":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The billing address lines are handled independently, as when
                            // editing.
                            case "BillAddr1":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "BillAddr2":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "BillAddr3":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "BillAddr4":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "BillAddr5":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "BillCity":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "BillState":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "BillPostalCode":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "BillCountry":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "BillNote":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The shipping address lines follow the same placeholder rule as the
                            // billing ones.
                            case "ShipAddr1":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "ShipAddr2":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "ShipAddr3":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "ShipAddr4":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "ShipAddr5":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "ShipCity":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "ShipState":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "ShipPostalCode":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "ShipCountry":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "ShipNote":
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
                            // Numeric line fields get no number check in this branch either.
                            case "Quantity":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "Rate":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "SalesReceiptLineClassName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "Amount":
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
                            case "ItemSalesTaxRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "InventorySiteRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "SalesTaxCodeRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "CustomerMsgRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Flag fields keep a constant as typed in this branch as well.
                            case "IsToBeEmailed":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "IsToBePrinted":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "IsPending":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "CustomerSalesTaxCodeRefFullName":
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
                            // The exchange rate is stored without a numeric check.
                            case "ExchangeRate":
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
                            case "Phone":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "Fax":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Email is the last field with its own rule. Every other row name goes
                            // straight to the common handling below.
                            case "Email":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }
                        // The constant-over-column rule runs before the Set calls, so the new
                        // object never receives both a column and a constant for one field.
                        if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                        {
                            row.Cells[1].Value = null;
                        }
                        // Null cells become empty strings, so the new object gets an entry for
                        // every grid row in each of its three collections.
                        userMappingsSelectedForUpdate.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                        userMappingsSelectedForUpdate.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                        userMappingsSelectedForUpdate.FunctionMappings.Set(row.Cells[0].Value.ToString(), row.Cells[3].Value == null ? string.Empty : row.Cells[3].Value.ToString());
                        // A row counts as mapped under the same test as in the other branch.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            isMappingEntered += "0";
                        }
                        else
                        {
                            isMappingEntered += "1";
                        }
                    }
                    // A new mapping also needs at least one mapped row. The name checks below run
                    // only after that test passes.
                    if (isMappingEntered.Contains("1"))
                    {
                        // The shared SelectedMapping is replaced before the name checks. It points
                        // at this new object even if a blank or duplicate name then stops the
                        // save.
                        CommonUtilities.GetInstance().SelectedMapping = userMappingsSelectedForUpdate;

                        // A blank name moves focus to the name box and leaves the dialog open
                        // without saving.
                        if (textBoxMappingName.Text.Trim() == string.Empty)
                        {
                            System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            textBoxMappingName.Focus();
                            return;
                        }

                        // The duplicate-name scan runs only when MappingsList exists. A null list
                        // skips it.
                        if (MappingsList != null)
                        {
                            for (int idx = 0; idx < MappingsList.Length; idx++)
                            {
                                // The first null entry ends the scan, so entries after it are
                                // never compared.
                                if (MappingsList[idx] == null)
                                    break;

                                // Both names are lowercased and trimmed, so the match ignores case
                                // and surrounding spaces. Example: an existing " Sales " blocks a
                                // new name "sales".
                                if (MappingsList[idx].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }

                        // The save happens only after a non-blank, unused name and at least one
                        // mapped row.
                        userMappingsSelectedForUpdate.Save();
                        flag = true;
                        // The trimmed name is appended to the combo list once the new mapping is
                        // saved.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim().TrimEnd().TrimStart());

                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), (userMappingsSelectedForUpdate.Name)), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // With no mapped row nothing is saved, but SelectedMapping has not yet
                        // been replaced on this path.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }

                // Reached only after a successful save, since every failing check above returns
                // first. The form then closes with OK.
                DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        #endregion
        #endregion
    }
}

/*
 * Saves the mapping grid of the Mappings form as a new sales receipt mapping with a name of its
 * own. After a name dialog, it checks that every mapped column exists in the test sheet. It then
 * walks the grid rows, cleaning each row's column cell, prompting on the required fields and
 * testing date constants. Column, constant and function values go into the new mapping on top of
 * the selected mapping's column entries. It refuses an all-blank grid, a blank name in mode 0 and
 * a name already in MappingsList, then saves and adds the name to the list box; the grid cells are
 * edited in place and the show-once warning flags stay on the form between calls.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BriveVel;
using System.Globalization;
using LinkLabel = System.Windows.Forms.LinkLabel;

namespace TransactionImporter
{
    public partial class Mappings : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds a new named mapping from the grid and saves it. Each grid row holds a field name
        /// in cell 0, a mapped spreadsheet column in cell 1, a constant in cell 2 and a function in
        /// cell 3. Any user Cancel in a prompt returns without saving, and rows handled before that
        /// point keep whatever cell changes were made to them.
        /// </summary>
        protected void SaveAsSalesReceipts()
        { 
            // The row loop appends one character per grid row. After the loop, a single "1"
            // anywhere allows the save, and an empty string, which is what a grid with no rows
            // gives, blocks it.
            string isMappedBlank = string.Empty;
            // Index 0 of the mapping list with no name box shown means no mapping is chosen, so
            // there is nothing to save from.
            if (comboBoxMappingNames.SelectedIndex == 0 && textBoxMappingName.Visible == false)
            {
                // The message text is looked up by code key, and the method returns before the
                // name dialog opens, so neither the grid nor any mapping changes.
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The dialog's mapName field is read only after the dialog closes with OK. It supplies
            // both the saved name and the name used in the duplicate check near the end.
            MessageMapping objMessageMapping = new MessageMapping();
            DialogResult dialogResult = objMessageMapping.ShowDialog();
            // Only an OK from the name dialog continues. Any other result leaves the method
            // without touching the grid.
            if (dialogResult == DialogResult.OK)
            {
                // The same dialog value is also given to the new mapping's Name below, so the name
                // that is checked and the name that is saved always agree.
                string mapName = objMessageMapping.mapName;
                // objMapping is read from shared state, and the null check below guards only the
                // column test. Lines further down check it again before copying from it.
                UserMappings objMapping = CommonUtilities.GetInstance().SelectedMapping;
                // objMappingNew gets a copy of the selected mapping's column entries only when a
                // mapping is selected. Otherwise its collections are whatever the UserMappings
                // constructor provides.
                UserMappings objMappingNew = new UserMappings();
                GetInstance();
                Collection<string> dtColumns = null;
                // The spreadsheet helper is obtained through its GetInstance accessor and is asked
                // for the columns of the sheet named by TestSheetName.
                ExcellUtility excelUti = ExcellUtility.GetInstance();
                // Column names of the test sheet are needed to confirm that every mapped column
                // still exists in the loaded spreadsheet.
                dtColumns = excelUti.GetColumnNames(TestSheetName);
                // When the sheet gives no column list, or no mapping is selected, the existence
                // check is skipped and the save goes on with whatever column names the grid holds.
                if (dtColumns != null && objMapping != null)
                {
                    bool columnExist = false;
                    // The loop stops at the first mapped column that is missing from the sheet.
                    // Blank mappings count as present, so an unmapped field never blocks the save.
                    for (int mapCount = 0; mapCount < dataGridViewMapping.Rows.Count; mapCount++)
                    {
                        // GridColumn is called with the row index, and its result is compared with
                        // string.Empty. A row whose result is empty never fails the check.
                        if (GridColumn(mapCount) != string.Empty)
                        {
                            // Collection<string>.Contains uses default string equality, which is
                            // ordinal and case sensitive. A mapped "amount" therefore does not
                            // match a sheet column "Amount", and the save stops.
                            columnExist = dtColumns.Contains(GridColumn(mapCount));
                        }
                        else
                            columnExist = true;
                        // Leaving at the first failure keeps columnExist false for the test after
                        // the loop. Without the break, a later matching row would overwrite it
                        // with true and hide the missing column.
                        if (columnExist == false)
                            break;
                    }
                    // columnExist keeps its last value from the loop. If the grid has no
                    // rows, it stays false and the save is refused.
                    if (columnExist == false)
                    {
                        // Returning here discards the name already accepted in the dialog. The
                        // grid has not been changed yet, so the user can correct the columns and
                        // save again.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                // Setting the name this early has no effect on the checks. The name is validated
                // only after every row has been processed.
                objMappingNew.Name = objMessageMapping.mapName;
                // The new mapping starts from a copy of the selected mapping's collection, if one
                // is selected, and the grid values are then written over it through Set.
                if (objMapping != null)
                {
                    // The NameValueCollection copy constructor copies every entry, so a field in
                    // the selected mapping that has no grid row keeps its old column in the new
                    // mapping. Only the column collection is copied here; ConstantMappings and
                    // FunctionMappings get entries here only from the grid rows.
                    objMappingNew.Mappings = new System.Collections.Specialized.NameValueCollection(objMapping.Mappings);
                    // The mapping type is carried over only when a mapping is selected. With none,
                    // MappingType keeps the value the constructor gave it.
                    objMappingNew.MappingType = objMapping.MappingType;
                }
                // Cell 0 of every row must hold a field name. It is the switch key and also the
                // key of the three Set calls after the switch, so a null there would throw.
                foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                {
                    // Each case strips "<None>" or an empty entry out of the column cell, so that
                    // only a real column name or null reaches the saved mapping. Required fields
                    // also prompt the user.
                    switch ((dr.Cells[0].Value).ToString())
                    {
                        // The three branches cover a row with no column and no constant, a row
                        // with a constant, and a row with a column only. The warning can appear in
                        // the first and third, each time only while m_CustomerNameIndex is 0.
                        case "CustomerRefFullName":
                            // Customer name is required. It prompts when neither a column nor a
                            // constant is given, or when the column is "<None>" or empty.
                            if ((dr.Cells[1].Value == null) && (dr.Cells[2].Value == null))
                            {
                                // m_CustomerNameIndex set to 1 records an earlier Ignore, so the
                                // warning is shown only once until something resets it to 0.
                                if (m_CustomerNameIndex == 0)
                                {
                                    // Both prompts in this case share the same text and the same
                                    // flag, so an Ignore given in either one also silences the
                                    // other on later calls.
                                    string msg = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    // ShowMappingMessage returns a DialogResult, and only Cancel
                                    // and Ignore are acted on. Any other result falls through to
                                    // the clearing step below and leaves the flag unchanged.
                                    DialogResult dialgResult = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    // The dialog result is compared by its enum name, so "Cancel"
                                    // and "Ignore" must match the DialogResult member names
                                    // exactly.
                                    if (Convert.ToString(dialgResult) == "Cancel")
                                    {
                                        // Resetting the flag to 0 on Cancel makes the warning
                                        // appear again on the next save attempt.
                                        m_CustomerNameIndex = 0;
                                        // The column is cleared before returning, so this row's
                                        // cell stays empty in the grid after the attempt is
                                        // abandoned.
                                        dr.Cells[1].Value = null;
                                        // This return abandons the whole save. The new mapping is
                                        // never saved, and rows after this one are left
                                        // unexamined.
                                        return;
                                    }
                                    else if (Convert.ToString(dialgResult) == "Ignore")
                                    {
                                        // A flag of 1 lasts for later calls of this method on the
                                        // same form. The next save with a blank customer name then
                                        // goes through with no message.
                                        m_CustomerNameIndex = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                // The column cell is already null in this branch, so the row
                                // reaches the Set calls with an empty column and an empty constant
                                // and adds "0" to isMappedBlank.
                                dr.Cells[1].Value = null;
                            }
                            else if (dr.Cells[2].Value != null)
                            {
                                // An empty-string constant takes this branch but does not clear
                                // the column. Whatever the column cell holds stays as it is, and
                                // no prompt is shown.
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            else
                            {
                                // Cell 1 is known to be non-null here, because the first branch
                                // caught the case where both cells are null and the second caught
                                // a non-null constant.
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    // For example, a column of "<None>" with no constant and the
                                    // flag at 0 shows the warning. Choosing Ignore sets the flag
                                    // to 1 and clears the column, so the field is saved with an
                                    // empty column.
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string msg = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult dialgResult = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(dialgResult) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dr.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(dialgResult) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    // Clearing runs even when the flag is 1 and the prompt is
                                    // skipped, so "<None>" never reaches the saved column mapping
                                    // for this field.
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Class and template names are optional. Only a "<None>" or empty column
                        // is cleared, and any constant is left for the shared step after the
                        // switch.
                        case "ClassRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "TemplateRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        // Cell 1 holds a column name, not a date, so only the constant in cell 2
                        // is tested here.
                        case "TxnDate":
                            // The first half of this condition is implied by the second, so in
                            // effect this only tests whether a constant is present.
                            if ((dr.Cells[1].Value != null || dr.Cells[2].Value != null) && dr.Cells[2].Value != null)
                            {
                                // An empty-string constant skips the test and leaves the column
                                // alone. The shared step after the switch also keeps the column,
                                // because it clears the column only for a non-empty constant.
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                {
                                    // TryParse uses the current culture, so the same constant can
                                    // pass on one machine and fail on another. On an en-US system,
                                    // for instance, "12/31/2020" passes and "31/12/2020" does not.
                                    DateTime constantValue = new DateTime();
                                    // A date constant is accepted if it parses in the current
                                    // culture. If not, it is tried as exact dd/MM/yyyy in
                                    // invariant culture, so a value such as 31/12/2020 passes even
                                    // on a US locale.
                                    var constantCheck = DateTime.TryParse(dr.Cells[2].Value.ToString(), out constantValue);
                                    // The stricter fallback runs only when the culture parse
                                    // fails. A text that TryParse accepts is never tested against
                                    // dd/MM/yyyy.
                                    if (!constantCheck)
                                    {

                                        // qbDate records whether the fallback format matched.
                                        // ParseExact reports failure by throwing, so the catch
                                        // block is the path that leaves it false.
                                        var qbDate = false;
                                        try
                                        {
                                            // The text must match the pattern exactly, including
                                            // the "/" separator, so a value such as "31-12-2020"
                                            // fails this step.
                                            var dateTime = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            qbDate = true;
                                        }
                                        catch
                                        {

                                            // The catch takes any exception type, so every failure
                                            // of the exact parse ends in the warning below.
                                            qbDate = false;
                                        }
                                        if (!qbDate)
                                        {
                                            // The constant is shown in the message as typed, so
                                            // the user sees the exact text that failed both
                                            // parses.
                                            var msg = "This TxnDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            var dialgResult1 = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            // Cancel clears both cells of this row and stops the
                                            // save. Ignore keeps the invalid constant, which is
                                            // saved as it stands.
                                            if (Convert.ToString(dialgResult1) == "Cancel")
                                            {
                                                dr.Cells[1].Value = null;
                                                dr.Cells[2].Value = null;
                                                // Both cells of this row are now empty, so the bad
                                                // constant is gone from the grid when the user tries
                                                // again.
                                                return;
                                            }
                                            else if (Convert.ToString(dialgResult1) == "Ignore")
                                            {
                                                // A result other than Cancel or Ignore clears
                                                // nothing here. The shared step after the switch
                                                // still clears the column, because the constant is
                                                // non-empty.
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Reached when no constant is given. Only a "<None>" or empty
                                // column is cleared, and a null column is left as null.
                                if ((dr.Cells[1].Value != null || dr.Cells[2].Value != null) && dr.Cells[2].Value == null)
                                {
                                    // In this branch cell 2 is null, so the condition reduces to
                                    // cell 1 being non-null, which is what makes this ToString
                                    // call safe.
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        // Ref number is required and handled like customer name, with its own
                        // show-once flag m_RefNumIndex.
                        case "SalesReceiptRefNumber":
                            // The outer test separates rows where both cells are null, which go to
                            // the prompting else branch, from rows that have at least one of them.
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                // A null constant paired with a non-null column. The case where
                                // both are null goes to the else branch at the bottom.
                                if (dr.Cells[2].Value == null)
                                {
                                    // Cell 1 cannot be null here, because the outer test passed
                                    // while the constant is null.
                                    if ((dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        // As with the customer flag, 0 shows the warning and 1
                                        // means an earlier Ignore suppresses it.
                                        if (m_RefNumIndex == 0)
                                        {
                                            string msg = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult dialgResult = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(dialgResult) == "Cancel")
                                            {
                                                m_RefNumIndex = 0;
                                                dr.Cells[1].Value = null;
                                                // Cancel returns before any later row is examined,
                                                // so required fields further down the grid are not
                                                // prompted for in this attempt.
                                                return;
                                            }
                                            else if (Convert.ToString(dialgResult) == "Ignore")
                                            {
                                                m_RefNumIndex = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        dr.Cells[1].Value = null;
                                        // This break leaves the switch early. The shared constant
                                        // and mapping handling after the switch still runs for
                                        // this row.
                                        break;
                                    }
                                }
                                else
                                {
                                    // An empty-string constant leaves the column as it is. A
                                    // non-empty one clears it, which the shared step after the
                                    // switch would also do.
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                        dr.Cells[1].Value = null;
                                }
                            }
                            else
                            {
                                // Reached only when both cells are null, in which case the field
                                // is saved with an empty column and an empty constant unless the
                                // user cancels.
                                if (m_RefNumIndex == 0)
                                {
                                    string msg = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult dialgResult = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dialgResult) == "Cancel")
                                    {
                                        m_RefNumIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(dialgResult) == "Ignore")
                                    {
                                        m_RefNumIndex = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                dr.Cells[1].Value = null;
                            }
                            break;
                        // Check number and payment method are optional, and only their column cell
                        // is cleaned.
                        case "CheckNumber":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "PaymentMethodRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        // Item name is required and follows the same pattern as ref number, with
                        // m_ItemNameIndex as its show-once flag.
                        case "ItemRefFullName":
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value == null)
                                {
                                    // A real column name in cell 1 passes through untouched. Only
                                    // "<None>" or an empty string triggers the item warning.
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_ItemNameIndex == 0)
                                        {
                                            string msg = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult dialgResult = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(dialgResult) == "Cancel")
                                            {
                                                m_ItemNameIndex = 0;
                                                dr.Cells[1].Value = null;
                                                // Returning here skips the remaining rows, including
                                                // any date constants further down the grid that
                                                // would otherwise have been tested.
                                                return;
                                            }
                                            else if (Convert.ToString(dialgResult) == "Ignore")
                                            {
                                                m_ItemNameIndex = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        dr.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                        dr.Cells[1].Value = null;
                                }
                            }
                            else
                            {
                                // Prompted only while m_ItemNameIndex is 0. Once an earlier call
                                // has recorded Ignore, an item row with no column and no constant
                                // is saved as empty without any message.
                                if (m_ItemNameIndex == 0)
                                {
                                    string msg = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult dialgResult = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dialgResult) == "Cancel")
                                    {
                                        m_ItemNameIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(dialgResult) == "Ignore")
                                    {
                                        m_ItemNameIndex = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                dr.Cells[1].Value = null;
                            }
                            break;
                        // DueDate and ShipDate validate their constants exactly as TxnDate does.
                        // Only the field name in the message differs.
                        case "DueDate":
                            if ((dr.Cells[1].Value != null || dr.Cells[2].Value != null) && dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime constantValue = new DateTime();
                                    var constantCheck = DateTime.TryParse(dr.Cells[2].Value.ToString(), out constantValue);
                                    if (!constantCheck)
                                    {

                                        var qbDate = false;
                                        try
                                        {
                                            var dateTime = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            qbDate = true;
                                        }
                                        catch
                                        {

                                            qbDate = false;
                                        }
                                        if (!qbDate)
                                        {
                                            // A cancelled DueDate clears both cells of its row and
                                            // returns, so the constant has to be typed again
                                            // before the next save.
                                            var msg = "This DueDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            var dialgResult1 = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(dialgResult1) == "Cancel")
                                            {
                                                dr.Cells[1].Value = null;
                                                dr.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(dialgResult1) == "Ignore")
                                            {
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if ((dr.Cells[1].Value != null || dr.Cells[2].Value != null) && dr.Cells[2].Value == null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        // Optional fields: a column of "<None>" or empty is cleared to null and
                        // nothing else is checked.
                        case "SalesRepRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "FOB":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "ShipDate":
                            if ((dr.Cells[1].Value != null || dr.Cells[2].Value != null) && dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime constantValue = new DateTime();
                                    var constantCheck = DateTime.TryParse(dr.Cells[2].Value.ToString(), out constantValue);
                                    if (!constantCheck)
                                    {

                                        var qbDate = false;
                                        try
                                        {
                                            var dateTime = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            qbDate = true;
                                        }
                                        catch
                                        {

                                            qbDate = false;
                                        }
                                        if (!qbDate)
                                        {
                                            // A cancelled ship date leaves rows earlier in the
                                            // grid in their cleaned state, since the rows are
                                            // processed in grid order and not in switch order.
                                            var msg = "This ShipDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            var dialgResult1 = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(dialgResult1) == "Cancel")
                                            {
                                                dr.Cells[1].Value = null;
                                                dr.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(dialgResult1) == "Ignore")
                                            {
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if ((dr.Cells[1].Value != null || dr.Cells[2].Value != null) && dr.Cells[2].Value == null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case "ShipMethodRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "DepositToAccountRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        // Other1 and Other2 are handled like any optional text field, and any
                        // constant they have passes through unchecked.
                        case "Other1":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "Other2":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        // The bill address rows, from BillAddr1 through BillNote, each clear only
                        // a "<None>" or empty column. A constant on any of them is kept and later
                        // wins over the column.
                        case "BillAddr1":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "BillAddr2":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "BillAddr3":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "BillAddr4":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "BillAddr5":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "BillCity":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "BillState":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "BillPostalCode":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "BillCountry":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "BillNote":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        // The ship address rows repeat the bill address handling field for field.
                        case "ShipAddr1":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "ShipAddr2":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "ShipAddr3":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "ShipAddr4":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "ShipAddr5":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "ShipCity":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "ShipState":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "ShipPostalCode":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "ShipCountry":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "ShipNote":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        // Line fields such as Description, Quantity, Rate and Amount get no
                        // numeric check here. A constant such as "abc" for Quantity is saved as
                        // typed.
                        case "Description":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "Quantity":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "Rate":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "SalesReceiptLineClassName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "Amount":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "UnitOfMeasure":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "ItemSalesTaxRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "InventorySiteRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "SalesTaxCodeRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "CustomerMsgRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        // The Is fields are stored as text like the others, and nothing here
                        // checks that a constant is a true or false value.
                        case "IsToBeEmailed":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "IsTaxIncluded":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "IsToBePrinted":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "IsPending":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "CustomerSalesTaxCodeRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "Memo":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        // An exchange rate constant is not parsed as a number before it is saved.
                        case "ExchangeRate":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        // Phone, Fax and Email get the same cleaning, and an email constant is not
                        // checked for format.
                        case "Phone":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "Fax":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "Email":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        // Field names not listed here are stored exactly as they appear in the
                        // grid.
                        default:
                            break;
                    }
                    // Applied to every row, including those in the default case. A non-empty
                    // constant always wins over a column, so only one of them is saved.
                    if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty)
                        dr.Cells[1].Value = null;
                    // Null cells are stored as empty strings, so a field that is not mapped is
                    // saved as "" and is never missing from the mapping.
                    objMappingNew.Mappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                    // Set is called for every row, so each field in the grid gets a constant
                    // entry, which is empty when cell 2 is null. NameValueCollection.Set replaces
                    // any value already stored under that key.
                    objMappingNew.ConstantMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                    // A function of "<None>" is stored as empty, matching the way columns are
                    // treated.
                    objMappingNew.FunctionMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dr.Cells[3].Value.ToString());
                    // This tests the cell object, not its value. The marker counts a row as mapped
                    // when either cell holds any value, so a constant that is an empty string
                    // still adds "1".
                    if (dr.Cells[1] != null)
                    {
                        // Builds one character per row, "1" when the row has a column or constant
                        // and "0" otherwise. For example, three rows with only the second mapped
                        // give "010".
                        if (dr.Cells[1].Value == null && dr.Cells[2].Value == null) { isMappedBlank = isMappedBlank + "0"; }
                        else isMappedBlank = isMappedBlank + "1";
                    }
                }
                // Saving needs at least one mapped or constant row. A mapping that is entirely
                // blank is refused with MSG035.
                if (isMappedBlank.Contains("1"))
                {
                    // Mode 0 also needs a non-blank name in the text box, checked with surrounding
                    // spaces trimmed.
                    if ((int)m_Mode == 0)
                    {
                        // Trimming makes a name of only spaces count as blank. This checks the
                        // form's text box, not the name typed in the dialog.
                        if (textBoxMappingName.Text.Trim() == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    // A null MappingsList skips the duplicate check, and the name is saved without
                    // any comparison.
                    if (MappingsList != null)
                    {
                        // The name check ignores case and surrounding spaces, so "Sales " and
                        // "sales" collide. The scan stops at the first null, so the array is
                        // treated as filled from the start with nulls at the end.
                        for (int i = 0; i < MappingsList.Length; i++)
                        {
                            if (MappingsList[i] == null)
                                break;
                            // Both sides are lowered with the current culture before trimming. The
                            // element's ToString result is what gets compared, so each entry must
                            // render as its mapping name.
                            if (MappingsList[i].ToString().ToLower().Trim() == mapName.ToLower().Trim())
                            {
                                // This check runs after the row loop, so a rejected name still
                                // leaves the grid cells as the loop changed them, and nothing is
                                // saved.
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }
                    // The import type is stamped on the mapping just before saving, so it can
                    // later be matched to the import it was made for.
                    objMappingNew.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    // Save runs only after every check above has passed. By then the mapping
                    // carries its name, column, constant and function entries and its import type.
                    objMappingNew.Save();
                    // flag records that a save happened, and the new name is added to the list so
                    // it can be selected straight away.
                    flag = true;
                    // The name is added to the list box only after Save has been called, so the
                    // list gains only names that reached Save.
                    comboBoxMappingNames.Items.Add(objMappingNew.Name);
                    // The message text is used as a format string, with the new mapping's name as
                    // its single argument.
                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), objMappingNew.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Reached when every row added "0", meaning no row has a column or a constant
                    // after cleaning. The cleaning the loop did to the grid stays in place.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
        }
    }
}

/*
 * Saves the field mappings in the mapping grid as a new named credit memo mapping. The user picks
 * a name in a MessageMapping dialog. Each non-empty column choice is then checked against the
 * column names of the test sheet. Next, the grid rows are cleaned up in order: '<None>' and blank
 * column choices become null, a non-empty constant replaces the column choice, date constants are
 * test-parsed, and blank customer, ref number and item fields raise a prompt. Each row is then
 * written into the column, constant and function collections of a new BriveVel.UserMappings. That
 * mapping is saved only if some row has a value and its name is not already in MappingsList.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using EDI.Constant;
using EDI.Message;
using System.Collections.ObjectModel;
using Microsoft.Win32;
namespace TransactionImporter
{
    public partial class Mappings : Form
    {



        /// <summary>
        /// Runs when the grid should be stored as a new credit memo mapping. It ends with nothing
        /// saved in any of these cases: the opening guard fails, the dialog is not OK, a column is
        /// not in the sheet, the user answers Cancel to a prompt, the name box is blank in New
        /// mode, or the name is a duplicate. Grid cells that were nulled or cleared before such an
        /// early return stay changed in the grid.
        /// </summary>
        protected void SaveAsCreditMemo()
        {

            // Collects one character per processed row: '0' when both the column cell and the
            // constant cell are null after clean-up, and '1' otherwise. For example, rows holding
            // nothing, a column, and nothing give "010", and that string lets the save go ahead.
            string check = string.Empty;

            // Blocks the save when the first entry of the mapping names combo is selected while
            // the name text box is hidden. The error message appears before any dialog opens.
            if (comboBoxMappingNames.SelectedIndex == 0 && textBoxMappingName.Visible == false)
            {
                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The name for the new mapping comes from this modal dialog. Any result other than OK
            // ends the method with no change to the grid or to the stored mappings.
            MessageMapping objMessge = new MessageMapping();
            DialogResult result = objMessge.ShowDialog();
            if (result == DialogResult.OK)
            {
                // mapname holds the same dialog value as userMappings.Name. It is used only for
                // the duplicate-name check near the end.
                string mapname = objMessge.mapName;
                // um is the mapping currently selected in the shared CommonUtilities instance. It
                // seeds the new mapping's column entries and, together with the sheet columns,
                // decides whether the column check runs.
                BriveVel.UserMappings um = BriveVel.CommonUtilities.GetInstance().SelectedMapping;
                // This fresh object receives the name and the copied column mappings, and the loop
                // below fills its three per-row collections.
                BriveVel.UserMappings userMappings = new BriveVel.UserMappings();

                GetInstance();
                // The column names come from the sheet named by TestSheetName. Every non-empty
                // column chosen in the grid must be among them.
                Collection<string> clmnNames = BriveVel.ExcellUtility.GetInstance().GetColumnNames(this.TestSheetName);
                // The whole check is skipped when either the sheet columns or the selected mapping
                // is null. In that case rows are saved without any column validation.
                if (clmnNames != null && um != null)
                {
                    // Starts false, so an empty grid leaves it false. The warning below then
                    // appears even though no row was checked.
                    bool checkcontain = false;
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        // Rows with a non-empty GridColumn value must match a sheet column
                        // exactly. Collection<string>.Contains uses default string equality, so
                        // 'Amount' does not match 'amount'.
                        if (GridColumn(i) != string.Empty)
                        {
                            checkcontain = clmnNames.Contains(GridColumn(i));
                        }
                        else
                        {
                            // An empty column choice counts as a match, so rows that rely on a
                            // constant or have nothing mapped pass the check.
                            checkcontain = true;
                        }
                        // Stops at the first row whose column is missing, so later rows are not
                        // examined and the first failure decides the result.
                        if (!checkcontain)
                        {
                            break;
                        }
                    }
                    // One unknown column ends the save with a warning. At this point nothing has
                    // been written to userMappings and no grid cell has been changed.
                    if (!checkcontain)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                // The saved name comes from the dialog, not from textBoxMappingName. That text box
                // is only tested for blankness further down, in New mode.
                userMappings.Name = objMessge.mapName;
                if (um != null)
                {
                    // The NameValueCollection copy constructor copies the selected mapping's
                    // entries. Keys that no grid row names keep their old values, and Set below
                    // overwrites the rest without touching um. ConstantMappings and
                    // FunctionMappings are not seeded from um.
                    userMappings.Mappings = new System.Collections.Specialized.NameValueCollection(um.Mappings);
                    userMappings.MappingType = um.MappingType;
                }
                // Rows are handled in grid order. Cell 0 holds the field name, cell 1 the chosen
                // sheet column, cell 2 a constant and cell 3 a function. Cell 0 must hold a value,
                // because ToString is called on it in the switch and in the three Set calls.
                foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                {
                    // The switch cleans up the column choice for known field names before the row
                    // is stored. For a few fields it can also show a prompt and end the whole
                    // save.
                    switch (dr.Cells[0].Value.ToString())
                    {
                        // The customer name must come from a column or a constant. A non-empty
                        // constant wins and the column choice is cleared. A '<None>' or empty
                        // column, or no value at all, leads to the warning unless an earlier
                        // Ignore set m_CustomerNameIndex to 1.
                        case "CustomerRefFullName":
                            // Entered when a column value exists or the constant is non-empty. A
                            // row whose column is null and whose constant is null or empty goes to
                            // the else branch further down.
                            if (dr.Cells[1].Value != null || (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty))
                            {
                                // A non-empty constant replaces the column choice, so the customer
                                // name is taken from the constant.
                                if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }

                                }
                                else
                                {
                                    // Cell 1 is known to be non-null here: the outer test passed
                                    // and cell 2 is null or empty.
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        // An m_CustomerNameIndex of 0 means the user has not
                                        // chosen Ignore for this field on this form. Once it is 1,
                                        // the prompt is skipped and the column is simply cleared.
                                        if (this.m_CustomerNameIndex == 0)
                                        {
                                            string message = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult res = BriveVel.CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                            // ShowMappingMessage returns a DialogResult, compared
                                            // here by its enum name. Cancel ends the save with
                                            // this row's column cleared and the index still 0, so
                                            // the next save attempt prompts again.
                                            if (Convert.ToString(res) == "Cancel")
                                            {
                                                this.m_CustomerNameIndex = 0;
                                                dr.Cells[1].Value = null;
                                                return;

                                            }
                                            // Ignore sets the index to 1, which suppresses this
                                            // prompt on later saves from this form until something
                                            // sets it back to 0. Any other answer falls through,
                                            // clears the column and keeps the index as it was.
                                            if (Convert.ToString(res) == "Ignore")
                                            {
                                                this.m_CustomerNameIndex = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        // Runs for every blank or '<None>' column, prompted or
                                        // not. The column is therefore stored as an empty string,
                                        // and the row adds '0' to check when its constant cell is
                                        // null.
                                        dr.Cells[1].Value = null;
                                    }
                                }

                            }
                            else
                            {
                                // Reached when the column is null and the constant is null or
                                // empty. The same prompt and index rules apply as for an unusable
                                // column.
                                if (this.m_CustomerNameIndex == 0)
                                {
                                    string message = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult res = BriveVel.CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(res) == "Cancel")
                                    {
                                        this.m_CustomerNameIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;

                                    }
                                    if (Convert.ToString(res) == "Ignore")
                                    {
                                        this.m_CustomerNameIndex = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                // If the constant cell holds an empty string rather than null, the
                                // row still adds '1' to check, because only null counts as absent
                                // there.
                                dr.Cells[1].Value = null;
                            }
                            break;
                        // ClassRefFullName and the plain cases that follow only turn a '<None>' or
                        // empty column choice into null. A null column is left alone, no prompt is
                        // shown, and constants are dealt with after the switch.
                        case "ClassRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Same optional clean-up as ClassRefFullName. A blank template choice is
                        // stored as an empty string instead of '<None>'.
                        case "TemplateRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Date constants are test-parsed but never rewritten, so a constant that
                        // parses is stored exactly as typed. The column choice is cleared later by
                        // the shared step after the switch.
                        case "TxnDate":

                            // The constant branch is chosen whenever cell 2 is non-null. The parse
                            // runs only when that constant is non-empty.
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime dttemp;
                                        // TryParse uses the current culture. Only when it fails is
                                        // the fixed day/month/year pattern tried with the
                                        // invariant culture. A day-first value with a day above 12
                                        // can fail under a month-first culture yet pass
                                        // ParseExact, so no prompt appears. Text that fits neither
                                        // form throws into the catch.
                                        if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dttemp))
                                        {
                                            try
                                            {
                                                // The parsed value is thrown away. The call only
                                                // tests the text, and failure is signalled by the
                                                // exception.
                                                DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                                // The message embeds the constant as typed, so the
                                                // user sees the text that failed both parses.
                                                string message1 = "This TxnDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult dlgRes = BriveVel.CommonUtilities.ShowMappingMessage(message1, MessageBoxIcon.Warning);
                                                // Cancel clears both the column and the constant of
                                                // this row in the grid and ends the save, so the
                                                // constant has to be entered again.
                                                if (Convert.ToString(dlgRes) == "Cancel")
                                                {
                                                    dr.Cells[1].Value = null;
                                                    dr.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(dlgRes) == "Ignore")
                                                {
                                                    // Ignore keeps the unparsable constant in cell 2, so
                                                    // it is saved as typed and only the column is
                                                    // cleared. Any other answer leaves both cells as
                                                    // they were.
                                                    dr.Cells[1].Value = null;

                                                }

                                            }
                                        }
                                    }

                                }
                                else
                                {
                                    // Reached only when cell 2 is null, which by the outer test
                                    // makes cell 1 non-null, so ToString does not meet a null
                                    // here.
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                            }
                            break;
                        // The credit memo reference number follows the customer name rules with
                        // m_RefNumIndex. The one difference is that its constant branch is taken
                        // whenever cell 2 is non-null, not only when it is non-empty.
                        case "CreditMemoRefNumber":
                            // The else branch of this test is reached only when both the column
                            // and the constant cells are null.
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }

                                }
                                else
                                {
                                    // Cell 2 is null here, so the outer test guarantees a non-null
                                    // column value before ToString is called.
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        // m_RefNumIndex works like m_CustomerNameIndex: 0 prompts,
                                        // Cancel ends the save, and Ignore sets it to 1 so later
                                        // saves skip this warning.
                                        if (this.m_RefNumIndex == 0)
                                        {
                                            string message = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult res = BriveVel.CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                            if (Convert.ToString(res) == "Cancel")
                                            {
                                                this.m_RefNumIndex = 0;
                                                dr.Cells[1].Value = null;
                                                return;

                                            }
                                            if (Convert.ToString(res) == "Ignore")
                                            {
                                                this.m_RefNumIndex = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        dr.Cells[1].Value = null;
                                    }
                                }

                            }
                            else
                            {
                                // Reached with both cells null. The prompt rules match the branch
                                // above, and after it the row has both cells null, which adds '0'
                                // to check.
                                if (this.m_RefNumIndex == 0)
                                {
                                    string message = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult res = BriveVel.CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(res) == "Cancel")
                                    {
                                        this.m_RefNumIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;

                                    }
                                    if (Convert.ToString(res) == "Ignore")
                                    {
                                        this.m_RefNumIndex = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                // Clears the column whether or not the prompt was shown, so a row
                                // that was ignored earlier passes silently with an empty column
                                // entry.
                                dr.Cells[1].Value = null;
                            }
                            break;
                        // The purchase order number is optional: only '<None>' and empty choices
                        // are cleared, and a null column is not prompted for.
                        case "PONumber":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Optional account field, handled like ClassRefFullName.
                        case "ARAccountRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // The item name has the same structure as the reference number case, with
                        // its own m_ItemNameIndex. The three prompt indexes are independent, so
                        // ignoring one warning does not silence the other two.
                        case "ItemRefFullName":
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }

                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        // The prompt appears only while m_ItemNameIndex is 0.
                                        // After an Ignore answer, a blank item column is cleared
                                        // without asking.
                                        if (this.m_ItemNameIndex == 0)
                                        {
                                            string message = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult res = BriveVel.CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                            if (Convert.ToString(res) == "Cancel")
                                            {
                                                this.m_ItemNameIndex = 0;
                                                dr.Cells[1].Value = null;
                                                return;

                                            }
                                            if (Convert.ToString(res) == "Ignore")
                                            {
                                                this.m_ItemNameIndex = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        dr.Cells[1].Value = null;
                                    }
                                }

                            }
                            else
                            {
                                // Reached when both cells are null; the prompt and index rules are
                                // the same as in the branch above.
                                if (this.m_ItemNameIndex == 0)
                                {
                                    string message = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult res = BriveVel.CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(res) == "Cancel")
                                    {
                                        this.m_ItemNameIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;

                                    }
                                    if (Convert.ToString(res) == "Ignore")
                                    {
                                        this.m_ItemNameIndex = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                // After this, the row has a null column and a null constant, so it
                                // contributes '0' to check.
                                dr.Cells[1].Value = null;
                            }
                            break;
                        // Validated exactly like TxnDate, with its own message text. A Cancel here
                        // clears both cells of this row only; earlier rows keep whatever the
                        // switch already did to them.
                        case "DueDate":
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime dttemp;
                                        if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dttemp))
                                        {
                                            try
                                            {
                                                DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                                string message1 = "This DueDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult dlgRes = BriveVel.CommonUtilities.ShowMappingMessage(message1, MessageBoxIcon.Warning);
                                                if (Convert.ToString(dlgRes) == "Cancel")
                                                {
                                                    dr.Cells[1].Value = null;
                                                    dr.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(dlgRes) == "Ignore")
                                                {
                                                    dr.Cells[1].Value = null;

                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case "SalesRepRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "FOB":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // The third date field, with the TxnDate checks. An Ignore answer for one
                        // date field does not carry over to the next, because no index is kept for
                        // dates.
                        case "ShipDate":
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime dttemp;
                                        if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dttemp))
                                        {
                                            try
                                            {
                                                DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                                string message1 = "This ShipDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult dlgRes = BriveVel.CommonUtilities.ShowMappingMessage(message1, MessageBoxIcon.Warning);
                                                if (Convert.ToString(dlgRes) == "Cancel")
                                                {
                                                    dr.Cells[1].Value = null;
                                                    dr.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(dlgRes) == "Ignore")
                                                {
                                                    dr.Cells[1].Value = null;

                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        // Optional lookup field: a '<None>' or empty choice becomes null and
                        // anything else is stored as chosen.
                        case "ShipMethodRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "TermsRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Optional; the column text is not compared with any list here.
                        case "UnitOfMeasure":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Other1":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Other2":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // The column value is not checked as a number here; only '<None>' and
                        // empty choices are turned into null.
                        case "ExchangeRate":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // BillAddr1 through BillNote each clear a '<None>' or empty column. Their
                        // constants are handled only by the shared step after the switch.
                        case "BillAddr1":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "BillAddr2":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "BillAddr3":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "BillAddr4":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "BillAddr5":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "BillCity":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "BillState":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "BillPostalCode":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "BillCountry":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "BillNote":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // ShipAddr1 through ShipNote repeat the bill address clean-up for the
                        // shipping fields.
                        case "ShipAddr1":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipAddr2":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipAddr3":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipAddr4":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipAddr5":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipCity":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipState":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipPostalCode":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipCountry":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipNote":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // The line fields from Description down to ItemSalesTaxRefFullName are
                        // optional and are cleaned up the same way, with no prompt even when left
                        // blank.
                        case "Description":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Quantity text is not parsed here, so a non-numeric column or constant is
                        // saved as given.
                        case "Quantity":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Rate":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Amount":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Optional; a blank tax item choice becomes null.
                        case "ItemSalesTaxRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "CustomerMsgRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // The column text for the Is... flags is not checked here. Any value other
                        // than '<None>' or empty is stored as given.
                        case "IsToBeEmailed":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "IsToBePrinted":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "IsTaxIncluded":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "IsPending":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Optional; handled like the other lookup fields.
                        case "CustomerSalesTaxCodeRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "InventorySiteRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Optional line tax code, cleaned up like the customer tax code case
                        // above.
                        case "SalesTaxCodeRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Optional memo field with the plain clean-up.
                        case "Memo":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // The contact fields from Phone to Email are optional and are cleaned up
                        // the same way.
                        case "Phone":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Fax":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // The last case in the switch. A field name not listed falls through with
                        // no clean-up and relies only on the shared constant step below.
                        case "Email":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                    }
                    // Applies to every processed row, including names the switch does not handle.
                    // A non-empty constant always takes precedence, so no grid row stores both a
                    // column and a constant. For example, a column 'Qty' with a constant '5' is
                    // saved as column '' and constant '5'.
                    if (dr.Cells[2].Value != null)
                    {
                        if (dr.Cells[2].Value.ToString() != string.Empty)
                        {
                            dr.Cells[1].Value = null;
                        }
                    }
                    // Set replaces any value copied from um for this key, or adds the key if it is
                    // absent. A null column is stored as an empty string.
                    userMappings.Mappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                    // Constants are stored as typed, including date text that failed both parses
                    // and was kept with Ignore. A null constant becomes an empty string.
                    userMappings.ConstantMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                    // A function choice of '<None>' is stored as an empty string, the same as a
                    // null cell. Functions never count toward check.
                    userMappings.FunctionMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dr.Cells[3].Value.ToString());
                    // Both cells must be null for '0'. A constant cell holding an empty string, or
                    // a column still holding text, counts as '1'.
                    if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                    {
                        check += "0";
                    }
                    else
                    {
                        check += "1";
                    }




                }
                // At least one '1' is needed. For example, a grid whose rows all end with a null
                // column and a null constant gives "000", which shows the information message and
                // saves nothing.
                if (check.Contains("1"))
                {
                    // In New mode the name text box must not be blank after trimming, even though
                    // the saved name comes from the dialog.
                    if (this.m_Mode == BriveVel.MappingMode.New && this.textBoxMappingName.Text.Trim() == string.Empty)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;

                    }
                    // Names are compared case-insensitively after trimming, so ' Memo ' matches
                    // 'memo'. A match shows a warning and nothing is saved.
                    if (this.MappingsList != null)
                    {
                        for (int i = 0; i < this.MappingsList.Length; i++)
                        {
                            // A null entry ends the scan, so names stored after the first null are
                            // not compared.
                            if (this.MappingsList[i] == null) break;
                            if (MappingsList[i].ToString().ToLower().Trim() == mapname.ToLower().Trim())
                            {
                                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                return;
                            }
                        }
                    }
                    // The import type currently selected in CommonUtilities is recorded on the
                    // mapping as text before saving.
                    userMappings.ImType = BriveVel.CommonUtilities.GetInstance().SelectedImportType.ToString();
                    // Save is called only after every check above has passed; what it writes and
                    // where is decided inside UserMappings.
                    userMappings.Save();
                    // flag is set only on this successful path; every early return leaves it
                    // unchanged.
                    this.flag = true;
                    // The new name is appended to the end of the combo items; MappingsList is not
                    // changed here.
                    this.comboBoxMappingNames.Items.Add(userMappings.Name);
                    // MSG007 is used as a format string, with the mapping name as its first
                    // argument.
                    MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), userMappings.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Shown when every row ended with a null column and a null constant, or when
                    // check is empty because the grid had no rows.
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }


    }
}

/*
 * Builds a new invoice mapping from the form's grid and a name typed into a MessageMapping dialog.
 * The selected mapping is read from the shared CommonUtilities instance and used twice: once to
 * decide whether grid columns are checked against the test sheet's headers, and once as the source
 * of the copied column map and MappingType. Each grid row then passes through a switch keyed on
 * its field name, which edits the row's cells in place before its column, constant and function
 * are written into three maps on the new mapping. Three form fields, m_CustomerNameIndex,
 * m_RefNumIndex and m_ItemNameIndex, remember an Ignore answer across calls and so decide whether
 * the required-field prompts appear again. The single Save call comes after the blank-row,
 * name-box and duplicate-name checks, and only then is the new name added to the combo box.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using BriveVel;
using EDI.Constant;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// Saves the grid's current column, constant and function layout as a new invoice mapping
        /// under a name the user enters in a dialog. It stops early, and saves nothing, if no
        /// mapping is selected, if a mapped column is missing from the sheet, if the user cancels a
        /// required-field or date prompt, if the mapping name is a duplicate, or if every row is
        /// blank. Rows already handled before a Cancel keep their cleared cells in the grid.
        /// </summary>
        protected void SaveAsInvoice()
        {
            // Gets one character per grid row, "1" when the row has a column or a constant and "0"
            // otherwise. The save only goes ahead when at least one "1" is present.
            string blankRow = string.Empty;
            // Index 0 with the name box hidden means no saved mapping is chosen, so there is
            // nothing to copy from.
            if (comboBoxMappingNames.SelectedIndex == 0 && !textBoxMappingName.Visible)
            {
                // The message uses MessageBoxIcon.Error, unlike the later warnings. The return
                // comes before the name dialog, the sheet lookup and any grid edit, so nothing on
                // the form changes on this path.
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // A new MessageMapping dialog is built on each call, and its mapName is read from this
            // instance only after ShowDialog has returned.
            MessageMapping MsgMap = new MessageMapping();
            // Any result other than OK, such as closing the name dialog, ends the method without
            // saving.
            DialogResult md = MsgMap.ShowDialog();
            // All of the work below sits inside this branch. There is no else, so a result other
            // than OK returns without any message.
            if (md == DialogResult.OK)
            {
                // mapName is kept in a local for the duplicate-name check near the end. The same
                // dialog property is read again when the new mapping's Name is set, so both hold
                // the same text.
                string mapName = MsgMap.mapName;
                // SelectedMapping comes from the shared CommonUtilities instance, not from this
                // form's controls. When it is null, neither the sheet column check nor the copy of
                // its column map and MappingType runs.
                var userSelectedMapping = CommonUtilities.GetInstance().SelectedMapping;
                // The new mapping is filled row by row in the grid loop, and none of its maps are
                // persisted until the Save call near the end.
                var newUserMapping = new UserMappings();

                GetInstance();
                // These are the column headers of the test sheet. Each non-empty column chosen
                // in the grid must be one of them before the layout can be saved.
                Collection<string> columnNames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                // When the sheet gives no column list, or no mapping is selected, the column check
                // is skipped.
                if (columnNames != null && userSelectedMapping != null)
                {
                    // With a grid of zero rows the loop body never runs, containsColumn stays
                    // false, and the missing-column warning below is shown.
                    bool containsColumn = false;
                    // The loop stops at the first mapped column the sheet lacks, so containsColumn
                    // ends false only in that case.
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        // GridColumn(i) is read by row index and is called a second time inside
                        // the branch. The comparison with string.Empty decides whether the row
                        // takes part in the header check.
                        if (GridColumn(i) != string.Empty)
                        {
                            // The match uses Collection.Contains, so it is exact and
                            // case-sensitive against the header text.
                            containsColumn = columnNames.Contains(GridColumn(i));
                        }
                        else
                        {
                            // An empty entry means the field is unmapped and counts as present.
                            containsColumn = true;
                        }
                        // Leaving the loop here keeps containsColumn false so the test below can
                        // see it. Without the break, a later row's true result would overwrite the
                        // failure.
                        if (!containsColumn)
                        {
                            break;
                        }
                    }
                    // Example: with headers Date and Customer, and grid columns Date, an empty
                    // entry and Amt, row 0 matches and row 1 counts as present. Row 2 does not
                    // match, so the loop breaks and this branch warns and returns.
                    if (!containsColumn)
                    {
                        // This return happens before the grid loop, so no grid cell has been
                        // cleared yet when a column is missing.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis",
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                // The entered name is applied before any later checks, but the mapping is stored
                // only at Save below.
                newUserMapping.Name = MsgMap.mapName;
                if (userSelectedMapping != null)
                {
                    // The NameValueCollection copy constructor gives the new mapping its own
                    // entries. Keys in the selected mapping that have no row in the grid keep
                    // their old column values. The key of every grid row is overwritten by Set
                    // inside the loop.
                    newUserMapping.Mappings = new System.Collections.Specialized.NameValueCollection(userSelectedMapping.Mappings);
                    // MappingType is carried over as it is, and nothing later in this method
                    // changes it.
                    newUserMapping.MappingType = userSelectedMapping.MappingType;
                }
                // Grid columns by position: 0 is the field name and the switch key, 1 is the
                // mapped sheet column, 2 is a constant value and 3 is a function. Cells 0 and 3
                // are read with ToString, so cell 0 must never be null.
                foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                {
                    // Field names with no case here skip the per-field rules and get only the
                    // shared handling after the switch.
                    switch (dr.Cells[0].Value.ToString())
                    {
                        // Case labels are matched against cell 0 by exact, case-sensitive string
                        // equality, so a field name that differs only in letter case matches none
                        // of them.
                        case "CustomerRefFullName":
                            // CustomerRefFullName is a required field. It must have a column or a
                            // constant, or the user must accept leaving it out.
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                // With no constant, the mapped column decides. "<None>" and an
                                // empty string both count as unmapped.
                                if (dr.Cells[2].Value == null)
                                {
                                    // This test is reached only when cell 2 is null. By the outer
                                    // check, cell 1 is then non-null, so ToString is called on a
                                    // real value here.
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {

                                        // m_CustomerNameIndex set to 0 means the user has not yet
                                        // chosen Ignore for this field. Once it is 1, the warning
                                        // is no longer shown, on this or later saves.
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            // The prompt text is written inline here, while the
                                            // other messages in this method come from
                                            // MessageCodes.
                                            string msg = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            // ShowMappingMessage returns a DialogResult. Any
                                            // result other than Cancel or Ignore leaves
                                            // m_CustomerNameIndex at 0, so this row carries on and
                                            // the prompt comes back on the next save.
                                            DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            // The result is compared by its enum name. Cancel
                                            // stops the whole save at once, leaving the rows after
                                            // this one unprocessed.
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                // Keeping the flag at 0 on Cancel means the same
                                                // prompt is shown again on the next attempt.
                                                m_CustomerNameIndex = 0;
                                                // The placeholder column is cleared before the
                                                // return, so the grid shows an empty cell for this
                                                // field after the cancelled save.
                                                dr.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                // Ignore lets the save go on without this field and
                                                // stops the same prompt from appearing again.
                                                m_CustomerNameIndex = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }

                                        // When the column is a placeholder, it is always cleared,
                                        // whichever button was pressed, so "<None>" is never
                                        // stored as a column name.
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                else if (dr.Cells[2].Value.ToString() != string.Empty)
                                {
                                    // A non-empty constant satisfies this required field, so no
                                    // prompt is shown and the column is dropped. Example: with
                                    // column Cust and constant Acme, the column is cleared and
                                    // Acme is stored as the constant.
                                    dr.Cells[1].Value = null;
                                }
                            }
                            else
                            {
                                // Neither a column nor a constant is set, so the same
                                // required-field prompt applies.
                                if (m_CustomerNameIndex == 0)
                                {
                                    // Example: if both cells are null and m_CustomerNameIndex is
                                    // already 1 from an earlier Ignore, no prompt is shown, the
                                    // case ends, and the row is counted as blank in blankRow.
                                    string msg = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        // This sets the same flag as the placeholder branch, so
                                        // one Ignore silences the customer-name prompt both for an
                                        // empty row and for a placeholder column.
                                        m_CustomerNameIndex = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                dr.Cells[1].Value = null;
                            }
                            // This break leaves only the switch. The shared constant rule and the
                            // map writes below still run for this row, and the row loop goes on.
                            break;
                        // ClassRefFullName, like the other single-column cases below, reads only
                        // cell 1. Its constant and function cells are left to the shared code
                        // after the switch.
                        case "ClassRefFullName":
                            // Optional reference fields only have the "<None>" or empty
                            // placeholder turned into null. There is no prompt.
                            if (dr.Cells[1].Value != null)
                            {
                                // Only the exact text "<None>" and the empty string count as
                                // placeholders. Any other text, whitespace included, stays as the
                                // mapped column name.
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // TemplateRefFullName follows the same placeholder rule. A null cell 1
                        // skips the test, so ToString is never called on it.
                        case "TemplateRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // The date cases use the constant only to test whether it parses. The
                        // parsed value is not stored, and the constant text is saved exactly as it
                        // was typed.
                        case "TxnDate":
                            // A date row with neither a column nor a constant is left as it is.
                            if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                            {
                                // This break skips both the column handling and the constant
                                // handling. The row is later counted as blank.
                                break;
                            }
                            // At this point at least one of the two cells is set. With cell 2
                            // null, cell 1 must be the non-null one.
                            if (dr.Cells[2].Value == null)
                            {
                                // With no constant, only the placeholder check on the column
                                // applies.
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    // A placeholder column on a date row with no constant is
                                    // cleared, which leaves the row blank unless another cell is
                                    // set.
                                    dr.Cells[1].Value = null;
                                }
                            }
                            else
                            {
                                // An empty constant string leaves the column cell untouched.
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime dtTime;
                                    // The constant is first parsed in the current culture. If that
                                    // fails, it is tried again as day/month/year in the invariant
                                    // culture. For example, "25/12/2020" fails under a month-first
                                    // culture but is accepted by the second parse.
                                    if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dtTime))
                                    {
                                        // dateIsValid starts false and becomes true only when the
                                        // ParseExact line finishes without throwing.
                                        bool dateIsValid = false;
                                        // The catch below handles every exception type, so any
                                        // failure inside ParseExact, not only a format mismatch,
                                        // is treated as an invalid date.
                                        try
                                        {
                                            // ParseExact throws on a mismatch, and the catch
                                            // treats that as an invalid date.
                                            DateTime dt = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            dateIsValid = true;
                                        }
                                        catch (Exception ex)
                                        {
                                            dateIsValid = false;
                                        }

                                        // Example: the constant 31/13/2020 has no month 13. The
                                        // current-culture parse and the dd/MM/yyyy parse both
                                        // fail, so this prompt is shown.
                                        if (!dateIsValid)
                                        {
                                            // The raw text of cell 2 is embedded in the message,
                                            // so the user sees the exact value that failed.
                                            string invalideMsg = "This TxnDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping." +
                                                                 "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            // A result other than Cancel or Ignore matches neither
                                            // branch and falls through to the column clear after
                                            // this block, the same as Ignore.
                                            DialogResult result = CommonUtilities.ShowMappingMessage(invalideMsg, MessageBoxIcon.Warning);
                                            // Cancel clears both the column and the constant in
                                            // the grid and stops the save, so the bad date is
                                            // removed from the form.
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                dr.Cells[1].Value = null;
                                                dr.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                // Ignore keeps the constant as typed, and it is
                                                // saved even though neither parse accepted it.
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        else
                                        {
                                            // Leaving the switch here skips the clear below. The
                                            // column is still dropped after the switch, because
                                            // the constant is non-empty.
                                            break;
                                        }
                                    }
                                    // The constant parsed in the current culture, or was kept by
                                    // Ignore, so the column is dropped in favour of it.
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // This case matches the exact text InvoiceRefNumber. m_RefNumIndex is a
                        // form field, so an Ignore given on one save still applies on later calls.
                        case "InvoiceRefNumber":

                            // InvoiceRefNumber follows the same required-field rules as the
                            // customer name, with its own flag, m_RefNumIndex.
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                // With no constant, the outcome depends only on whether cell 1
                                // holds a real column name or a placeholder.
                                if (dr.Cells[2].Value == null)
                                {
                                    // Cell 1 is known to be non-null here, for the same reason as
                                    // in the customer-name case.
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        // Once m_RefNumIndex is 1, the ref-number prompt is
                                        // skipped on this and later saves.
                                        if (m_RefNumIndex == 0)
                                        {
                                            string msg = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            // As with the customer name, any result other than
                                            // Cancel or Ignore keeps m_RefNumIndex at 0 and lets
                                            // the row continue.
                                            DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            // Cancel stops the save. Rows after this one keep
                                            // their unprocessed cell values.
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                m_RefNumIndex = 0;
                                                dr.Cells[1].Value = null;
                                                // Returning here skips Save, so the entries already
                                                // written into newUserMapping for earlier rows are
                                                // never stored.
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_RefNumIndex = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        // The placeholder column is cleared whatever the answer
                                        // was.
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                else if (dr.Cells[2].Value.ToString() != string.Empty)
                                {
                                    // A non-empty constant satisfies the ref-number requirement,
                                    // so the column is dropped and no prompt is shown.
                                    dr.Cells[1].Value = null;
                                }
                            }
                            else
                            {
                                // With neither a column nor a constant, the same prompt applies as
                                // for a placeholder column.
                                if (m_RefNumIndex == 0)
                                {
                                    string msg = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        m_RefNumIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        m_RefNumIndex = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                dr.Cells[1].Value = null;
                            }
                            break;

                        // AccountRef has no required-field prompt. An empty or placeholder column
                        // is simply cleared, and the row may end up blank.
                        case "AccountRef":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;

                        // For PONumber, a column of "<None>" becomes null here and is then written
                        // to Mappings as an empty string.
                        case "PONumber":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // ItemRefFullName is the third field with a prompt. Its flag,
                        // m_ItemNameIndex, is separate, so an Ignore given on the customer-name or
                        // ref-number prompt does not silence this one.
                        case "ItemRefFullName":

                            // ItemRefFullName is required in the same way, tracked by
                            // m_ItemNameIndex.
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value == null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        // A value of 0 means the item-name warning has not yet
                                        // been dismissed with Ignore.
                                        if (m_ItemNameIndex == 0)
                                        {
                                            // The message text is fixed. Only m_ItemNameIndex
                                            // decides whether it is shown.
                                            string msg = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            // Cancel ends the save. Nothing is stored, and earlier
                                            // rows keep their cleared cells.
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                m_ItemNameIndex = 0;
                                                dr.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_ItemNameIndex = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                else if (dr.Cells[2].Value.ToString() != string.Empty)
                                {
                                    // A non-empty item constant clears the column here. A constant
                                    // that is an empty string matches neither branch, so cell 1
                                    // keeps whatever it holds, a placeholder included.
                                    dr.Cells[1].Value = null;
                                }
                            }
                            else
                            {
                                // With neither a column nor a constant for the item name, the same
                                // prompt is shown.
                                if (m_ItemNameIndex == 0)
                                {
                                    string msg = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        m_ItemNameIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        m_ItemNameIndex = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                dr.Cells[1].Value = null;
                            }
                            break;
                        // TxnID gets the same placeholder clearing as any optional column. Nothing
                        // in this method checks that its value is present or unique.
                        case "TxnID":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // TxnLineID is a separate key from TxnID, so each gets its own entry in
                        // all three maps.
                        case "TxnLineID":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // TermsRefFullName uses only the placeholder rule. A null cell 1 passes
                        // through untouched.
                        case "TermsRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // SalesRepRefFullName, like the other optional references, never causes a
                        // prompt or an early return.
                        case "SalesRepRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // FOB gets the same placeholder clearing as the reference fields.
                        case "FOB":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // For IsPending and the IsFinanceCharge case below, only the column cell
                        // is normalized. A constant on these rows is not checked for any
                        // particular value form.
                        case "IsPending":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "IsFinanceCharge":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipDate":
                            // ShipDate uses the same constant-date rules as TxnDate: current
                            // culture first, then day/month/year in the invariant culture.
                            if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                            {
                                // With no column and no constant, the ship date row is left as it
                                // is and counts as blank.
                                break;
                            }
                            if (dr.Cells[2].Value == null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            else
                            {
                                // An empty constant leaves the column as mapped.
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime dtTime;
                                    // Any text that TryParse accepts in the current culture skips
                                    // the prompt completely, so which forms are accepted depends
                                    // on the machine's regional settings.
                                    if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dtTime))
                                    {
                                        bool dateIsValid = false;
                                        try
                                        {
                                            // This second parse is reached only when the
                                            // culture-dependent parse fails.
                                            DateTime dt = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            dateIsValid = true;
                                        }
                                        catch (Exception ex)
                                        {
                                            dateIsValid = false;
                                        }

                                        // Example: on a machine with month-first dates, 15/08/2021
                                        // fails TryParse but passes dd/MM/yyyy. dateIsValid is
                                        // then true, and the else branch leaves the switch.
                                        if (!dateIsValid)
                                        {
                                            // This message differs from the TxnDate prompt only in
                                            // the field name it shows.
                                            string invalideMsg = "This ShipDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping." +
                                                                 "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(invalideMsg, MessageBoxIcon.Warning);
                                            // Cancel removes both the column and the constant from
                                            // this row and aborts the save.
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                dr.Cells[1].Value = null;
                                                dr.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                // Ignore clears the column but keeps the constant
                                                // that failed to parse in cell 2. That text is then
                                                // written to ConstantMappings.
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        else
                                        {
                                            // A date that passes only the day/month/year parse
                                            // still has its column dropped after the switch.
                                            break;
                                        }
                                    }
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ServiceDate":
                            // ServiceDate follows the same validation as the other constant dates.
                            if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                            {
                                break;
                            }
                            if (dr.Cells[2].Value == null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            else
                            {
                                // A constant that is an empty string leaves this row's column in
                                // place, and the row is still counted as set in blankRow, because
                                // cell 2 is not null.
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime dtTime;
                                    // The current-culture parse runs first. A value such as
                                    // 03/04/2021 is read in the machine's own date order and never
                                    // reaches the day/month/year fallback.
                                    if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dtTime))
                                    {
                                        bool dateIsValid = false;
                                        try
                                        {
                                            // This is the invariant day/month/year fallback parse.
                                            // A failure raises an exception, and the catch treats
                                            // it as an invalid date.
                                            DateTime dt = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            dateIsValid = true;
                                        }
                                        catch (Exception ex)
                                        {
                                            dateIsValid = false;
                                        }

                                        if (!dateIsValid)
                                        {
                                            string invalideMsg = "This ServiceDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping." +
                                                                 "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(invalideMsg, MessageBoxIcon.Warning);
                                            // Cancel clears the row's column and constant and
                                            // stops the save.
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                dr.Cells[1].Value = null;
                                                dr.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // ShipMethodRefFullName keeps any real column name, and only the two
                        // placeholder values are cleared.
                        case "ShipMethodRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Other1, Other2 and the later Other case all use this rule. Each is a
                        // separate key in the maps, so they are stored independently.
                        case "Other1":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Other2":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // ExchangeRate is not checked as a number here. Only the column cell is
                        // tested against the placeholder values.
                        case "ExchangeRate":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // The bill address lines, city, state, postal code, country and note are
                        // each handled the same way. Case labels are distinct, so exactly one case
                        // matches a given field name and their order does not change the result.
                        case "BillAddr1":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "BillAddr2":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "BillAddr3":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "BillAddr4":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "BillAddr5":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // City, state, postal code and country are separate keys, and nothing here
                        // stops one sheet column from being mapped to several of them.
                        case "BillCity":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "BillState":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "BillPostalCode":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "BillCountry":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "BillNote":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // The ship address cases below repeat the bill address handling field for
                        // field.
                        case "ShipAddr1":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipAddr2":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipAddr3":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipAddr4":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipAddr5":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipCity":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipState":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipPostalCode":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipCountry":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipNote":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Description, Quantity, Rate, InvoiceLineClassFullName and Amount get the
                        // same placeholder clearing. Quantity, Rate and Amount are not checked as
                        // numbers here.
                        case "Description":

                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Quantity":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Rate":

                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // InvoiceLineClassFullName is a separate key from ClassRefFullName, so the
                        // two class fields can point at different sheet columns.
                        case "InvoiceLineClassFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Amount":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;

                        case "DueDate":
                            // DueDate follows the same constant-date validation.
                            if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                            {
                                break;
                            }
                            if (dr.Cells[2].Value == null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            else
                            {
                                // A non-empty DueDate constant goes through the same two-step
                                // parse as TxnDate, while an empty one is left alone.
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime dtTime;
                                    if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dtTime))
                                    {
                                        bool dateIsValid = false;
                                        try
                                        {
                                            // This fallback parse applies only when TryParse in
                                            // the current culture has already failed.
                                            DateTime dt = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            dateIsValid = true;
                                        }
                                        catch (Exception ex)
                                        {
                                            dateIsValid = false;
                                        }
                                        if (!dateIsValid)
                                        {
                                            string invalideMsg = "This DueDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping." +
                                                                 "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(invalideMsg, MessageBoxIcon.Warning);
                                            // Cancel clears this row and stops the save, and
                                            // nothing is stored.
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                dr.Cells[1].Value = null;
                                                dr.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // The tax, site and customer-message reference fields below use only the
                        // placeholder rule.
                        case "ItemSalesTaxRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "InventorySiteRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesTaxCodeRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "CustomerMsgRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // For UnitOfMeasure only cell 1 is cleared when it holds a placeholder.
                        // Cell 3, the function, is handled after the switch for every row.
                        case "UnitOfMeasure":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // IsToBePrinted, CustomerSalesTaxCodeRefFullName and IsTaxIncluded have no
                        // extra validation of their constant values.
                        case "IsToBePrinted":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "CustomerSalesTaxCodeRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Other":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "IsTaxIncluded":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Memo, Phone, Fax and Email follow the same rule and are the last cases
                        // in the switch.
                        case "Memo":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Phone":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Fax":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Email":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                    }
                    
                    // This applies to every row, including field names with no case above. A
                    // non-empty constant always replaces the column, so the two are never saved
                    // together.
                    if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty)
                    {
                        // Example: a row with column Date and constant 01/02/2021 has cell 1 set
                        // to null here, so Mappings gets an empty string for that field while
                        // ConstantMappings keeps the date text.
                        dr.Cells[1].Value = null;
                    }
                    // The three maps are keyed by the field name in cell 0. A null cell is stored
                    // as an empty string, so every grid row gets an entry in each map.
                    newUserMapping.Mappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                    // ConstantMappings stores the constant text as typed, so a date kept through
                    // Ignore is saved unchanged.
                    newUserMapping.ConstantMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                    // A "<None>" function is stored as empty, the same as a null function.
                    newUserMapping.FunctionMappings.Set(dr.Cells[0].Value.ToString(), (dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : dr.Cells[3].Value.ToString());

                    // This runs after the clearing above, so a row whose only value was a
                    // placeholder counts as blank. A constant that is an empty string but not null
                    // still counts as set.
                    if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                    {
                        // Example: four rows where only the second and fourth still hold a value
                        // give blankRow the text 0101. That contains a 1, so the save goes ahead.
                        blankRow += "0";
                    }
                    else
                    {
                        blankRow += "1";
                    }
                }
                // If every row is blank, nothing is saved and the user is told instead.
                if (blankRow.Contains("1"))
                {
                    // In New mode, the name box must also be filled, even though the dialog
                    // already supplied mapName.
                    if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                    {
                        // MSG017 is shown after the grid loop has run, so the placeholder cells
                        // already cleared stay cleared even though nothing is saved.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // When MappingsList is null, the duplicate-name check is skipped and the name
                    // is accepted as given.
                    if (MappingsList != null)
                    {
                        // Names are compared case-insensitively after trimming, so "Inv" and " inv
                        // " count as the same name. The scan stops at the first null entry, so
                        // only the filled front of the array is checked.
                        for (int i = 0; i < MappingsList.Length; i++)
                        {
                            if (MappingsList[i] == null)
                            {
                                break;
                            }
                            // ToLower uses the current culture on both sides. The comparison uses
                            // mapName from the dialog, not the text in the name box.
                            if (MappingsList[i].ToString().ToLower().Trim() == mapName.ToLower().Trim())
                            {
                                // A duplicate name returns before Save, and the grid keeps the
                                // cells cleared during the loop.
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }

                    // The import type is recorded with the mapping so it can be matched to the
                    // same kind of import later.
                    newUserMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    // This is the single Save call in the method, and it is reached only after the
                    // blank-row, name-box and duplicate-name checks have all passed.
                    newUserMapping.Save();
                    // The flag is set only after Save returns. If Save throws, the flag and the
                    // combo box stay unchanged.
                    flag = true;
                    // The new name is added to the list right away, so it can be selected without
                    // reloading.
                    comboBoxMappingNames.Items.Add(newUserMapping.Name);
                    // The mapping name is passed to string.Format together with the MSG007 text,
                    // so the confirmation names the mapping just saved.
                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), newUserMapping.Name),
                                    "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // This return ends the method after a successful save. The else branch below
                    // is the only other way out of the blank-row test.
                    return;
                }
                else
                {
                    // No row was counted as set, so no mapping is stored and no name is added to
                    // the combo box. Cells cleared during the loop stay cleared.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
    }
}

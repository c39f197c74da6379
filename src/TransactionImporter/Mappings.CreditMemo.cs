/*
 * Validates the grid of field-to-column choices on the mapping form and saves it as a credit memo
 * mapping. It either updates the mapping held as selected in the shared utilities or builds a new
 * one named from the name text box. Each grid row holds a target field name in cell 0, a sheet
 * column in cell 1, a constant in cell 2 and a function in cell 3. Rows are normalized in place
 * before their cells are copied into the mapping. Three fields prompt when left unmapped and three
 * date fields prompt when their constant will not parse; Cancel stops the save, Ignore carries on.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Forms;
using BriveVel;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        #region Protected Methods

        /// <summary>
        /// Both branches, chosen by m_Mode, walk every grid row once in grid order and may return
        /// from the middle of that walk when a prompt is cancelled. Rows already walked keep their
        /// normalized cells. In the edit branch their values are also already written into the
        /// selected mapping's collections, though Save is not called. Cell 0 of every row must hold
        /// a value, since its ToString is called with no null check, and a null there throws.
        /// </summary>
        protected void SaveCreditMemoMapping()
        {
            // Gets one character per row: "1" if the row still has a column or a constant after
            // normalization, "0" if it has neither. Only whether it contains a "1" is used, to
            // decide if there is anything to save. Only one of the two branches appends to it on a
            // given call.
            string Test = string.Empty;
            // In edit mode a selection at combo index 0 is refused with an error, and the method
            // returns before any grid cell is changed or any prompt is shown.
            if (m_Mode != MappingMode.New)
            {
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    MessageBox.Show(MessageCodes.GetValue("Weltevia Axis TIMSG006"), "Weltevia Axis",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            // Edit branch. If the shared utilities hold no selected mapping, both the header check
            // and the row walk are skipped, but the form is still closed with OK at the end of
            // this branch.
            if (m_Mode != MappingMode.New)
            {
                // This is the object that the row walk below writes into and that Save persists;
                // no copy is made.
                UserMappings objUserMapping1 = CommonUtilities.GetInstance().SelectedMapping;
                if (objUserMapping1 != null)
                {
                    GetInstance();
                    ExcellUtility objExcellUtility = global::BriveVel.ExcellUtility.GetInstance();

                    // Fetches the header names of the sheet named by TestSheetName, so that each
                    // column chosen in the grid can be checked against the sheet before anything
                    // is changed.
                    Collection<string> headers = objExcellUtility.GetColumnNames(TestSheetName);
                    // A null header list skips the column check entirely, and the row walk runs
                    // without it.
                    if ((headers != null) && (objUserMapping1 != null))
                    {
                        // Starts false, so a grid with no rows never sets it and the warning below
                        // stops the save. With at least one row, an unmapped or constant row
                        // leaves it true.
                        bool headerfound = false;
                        for (int index = 0; index < dataGridViewMapping.Rows.Count; index++)
                        {
                            // This check reads the column names chosen in the grid for this save.
                            // An empty or "<None>" column maps nothing, and a non-empty constant
                            // replaces the column, so both count as found.
                            if (GridColumn(index) != string.Empty)
                                headerfound = headers.Contains(GridColumn(index));
                            else
                                headerfound = true;
                            // The loop stops at the first chosen column the sheet lacks. This
                            // keeps headerfound false for the warning below; without the break, a
                            // later match would overwrite it.
                            if (!headerfound) break;
                        }
                        // A chosen column missing from the sheet aborts the save before any prompt
                        // or grid change.
                        if (!headerfound)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG028"), "Weltevia Axis",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }

                    // Normalizes each row, then stores its cells under the field name from cell 0.
                    // Cell 1 becomes null when it means nothing, and a non-empty constant clears
                    // cell 1.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        // Field names not listed in any case skip this switch. They reach the
                        // shared steps below unchanged, so a "<None>" column on such a row is
                        // stored as the text "<None>" unless a constant clears it.
                        switch (row.Cells[0].Value.ToString())
                        {
                            // Customer name is a required field. It prompts when the row has
                            // neither cell set, or has no constant and a "<None>" or empty column.
                            // It stays silent once m_CustomerNameIndex records an Ignore. A
                            // constant cell that is present but empty skips the prompt and leaves
                            // the column as it is.
                            case "CustomerRefFullName":
                                // When both cells are null, the else branch below handles the row.
                                // Otherwise a null constant means the column text is tested, and a
                                // present constant means the constant is tested.
                                if ((row.Cells[1].Value != null) || (row.Cells[2].Value != null))
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" ||
                                            row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            // m_CustomerNameIndex stays 0 until the user picks
                                            // Ignore, and it keeps its value across calls on this
                                            // form. Example: a first save with a blank customer
                                            // column is ignored and the index becomes 1; a second
                                            // save with the same blank column clears it with no
                                            // prompt.
                                            if (m_CustomerNameIndex == 0)
                                            {
                                                // The prompt text names the field and says that
                                                // Ignore goes on without it; the three buttons are
                                                // handled by the result tests below.
                                                string Message = "This Customer Name" +
                                                    " mapping can not left blank or None." +
                                                    "If you click Ignore it will proceed " +
                                                    "without adding this field in mapping.";

                                                // The shared helper shows the warning and returns
                                                // the button pressed as a DialogResult.
                                                DialogResult Result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                                // The result is compared by its enum name. A result
                                                // other than Cancel or Ignore matches neither test:
                                                // the column is still cleared below and the walk
                                                // goes on, but the index stays 0, so the next save
                                                // asks again.
                                                if (Convert.ToString(Result) == "Cancel")
                                                {
                                                    // Cancel keeps the index at 0 so the prompt comes
                                                    // back on the next save. It clears only this row's
                                                    // column and returns with the form still open.
                                                    m_CustomerNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(Result) == "Ignore")
                                                {
                                                    // Ignore records the choice in the form field, so
                                                    // this prompt is not shown again on later saves.
                                                    m_CustomerNameIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            // Runs after any answer and also when the index is
                                            // already 1. A "<None>" or empty column is therefore
                                            // never stored as that text, only as empty.
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        // A non-empty constant takes over from the column, which
                                        // is cleared. An empty constant string leaves the column
                                        // untouched, "<None>" included.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // Neither a column nor a constant is set. The same prompt
                                    // rules and index handling as above apply, and the column ends
                                    // up null whichever way the user answers.
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string Message = "This Customer Name" +
                                            " mapping can not left blank or None." +
                                            "If you click Ignore it will proceed " +
                                            "without adding this field in mapping.";

                                        DialogResult Result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                        // Cancel here also returns before any later row is
                                        // normalized or stored.
                                        if (Convert.ToString(Result) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(Result) == "Ignore")
                                        {
                                            // Ignore sets the same flag as the branch above, so
                                            // either path silences both customer prompts.
                                            m_CustomerNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    // The column is already null on this path; the assignment only
                                    // keeps it so.
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // Optional reference. A "<None>" or empty column becomes null. A null
                            // column is left alone and no prompt is shown. A constant on this row
                            // is handled only by the shared step after the switch.
                            case "ClassRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" ||
                                        row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Optional, same clearing rule as the reference above; nothing is
                            // asked.
                            case "TemplateRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" ||
                                        row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Date field. With no constant, only a "<None>" or empty column is
                            // cleared. With a non-empty constant, that constant must parse as a
                            // date. When both cells are null nothing happens here.
                            case "TxnDate":
                                if ((row.Cells[1].Value != null) || (row.Cells[2].Value != null))
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" ||
                                            row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            // The parsed value is thrown away; only whether
                                            // parsing succeeds decides anything. A constant that
                                            // passes either parse is kept exactly as typed.
                                            DateTime Date = new DateTime();
                                            // TryParse uses the current culture, so the same text
                                            // can pass on one machine and fail on another set to a
                                            // different date order.
                                            bool Result = DateTime.TryParse(row.Cells[2].Value.ToString(), out Date);
                                            if (!Result)
                                            {
                                                // Fallback for day-first text: ParseExact with
                                                // "dd/MM/yyyy" in the invariant culture needs a
                                                // two-digit day, a two-digit month and a four-digit
                                                // year. Text with a single-digit day or a time part
                                                // fails here. Example: under a month-first culture,
                                                // day-first text with a day above 12 fails TryParse
                                                // but passes this parse.
                                                bool valid = false;
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(),
                                                        "dd/MM/yyyy",
                                                        System.Globalization.CultureInfo.InvariantCulture);
                                                    valid = true;
                                                }
                                                catch
                                                {
                                                    valid = false;
                                                }
                                                // Reached only when both parses fail, so the user is
                                                // asked whether to keep the rejected constant.
                                                if (!valid)
                                                {
                                                    // The rejected constant is placed in the prompt text
                                                    // so the user can see which value failed.
                                                    string Message = "This TxnDate constant value (" +
                                                        row.Cells[2].Value +
                                                        ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                    DialogResult Result1 = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                                    // Cancel clears both the column and the constant of
                                                    // this row and returns, so the rejected value is
                                                    // gone from the grid when the form stays open.
                                                    if (Convert.ToString(Result1) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    else if (Convert.ToString(Result1) == "Ignore")
                                                    {
                                                        // Ignore clears only the column. The rejected
                                                        // constant stays in cell 2 and is saved as typed by
                                                        // the shared steps below.
                                                        row.Cells[1].Value = null;
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                                break;
                            // Reference number follows the same required-field rules as customer
                            // name. Its Ignore is remembered in m_RefNumIndex, apart from the
                            // other two flags, so ignoring one field does not silence the others.
                            case "CreditMemoRefNumber":
                                if ((row.Cells[1].Value != null) || (row.Cells[2].Value != null))
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" ||
                                            row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            // Asked only while m_RefNumIndex is 0; after an Ignore
                                            // the column is cleared without a prompt on this and
                                            // later saves.
                                            if (m_RefNumIndex == 0)
                                            {
                                                string Message = "This ref number" +
                                                    " mapping can not left blank or None." +
                                                    "If you click Ignore it will proceed " +
                                                    "without adding this field in mapping.";

                                                DialogResult Result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                                // Cancel leaves m_RefNumIndex at 0 and returns, so
                                                // rows after this one are neither normalized nor
                                                // stored on this call.
                                                if (Convert.ToString(Result) == "Cancel")
                                                {
                                                    m_RefNumIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(Result) == "Ignore")
                                                {
                                                    // Ignore records the choice so the reference-number
                                                    // prompt is skipped from now on while this form is
                                                    // open.
                                                    m_RefNumIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        // As for customer name, a non-empty constant wins and
                                        // clears the column; an empty one leaves it.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // No column and no constant. The ref number prompt runs under
                                    // m_RefNumIndex with the same answers as above.
                                    if (m_RefNumIndex == 0)
                                    {
                                        string Message = "This ref number" +
                                            " mapping can not left blank or None." +
                                            "If you click Ignore it will proceed " +
                                            "without adding this field in mapping.";

                                        DialogResult Result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(Result) == "Cancel")
                                        {
                                            m_RefNumIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(Result) == "Ignore")
                                        {
                                            m_RefNumIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    // The column stays null on every answer that does not return.
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // Both fields share the optional rule: a "<None>" or empty column
                            // becomes null, and no prompt is shown.
                            case "PONumber":
                            case "ARAccountRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" ||
                                        row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Item name is the third required field, and its Ignore is remembered
                            // in m_ItemNameIndex. The rules match customer name: no prompt when a
                            // constant cell is present, even an empty one.
                            case "ItemRefFullName":
                                if ((row.Cells[1].Value != null) || (row.Cells[2].Value != null))
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" ||
                                            row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            // Asked only while m_ItemNameIndex is 0.
                                            if (m_ItemNameIndex == 0)
                                            {
                                                string Message = "This item name" +
                                                    " mapping can not left blank or None." +
                                                    "If you click Ignore it will proceed " +
                                                    "without adding this field in mapping.";

                                                DialogResult Result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                                // Cancel returns with the item column cleared;
                                                // Ignore sets m_ItemNameIndex to 1 and goes on.
                                                if (Convert.ToString(Result) == "Cancel")
                                                {
                                                    m_ItemNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(Result) == "Ignore")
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
                                        // A non-empty item constant clears the column so that only
                                        // the constant is stored.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // Neither cell is set for the item, so the item prompt
                                    // applies, under the same index.
                                    if (m_ItemNameIndex == 0)
                                    {
                                        string Message = "This item name" +
                                            " mapping can not left blank or None." +
                                            "If you click Ignore it will proceed " +
                                            "without adding this field in mapping.";

                                        DialogResult Result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(Result) == "Cancel")
                                        {
                                            m_ItemNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(Result) == "Ignore")
                                        {
                                            m_ItemNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // Due date uses the same check as TxnDate: current-culture parse, then
                            // exact "dd/MM/yyyy". The prompt text is its own. Cancel clears both
                            // cells and returns; Ignore keeps the constant.
                            case "DueDate":
                                if ((row.Cells[1].Value != null) || (row.Cells[2].Value != null))
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" ||
                                            row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime Date = new DateTime();
                                            // Only success matters; the parsed date is not stored
                                            // anywhere.
                                            bool Result = DateTime.TryParse(row.Cells[2].Value.ToString(), out Date);
                                            if (!Result)
                                            {
                                                bool valid = false;
                                                try
                                                {
                                                    // The same invariant day-first fallback as for
                                                    // TxnDate, so both date fields accept the same
                                                    // texts.
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(),
                                                        "dd/MM/yyyy",
                                                        System.Globalization.CultureInfo.InvariantCulture);
                                                    valid = true;
                                                }
                                                catch
                                                {
                                                    valid = false;
                                                }
                                                if (!valid)
                                                {
                                                    string Message = "This DueDate constant value (" +
                                                        row.Cells[2].Value +
                                                        ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                    DialogResult Result1 = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                                    if (Convert.ToString(Result1) == "Cancel")
                                                    {
                                                        // Both cells are cleared before returning, as for
                                                        // TxnDate.
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    else if (Convert.ToString(Result1) == "Ignore")
                                                    {
                                                        // The constant survives an Ignore and is written to
                                                        // the constant mappings below.
                                                        row.Cells[1].Value = null;
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                                break;
                            // Optional pair: a "<None>" or empty column becomes null, and a null
                            // column stays null.
                            case "SalesRepRefFullName":
                            case "FOB":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" ||
                                        row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Ship date is the third date field and goes through the same two-step
                            // parse and prompt. A "<None>" or empty column with no constant is
                            // just cleared.
                            case "ShipDate":
                                if ((row.Cells[1].Value != null) || (row.Cells[2].Value != null))
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" ||
                                            row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime Date = new DateTime();
                                            // The current culture decides whether this first parse
                                            // accepts the text.
                                            bool Result = DateTime.TryParse(row.Cells[2].Value.ToString(), out Date);
                                            if (!Result)
                                            {
                                                bool valid = false;
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(),
                                                        "dd/MM/yyyy",
                                                        System.Globalization.CultureInfo.InvariantCulture);
                                                    valid = true;
                                                }
                                                catch
                                                {
                                                    valid = false;
                                                }
                                                if (!valid)
                                                {
                                                    string Message = "This ShipDate constant value (" +
                                                        row.Cells[2].Value +
                                                        ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                    DialogResult Result1 = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                                    if (Convert.ToString(Result1) == "Cancel")
                                                    {
                                                        // Cancel clears the ship date column and constant
                                                        // and returns; the form stays open.
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    else if (Convert.ToString(Result1) == "Ignore")
                                                    {
                                                        // Ignore keeps the ship date constant as typed.
                                                        row.Cells[1].Value = null;
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                                break;
                            // Every field listed here gets only the "<None>"/empty clearing. Their
                            // constants are not checked in this switch. A Quantity, Rate or
                            // ExchangeRate constant that is not a number is saved as typed, and so
                            // is a flag value such as IsPending.
                            case "ShipMethodRefFullName":
                            case "TermsRefFullName":
                            case "UnitOfMeasure":
                            case "Other1":
                            case "Other2":
                            case "BillAddr1":
                            case "BillAddr2":
                            case "BillAddr3":
                            case "BillAddr4":
                            case "BillAddr5":
                            case "BillCity":
                            case "BillState":
                            case "BillPostalCode":
                            case "BillCountry":
                            case "BillNote":
                            case "ShipAddr1":
                            case "ShipAddr2":
                            case "ShipAddr3":
                            case "ShipAddr4":
                            case "ShipAddr5":
                            case "ShipCity":
                            case "ShipState":
                            case "ShipPostalCode":
                            case "ShipCountry":
                            case "ShipNote":
                            case "Description":
                            case "Quantity":
                            case "Rate":
                            case "Amount":
                            case "ItemSalesTaxRefFullName":
                            case "CustomerMsgRefFullName":
                            case "IsToBeEmailed":
                            case "IsToBePrinted":
                            case "IsTaxIncluded":
                            case "IsPending":
                            case "ExchangeRate":
                            case "CustomerSalesTaxCodeRefFullName":
                            case "InventorySiteRefFullName":
                            case "SalesTaxCodeRefFullName":
                            case "Memo":
                            case "Phone":
                            case "Fax":
                            case "Email":
                                // A null column skips the test; only a present "<None>" or empty
                                // column is turned into null.
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" ||
                                        row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }

                        // Runs for every row, including fields outside the switch. A non-empty
                        // constant clears the column, so a stored row has a column or a constant
                        // but not both. An empty constant string leaves the column as it is.
                        if (row.Cells[2].Value != null)
                        {
                            if (row.Cells[2].Value.ToString() != String.Empty)
                            {
                                row.Cells[1].Value = null;
                            }
                        }
                        // Null cells are stored as empty text. The field name from cell 0 is the
                        // key in the column, constant and function collections. Cell 3 is never
                        // normalized above and is copied as it stands.
                        objUserMapping1.Mappings.Set(row.Cells[0].Value.ToString(),
                            row.Cells[1].Value == null ? String.Empty : row.Cells[1].Value.ToString());
                        objUserMapping1.ConstantMappings.Set(row.Cells[0].Value.ToString(),
                            row.Cells[2].Value == null ? String.Empty : row.Cells[2].Value.ToString());
                        objUserMapping1.FunctionMappings.Set(row.Cells[0].Value.ToString(),
                            row.Cells[3].Value == null ? String.Empty : row.Cells[3].Value.ToString());


                        // A row counts if either cell is non-null after normalization; an empty
                        // constant string still counts. Example: rows with a column, with nothing,
                        // and with a constant give "101", which contains "1" and saves; "000" does
                        // not.
                        if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                        {
                            Test += "0";
                        }
                        else
                        {
                            Test += "1";
                        }
                    }
                    // Saving needs at least one row that maps something. Otherwise MSG035 is shown
                    // and the method returns without closing the form.
                    if (Test.Contains("1"))
                    {
                        // Persists the edited mapping, then sets flag. The combo box gets the
                        // trimmed text box name rather than the mapping's Name. The confirmation
                        // message is formatted with the mapping's Name.
                        objUserMapping1.Save();
                        flag = true;
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim().TrimStart().TrimEnd());
                        MessageBox.Show(String.Format(MessageCodes.GetValue("Weltevia Axis MSG007"),
                            objUserMapping1.Name), MessageCodes.GetValue("ProductName"),
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG035"), MessageCodes.GetValue("ProductName"),
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // Reached after a save, or when no mapping was selected. Every early return above
                // leaves the form open with no dialog result set here.
                DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // New branch. There is no sheet-header check here, so columns missing from the
                // sheet are accepted. Nothing is saved until the name checks after the row walk
                // pass.
                UserMappings objUserMapping = new UserMappings();
                if (objUserMapping != null)
                {
                    objUserMapping.Name = textBoxMappingName.Text.Trim().TrimEnd().TrimStart();
                    // String.Concat turns the selected import type into its text, or into an empty
                    // string when it is null.
                    objUserMapping.ImType = String.Concat(CommonUtilities.GetInstance().SelectedImportType);
                    objUserMapping.MappingType = ConnectedSoft;
                    // Row walk and normalization as in the edit branch. A return from any prompt
                    // here leaves the new object unsaved and the shared selected mapping as it
                    // was, since it is replaced only after the walk.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        switch (row.Cells[0].Value.ToString())
                        {
                            // Required customer name. The prompt state is the same
                            // m_CustomerNameIndex field used by the edit branch, so an Ignore
                            // given during an edit also silences this prompt on the same form.
                            case "CustomerRefFullName":
                                if ((row.Cells[1].Value != null) || (row.Cells[2].Value != null))
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" ||
                                            row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            // Asked only while the index is 0; a later save after
                                            // an Ignore clears the column silently.
                                            if (m_CustomerNameIndex == 0)
                                            {
                                                string Message = "This Customer Name" +
                                                    " mapping can not left blank or None." +
                                                    "If you click Ignore it will proceed " +
                                                    "without adding this field in mapping.";

                                                DialogResult Result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                                // Cancel returns before the new mapping gets a name
                                                // check or a save; Ignore sets the index to 1.
                                                if (Convert.ToString(Result) == "Cancel")
                                                {
                                                    m_CustomerNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(Result) == "Ignore")
                                                {
                                                    m_CustomerNameIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            // Runs after any answer, so a "<None>" or empty column
                                            // is stored as empty.
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        // A non-empty constant replaces the column; an empty one
                                        // leaves it.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // No column and no constant for the customer: same prompt,
                                    // same index.
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string Message = "This Customer Name" +
                                            " mapping can not left blank or None." +
                                            "If you click Ignore it will proceed " +
                                            "without adding this field in mapping.";

                                        DialogResult Result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(Result) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(Result) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // Optional class reference: "<None>" or empty becomes null, with no
                            // prompt.
                            case "ClassRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" ||
                                        row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Optional template reference, with the same clearing rule as the
                            // class reference.
                            case "TemplateRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" ||
                                        row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Transaction date: the column is cleared when it is "<None>" or
                            // empty, and a non-empty constant must parse.
                            case "TxnDate":
                                if ((row.Cells[1].Value != null) || (row.Cells[2].Value != null))
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" ||
                                            row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime Date = new DateTime();
                                            // Current-culture parse first; the value is discarded
                                            // and only success is used.
                                            bool Result = DateTime.TryParse(row.Cells[2].Value.ToString(), out Date);
                                            if (!Result)
                                            {
                                                bool valid = false;
                                                try
                                                {
                                                    // Invariant "dd/MM/yyyy" fallback, the same as in
                                                    // the edit branch.
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(),
                                                        "dd/MM/yyyy",
                                                        System.Globalization.CultureInfo.InvariantCulture);
                                                    valid = true;
                                                }
                                                catch
                                                {
                                                    valid = false;
                                                }
                                                if (!valid)
                                                {
                                                    string Message = "This TxnDate constant value (" +
                                                        row.Cells[2].Value +
                                                        ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                    DialogResult Result1 = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                                    // Cancel clears both cells of the row and returns.
                                                    // Ignore keeps the constant, which is then stored as
                                                    // typed.
                                                    if (Convert.ToString(Result1) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    else if (Convert.ToString(Result1) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                                break;
                            // Required reference number under m_RefNumIndex, the flag shared with
                            // the edit branch.
                            case "CreditMemoRefNumber":
                                if ((row.Cells[1].Value != null) || (row.Cells[2].Value != null))
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" ||
                                            row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_RefNumIndex == 0)
                                            {
                                                string Message = "This ref number" +
                                                    " mapping can not left blank or None." +
                                                    "If you click Ignore it will proceed " +
                                                    "without adding this field in mapping.";

                                                DialogResult Result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                                // Cancel leaves the index at 0 and returns; Ignore
                                                // sets it to 1 so later saves skip the prompt.
                                                if (Convert.ToString(Result) == "Cancel")
                                                {
                                                    m_RefNumIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(Result) == "Ignore")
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
                                        // A non-empty constant wins over the column for the
                                        // reference number.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // Neither cell is set for the reference number, so the same
                                    // prompt applies.
                                    if (m_RefNumIndex == 0)
                                    {
                                        string Message = "This ref number" +
                                            " mapping can not left blank or None." +
                                            "If you click Ignore it will proceed " +
                                            "without adding this field in mapping.";

                                        DialogResult Result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(Result) == "Cancel")
                                        {
                                            m_RefNumIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(Result) == "Ignore")
                                        {
                                            m_RefNumIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // Optional pair: only the "<None>"/empty column clearing applies.
                            case "PONumber":
                            case "ARAccountRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" ||
                                        row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Required item name under m_ItemNameIndex, the flag shared with the
                            // edit branch.
                            case "ItemRefFullName":
                                if ((row.Cells[1].Value != null) || (row.Cells[2].Value != null))
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" ||
                                            row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_ItemNameIndex == 0)
                                            {
                                                string Message = "This item name" +
                                                    " mapping can not left blank or None." +
                                                    "If you click Ignore it will proceed " +
                                                    "without adding this field in mapping.";

                                                DialogResult Result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                                // Cancel returns with the item column cleared;
                                                // Ignore records the choice for later saves.
                                                if (Convert.ToString(Result) == "Cancel")
                                                {
                                                    m_ItemNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(Result) == "Ignore")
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
                                else
                                {
                                    // No item column and no constant: same prompt under the same
                                    // index.
                                    if (m_ItemNameIndex == 0)
                                    {
                                        string Message = "This item name" +
                                            " mapping can not left blank or None." +
                                            "If you click Ignore it will proceed " +
                                            "without adding this field in mapping.";

                                        DialogResult Result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(Result) == "Cancel")
                                        {
                                            m_ItemNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(Result) == "Ignore")
                                        {
                                            m_ItemNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // Due date, checked by the same two parses as in the edit branch.
                            case "DueDate":
                                if ((row.Cells[1].Value != null) || (row.Cells[2].Value != null))
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" ||
                                            row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime Date = new DateTime();
                                            bool Result = DateTime.TryParse(row.Cells[2].Value.ToString(), out Date);
                                            if (!Result)
                                            {
                                                bool valid = false;
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(),
                                                        "dd/MM/yyyy",
                                                        System.Globalization.CultureInfo.InvariantCulture);
                                                    valid = true;
                                                }
                                                catch
                                                {
                                                    valid = false;
                                                }
                                                if (!valid)
                                                {
                                                    string Message = "This DueDate constant value (" +
                                                        row.Cells[2].Value +
                                                        ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                    DialogResult Result1 = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                                    // Cancel clears both due date cells and returns;
                                                    // Ignore keeps the constant.
                                                    if (Convert.ToString(Result1) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    else if (Convert.ToString(Result1) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                                break;
                            // Optional pair with the "<None>"/empty clearing only.
                            case "SalesRepRefFullName":
                            case "FOB":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" ||
                                        row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Ship date, checked by the same two parses and prompt.
                            case "ShipDate":
                                if ((row.Cells[1].Value != null) || (row.Cells[2].Value != null))
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" ||
                                            row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime Date = new DateTime();
                                            bool Result = DateTime.TryParse(row.Cells[2].Value.ToString(), out Date);
                                            if (!Result)
                                            {
                                                bool valid = false;
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(),
                                                        "dd/MM/yyyy",
                                                        System.Globalization.CultureInfo.InvariantCulture);
                                                    valid = true;
                                                }
                                                catch
                                                {
                                                    valid = false;
                                                }
                                                if (!valid)
                                                {
                                                    string Message = "This ShipDate constant value (" +
                                                        row.Cells[2].Value +
                                                        ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                    DialogResult Result1 = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                                    // Cancel clears both ship date cells and returns;
                                                    // Ignore keeps the constant.
                                                    if (Convert.ToString(Result1) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    else if (Convert.ToString(Result1) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                                break;
                            // Optional fields with only the "<None>"/empty clearing. Their
                            // constants are stored as typed, without type checks.
                            case "ShipMethodRefFullName":
                            case "TermsRefFullName":
                            case "UnitOfMeasure":
                            case "Other1":
                            case "Other2":
                            case "BillAddr1":
                            case "BillAddr2":
                            case "BillAddr3":
                            case "BillAddr4":
                            case "BillAddr5":
                            case "BillCity":
                            case "BillState":
                            case "BillPostalCode":
                            case "BillCountry":
                            case "BillNote":
                            case "ShipAddr1":
                            case "ShipAddr2":
                            case "ShipAddr3":
                            case "ShipAddr4":
                            case "ShipAddr5":
                            case "ShipCity":
                            case "ShipState":
                            case "ShipPostalCode":
                            case "ShipCountry":
                            case "ShipNote":
                            case "Description":
                            case "Quantity":
                            case "Rate":
                            case "Amount":
                            case "ItemSalesTaxRefFullName":
                            case "CustomerMsgRefFullName":
                            case "IsToBeEmailed":
                            case "IsToBePrinted":
                            case "IsTaxIncluded":
                            case "IsPending":
                            case "ExchangeRate":
                            case "CustomerSalesTaxCodeRefFullName":
                            case "InventorySiteRefFullName":
                            case "SalesTaxCodeRefFullName":
                            case "Memo":
                            case "Phone":
                            case "Fax":
                            case "Email":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" ||
                                        row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }
                        // A non-empty constant clears the column on every row, as in the edit
                        // branch.
                        if (row.Cells[2].Value != null)
                        {
                            if (row.Cells[2].Value.ToString() != String.Empty)
                            {
                                row.Cells[1].Value = null;
                            }
                        }
                        // Writes into the new object's three collections, keyed by the field name.
                        // Nothing is persisted until Save runs below.
                        objUserMapping.Mappings.Set(row.Cells[0].Value.ToString(),
                            row.Cells[1].Value == null ? String.Empty : row.Cells[1].Value.ToString());
                        objUserMapping.ConstantMappings.Set(row.Cells[0].Value.ToString(),
                            row.Cells[2].Value == null ? String.Empty : row.Cells[2].Value.ToString());
                        objUserMapping.FunctionMappings.Set(row.Cells[0].Value.ToString(),
                            row.Cells[3].Value == null ? String.Empty : row.Cells[3].Value.ToString());


                        // Counts a row that still has a column or a constant after normalization.
                        if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                        {
                            Test += "0";
                        }
                        else
                        {
                            Test += "1";
                        }
                    }
                    // Only a grid with at least one mapped row reaches the name checks. The field
                    // prompts above therefore all run before an empty or duplicate name is
                    // reported.
                    if (Test.Contains("1"))
                    {
                        // The new object becomes the shared selected mapping before the name
                        // checks. It stays selected even when an empty or duplicate name returns
                        // below without saving.
                        CommonUtilities.GetInstance().SelectedMapping = objUserMapping;
                        // A name that is empty after trimming is refused with MSG017, and focus
                        // moves to the name box so the user can type one.
                        if ((textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == String.Empty))
                        {
                            MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG017"), "Weltevia Axis",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            textBoxMappingName.Focus();
                            return;
                        }
                        // Duplicate check against MappingsList, ignoring case and surrounding
                        // spaces: a typed " Alpha " matches a listed "alpha". The scan stops at
                        // the first null entry, so names after it are not compared.
                        if (MappingsList != null)
                        {
                            for (int i = 0; i < MappingsList.Length; i++)
                            {
                                if (MappingsList[i] == null) break;
                                if (MappingsList[i].ToString().ToLower().TrimStart().TrimEnd().Trim() ==
                                    textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG026"), "Weltevia Axis",
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }
                        // Persists the new mapping, then records success in flag and adds the
                        // trimmed name to the combo box.
                        objUserMapping.Save();
                        flag = true;
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim().TrimEnd().TrimStart());
                        // The confirmation is formatted with the Name set on the object at the
                        // start of this branch.
                        MessageBox.Show(String.Format(MessageCodes.GetValue("Weltevia Axis MSG007"),
                            objUserMapping.Name), MessageCodes.GetValue("ProductName"),
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // No row maps anything, so MSG035 is shown and the form stays open for
                        // further edits.
                        MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG035"), MessageCodes.GetValue("ProductName"),
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }

                // Reached only after a save in this branch; the dialog result is OK and the form
                // closes.
                DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        #endregion
    }
}

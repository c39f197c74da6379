/*
 * Validates and saves the field mapping the user has built in the dataGridViewMapping grid, whose
 * fields cover invoice headers, lines, tax, freight and payment details. In modes other than New
 * it updates the mapping held in CommonUtilities' SelectedMapping; in New mode it builds a fresh
 * UserMappings. Each grid row holds a target field name in cell 0, a chosen source column in cell
 * 1, a constant value in cell 2 and a function choice in cell 3. Rows are cleaned field by field:
 * "<None>" or empty columns become null, phone, fax and email constants are length-checked, date
 * constants are parsed, and a dialog asks the user how to go on when a check fails. The cleaned
 * cells go into the mapping's Mappings, ConstantMappings and FunctionMappings, and the mapping is
 * saved only when at least one row supplies a column or a constant.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using BriveVel;
using System.Collections.ObjectModel;
using System.Globalization;


namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// Runs one of two branches chosen by m_Mode. The method returns early, without saving or
        /// closing the form, on any Cancel answer, on a failed sheet-column check, on a blank or
        /// duplicate name, or when no row is mapped. Only the paths that reach the end set
        /// DialogResult to OK and close the form. The form field m_CustomerNameIndex carries over
        /// between calls, so the ItemNumber warning shown below appears only once until that field
        /// is reset.
        /// </summary>
        protected void SaveMYOBInvoiceMapping()
        {
            // Gets one character per grid row: "1" when the row ends up with a source column or
            // constant, and "0" when it has neither. Nothing else reads it; it only decides
            // whether the mapping is worth saving.
            string FinalString = string.Empty;
            // In any mode other than New, an existing mapping must be chosen in
            // comboBoxMappingNames before anything else happens.
            if (m_Mode != MappingMode.New)
            {
                // Index 0 is rejected with an error message and the method returns at once, so no
                // grid cell is changed and nothing is saved.
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            // The mode is tested a second time. This branch handles every mode other than New, and
            // the else branch at the bottom handles New.
            if (m_Mode != MappingMode.New)
            {
                // The mapping being edited is the instance held by the CommonUtilities singleton,
                // so the Set calls below change that shared object directly. If it is null, all
                // validation and saving is skipped, but the form still closes with OK further
                // down.
                UserMappings uM = CommonUtilities.GetInstance().SelectedMapping;
                if (uM != null)
                {
                    // Reads the header names of the sheet named by TestSheetName, so grid choices
                    // are compared against the sheet that is actually loaded.
                    ExcellUtility GetExcellCols = ExcellUtility.GetInstance();
                    Collection<string> Excellcol = GetExcellCols.GetColumnNames(TestSheetName);

                    // When no column list comes back, the sheet check is skipped and saving
                    // carries on with the grid as it stands.
                    if (Excellcol != null)
                    {
                        if (uM != null)
                        {
                            bool columnFound = false;
                            // The loop stops at the first grid column name the sheet does not
                            // contain. Empty entries count as present because they map nothing. If
                            // the grid has no rows at all, the flag keeps its initial false
                            // and the warning below is shown.
                            for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                            {
                                if (GridColumn(i) != string.Empty)
                                {
                                    // A grid column name must match a sheet header exactly, as
                                    // Contains compares whole strings.
                                    columnFound = Excellcol.Contains(GridColumn(i));
                                }
                                else
                                {
                                    columnFound = true;
                                }
                                if (!columnFound)
                                {
                                    break;
                                }
                            }
                            // One unmatched column aborts the save with a warning before any row
                            // is touched, so the mapping keeps its previous values. Example: if a
                            // row names "Cust Name" but the sheet header reads "Customer Name",
                            // the loop breaks on that row and this return fires.
                            if (!columnFound)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }

                    // Walks every grid row in display order. The per-field switch cleans the row's
                    // cells in place, so the grid shows the cleaned values afterwards, even when a
                    // later row causes an early return.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        // Cell 0 holds the target field name and chooses the rule. Each row needs
                        // a non-null value here, because ToString is called on it directly. A
                        // field not listed in any case keeps its cells untouched and goes straight
                        // to the common step after the switch.
                        switch (row.Cells[0].Value.ToString())
                        {

                            // The source-column cell uses the text "<None>" to mean no column.
                            // Both that and an empty string are turned into null, so the writes
                            // after the switch store an empty mapping, and the row counts as
                            // unmapped unless it has a constant.
                            case "CoLastName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // FirstName and the four address lines use the CoLastName rule in one
                            // combined condition. The null check comes first, so ToString is never
                            // called on a null cell.
                            case "FirstName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "AddressLine1":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "AddressLine2":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "AddressLine3":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "AddressLine4":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // The phone and fax fields also check the constant in cell 2, besides
                            // cleaning the column cell above.
                            case "Phone1":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                if (row.Cells[2].Value != null)
                                {
                                    // Length counts every character of the constant's text, spaces
                                    // included. A 21-character value passes and a 22-character one
                                    // is flagged; for example "+61 2 1234 5678 ext 99" has 22
                                    // characters. An empty constant is excluded by the first half
                                    // of the test.
                                    if (row.Cells[2].Value.ToString() != string.Empty && row.Cells[2].Value.ToString().Length > 21)
                                    {
                                        string Message = "This Phone1 constant value (" + row.Cells[2].Value + ") exceeds the maximum length." +
                                            "If you press cancel this record will not be added to MYOB." +
                                            "If Ignore it will proceed.";

                                        // The dialog result is compared by its enum name as text.
                                        // Cancel stops the whole save; Ignore keeps the long
                                        // constant and clears only the source column; any other
                                        // answer leaves both cells as they are.
                                        DialogResult result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            // Both cells of this row are cleared before leaving,
                                            // so the grid shows the row as unmapped. Rows handled
                                            // earlier have already been passed to uM's Set calls,
                                            // but Save is not called and the form stays open.
                                            row.Cells[1].Value = null; row.Cells[2].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            // This has the same effect as the common step after
                                            // the switch, which clears the column for any
                                            // non-empty constant, so the long constant is what
                                            // gets stored.
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            // Phone2 repeats the Phone1 rule, with the same 21-character limit and
                            // the same three outcomes.
                            case "Phone2":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty && row.Cells[2].Value.ToString().Length > 21)
                                    {
                                        string Message = "This Phone2 constant value (" + row.Cells[2].Value + ") exceeds the maximum length." +
                                            "If you press cancel this record will not be added to MYOB." +
                                            "If Ignore it will proceed.";

                                        DialogResult result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            row.Cells[1].Value = null; row.Cells[2].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            // Phone3 uses the same length rule. The field name is built into the
                            // message so the user can tell which row raised it.
                            case "Phone3":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty && row.Cells[2].Value.ToString().Length > 21)
                                    {
                                        string Message = "This Phone3 constant value (" + row.Cells[2].Value + ") exceeds the maximum length." +
                                            "If you press cancel this record will not be added to MYOB." +
                                            "If Ignore it will proceed.";

                                        DialogResult result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            row.Cells[1].Value = null; row.Cells[2].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            // Fax shares the 21-character limit of the phone fields.
                            case "Fax":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty && row.Cells[2].Value.ToString().Length > 21)
                                    {
                                        string Message = "This Fax constant value (" + row.Cells[2].Value + ") exceeds the maximum length." +
                                            "If you press cancel this record will not be added to MYOB." +
                                            "If Ignore it will proceed.";

                                        DialogResult result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            row.Cells[1].Value = null; row.Cells[2].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            // Email allows a much longer constant: up to 255 characters passes,
                            // and 256 or more triggers the same Cancel or Ignore dialog.
                            case "Email":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty && row.Cells[2].Value.ToString().Length > 255)
                                    {
                                        string Message = "This Email constant value (" + row.Cells[2].Value + ") exceeds the maximum length." +
                                            "If you press cancel this record will not be added to MYOB." +
                                            "If Ignore it will proceed.";

                                        DialogResult result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            row.Cells[1].Value = null; row.Cells[2].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            // Inclusive and InvoiceNumber need only the "<None>" or empty
                            // clean-up. Their constants are stored as typed, with no format check.
                            case "Inclusive":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "InvoiceNumber":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // Date fields get extra handling. With neither a column nor a constant
                            // the row is left alone. With only a column, a real column name is
                            // kept and "<None>" or empty is cleared. With a constant, the text
                            // must parse as a date or the user is asked what to do.
                            case "SaleDate":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    break;
                                }
                                // Cell 2 being null here means cell 1 is non-null, because the
                                // both-null case has already broken out, so the ToString calls on
                                // cell 1 never see null.
                                if (row.Cells[2].Value == null)
                                {
                                    // A real column name ends the case at once and is later stored
                                    // unchanged.
                                    if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    // An empty constant skips validation entirely. It is later
                                    // stored as an empty string, and the row's column choice is
                                    // kept, because the common step clears the column only for
                                    // non-empty constants.
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime d;
                                        // The first attempt uses DateTime.TryParse with the
                                        // current culture, so which layouts are accepted depends
                                        // on the machine's regional settings.
                                        if (DateTime.TryParse(row.Cells[2].Value.ToString(), out d))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            bool isval = false;
                                            try
                                            {
                                                // If that fails, a strict day/month/year layout with
                                                // the invariant culture is tried. Example: under a
                                                // month-first culture "31/12/2020" fails TryParse,
                                                // because there is no month 31, but it matches
                                                // dd/MM/yyyy here and is accepted. "32/01/2020"
                                                // fails both. The parsed value is discarded; only
                                                // success matters.
                                                DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                isval = true;

                                            }
                                            catch
                                            {

                                                // Any exception from ParseExact, such as a
                                                // FormatException, is taken as an invalid date
                                                // rather than allowed to escape the save.
                                                isval = false;
                                            }
                                            if (!isval)
                                            {
                                                // Only a constant that fails both parses reaches
                                                // this prompt. The Cancel and Ignore outcomes match
                                                // those of the length checks.
                                                string Message = "This SaleDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping." +
                                                 "If you press cancel this record will not be added to MYOB." +
                                                 "If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                                if (Convert.ToString(result) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null; row.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // After Ignore the constant stays in cell 2, so the
                                                    // date text that failed both parses is still written
                                                    // to ConstantMappings.
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            // CustomersNumber and ShipVia take the plain clean-up only.
                            case "CustomersNumber":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "ShipVia":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // ItemNumber is the one field the code warns about when it is left
                            // unmapped. m_CustomerNameIndex works as a once-only switch: while it
                            // is 0 the warning appears, answering Ignore sets it to 1 so later
                            // saves skip the warning until it is reset, and Cancel leaves it at 0
                            // and stops the save.
                            case "ItemNumber":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string str = "This ItemNumber mapping can not left blank or None." +
                                        "If you click Ignore it will proceed without adding this field in mapping.";

                                        DialogResult result = CommonUtilities.ShowMappingMessage(str, MessageBoxIcon.Warning);

                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            // Keeping the switch at 0 means the warning appears
                                            // again on the next save attempt. The row's column is
                                            // already null, and the method leaves without saving.
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        if (Convert.ToString(result) == "Ignore")
                                        {
                                            // Setting 1 suppresses this prompt on later calls
                                            // while the form keeps the value. The empty-mapping
                                            // path near the end puts it back to 0.
                                            m_CustomerNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    // Whatever the answer, a row with neither column nor constant
                                    // ends with a null column. The case breaks here without
                                    // reaching the checks below.
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                // Only a column is present. A real column name is accepted at
                                // once, while "<None>" or empty gets the same once-only warning as
                                // the fully blank row.
                                if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            string str = "This ItemNumber mapping can not left blank or None." +
                                            "If you click Ignore it will proceed without adding this field in mapping.";

                                            DialogResult result = CommonUtilities.ShowMappingMessage(str, MessageBoxIcon.Warning);

                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                m_CustomerNameIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_CustomerNameIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }

                                        row.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    // A non-empty constant takes precedence and the column is
                                    // cleared. An empty constant leaves cell 1 as it was.
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                break;
                            // DeliveryStatus and the line fields that follow, Quantity through
                            // IncTaxTotal, have no checks beyond clearing a "<None>" or empty
                            // column.
                            case "DeliveryStatus":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "Quantity":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "Description":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "ExTaxPrice":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "IncTaxPrice":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "Discount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "ExTaxTotal":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "IncTaxTotal":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // Comment, Memo and the two salesperson name fields use the same plain
                            // clean-up.
                            case "Comment":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "Memo":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "SalespersonLastName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "SalespersonFirstName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // ShippingDate is validated exactly like SaleDate: a current-culture
                            // parse first, then dd/MM/yyyy with the invariant culture, then the
                            // Cancel or Ignore prompt.
                            case "ShippingDate":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    break;
                                }
                                if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime d;
                                        if (DateTime.TryParse(row.Cells[2].Value.ToString(), out d))
                                        {
                                            // A constant that the current culture accepts is kept
                                            // without trying the fixed layout.
                                            break;
                                        }
                                        else
                                        {
                                            bool isval = false;
                                            try
                                            {
                                                DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                isval = true;

                                            }
                                            catch
                                            {
                                                isval = false;
                                            }
                                            if (!isval)
                                            {
                                                // The prompt names ShippingDate, so a failing row
                                                // can be told apart from a SaleDate or ExpiryDate
                                                // failure.
                                                string Message = "This ShippingDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping." +
                                                 "If you press cancel this record will not be added to MYOB." +
                                                 "If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                                if (Convert.ToString(result) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null; row.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            // The tax code and the tax amount fields need only the clean-up. Their
                            // constants are not checked as numbers here.
                            case "TaxCode":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "NonGSTLCTAmount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "GSTAmount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "LCTAmount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // The six freight fields mirror the tax fields above and get the same
                            // plain treatment.
                            case "FreightExTaxAmount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "FreightIncTaxAmount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "FreightTaxCode":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "FreightNonGSTLCTAmount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "FreightGSTAmount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "FreightLCTAmount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // The payment-terms fields, PaymentIsDue through PercentMonthlyCharge,
                            // are stored without checking that their constants are numbers.
                            case "PaymentIsDue":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "DiscountDays":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "BalanceDueDays":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "PercentDiscount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "PercentMonthlyCharge":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // AmountPaid, PaymentMethod, PaymentNotes and CardNumber also use the
                            // plain clean-up.
                            case "AmountPaid":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "PaymentMethod":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "PaymentNotes":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "CardNumber":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // ExpiryDate is the third date field and repeats the two-step parse. A
                            // constant such as "32/01/2020" fails both steps and prompts the user.
                            case "ExpiryDate":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    break;
                                }
                                if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime d;

                                        // Success under the current culture ends the case, leaving
                                        // the constant for the common step to store.
                                        if (DateTime.TryParse(row.Cells[2].Value.ToString(), out d))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            bool isval = false;
                                            try
                                            {
                                                DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                isval = true;

                                            }
                                            catch
                                            {

                                                isval = false;
                                            }
                                            if (!isval)
                                            {
                                                string Message = "This ExpiryDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping." +
                                                 "If you press cancel this record will not be added to MYOB." +
                                                 "If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                                if (Convert.ToString(result) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null; row.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Ignore keeps the unparsable constant; only the
                                                    // column cell is cleared.
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            // The authorisation code and the drawer fields only have "<None>"
                            // cleared. No length limit is applied to their constants here.
                            case "AuthorisationCode":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "DrawerBSB":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "DrawerAccountNumber":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "DrawerAccountName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "DrawerChequeNumber":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // Category and CardID take the plain rule as well.
                            case "Category":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "CardID":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // RecordID is the last recognised field and is treated like
                            // CoLastName.
                            case "RecordID":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }

                        // After the field rules, any non-empty constant wins over a source column.
                        // The column is cleared so each field is stored with at most one of the
                        // two. Example: column "Phone" plus constant "555" is saved as constant
                        // "555" with an empty column.
                        if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                        {
                            row.Cells[1].Value = null;
                        }
                        // The three Set calls key each collection by the field name from cell 0. A
                        // null cell becomes an empty string, so no null value is passed in.
                        uM.Mappings.Set(row.Cells[0].Value.ToString(), (row.Cells[1].Value == null) ? string.Empty : row.Cells[1].Value.ToString());
                        uM.ConstantMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[2].Value == null) ? string.Empty : row.Cells[2].Value.ToString());
                        // The function cell uses the same "<None>" sentinel, but it is checked
                        // here for every field rather than inside the switch.
                        uM.FunctionMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : row.Cells[3].Value.ToString());

                        // A row counts as used when either cell is non-null. The test is on null,
                        // not on emptiness, so a constant cell holding an empty string still
                        // records "1".
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            FinalString = FinalString + "0";
                        }
                        else
                        {
                            FinalString = FinalString + "1";
                        }
                    }

                    // Example: four rows where only the third has a column give "0010", which
                    // contains "1", so the mapping is saved. "0000" means nothing was mapped, and
                    // the save is refused.
                    if (FinalString.Contains("1"))
                    {
                        // uM is the shared selected mapping, so saving it keeps the edits made
                        // through the Set calls. The form-level flag is raised only on this
                        // successful path.
                        uM.Save();
                        flag = true;
                        // The trimmed text of the mapping-name box is added to the name list, and
                        // the confirmation message is formatted with the mapping's own Name.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), uM.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Nothing is saved. m_CustomerNameIndex goes back to 0 so the ItemNumber
                        // warning is shown again on the next attempt.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        m_CustomerNameIndex = 0;
                        return;
                    }
                }
                // Reached after a successful save, or when no mapping was selected. Both cases
                // close the form with an OK result.
                DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // New mode builds a fresh mapping instead of editing the shared one, and it does
                // not compare grid columns with the sheet headers.
                UserMappings uM = new UserMappings();
                if (uM != null)
                {
                    // The name, import type and mapping type are filled in before the rows are
                    // processed. The import type is the selection held by CommonUtilities,
                    // converted to text.
                    uM.Name = textBoxMappingName.Text.Trim();
                    uM.ImType = CommonUtilities.GetInstance().SelectedMYOBImportType.ToString();
                    uM.MappingType = ConnectedSoft;

                    // The row loop applies the same per-field rules as the other branch. Any early
                    // return leaves the new mapping unsaved and not yet assigned as the selected
                    // mapping.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        switch (row.Cells[0].Value.ToString())
                        {

                            // A "<None>" or empty column selection becomes null, which the writes
                            // after the switch store as an empty string.
                            case "CoLastName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "FirstName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "AddressLine1":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "AddressLine2":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "AddressLine3":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "AddressLine4":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // Phone constants over 21 characters trigger the warning. Cancel
                            // clears the row and returns; Ignore keeps the constant.
                            case "Phone1":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty && row.Cells[2].Value.ToString().Length > 21)
                                    {
                                        string Message = "This Phone1 constant value (" + row.Cells[2].Value + ") exceeds the maximum length." +
                                            "If you press cancel this record will not be added to MYOB." +
                                            "If Ignore it will proceed.";

                                        DialogResult result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            // Returning here discards the new mapping, since it
                                            // has not been saved or assigned to CommonUtilities.
                                            // The grid keeps the cells already cleaned in earlier
                                            // rows.
                                            row.Cells[1].Value = null; row.Cells[2].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case "Phone2":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                if (row.Cells[2].Value != null)
                                {
                                    // Phone2 is limited to 21 characters, the same as Phone1.
                                    if (row.Cells[2].Value.ToString() != string.Empty && row.Cells[2].Value.ToString().Length > 21)
                                    {
                                        string Message = "This Phone2 constant value (" + row.Cells[2].Value + ") exceeds the maximum length." +
                                            "If you press cancel this record will not be added to MYOB." +
                                            "If Ignore it will proceed.";

                                        DialogResult result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            row.Cells[1].Value = null; row.Cells[2].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case "Phone3":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                if (row.Cells[2].Value != null)
                                {
                                    // Phone3 follows the same 21-character rule.
                                    if (row.Cells[2].Value.ToString() != string.Empty && row.Cells[2].Value.ToString().Length > 21)
                                    {
                                        string Message = "This Phone3 constant value (" + row.Cells[2].Value + ") exceeds the maximum length." +
                                            "If you press cancel this record will not be added to MYOB." +
                                            "If Ignore it will proceed.";

                                        DialogResult result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            row.Cells[1].Value = null; row.Cells[2].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            row.Cells[1].Value = null;
                                        }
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
                                if (row.Cells[2].Value != null)
                                {
                                    // Fax constants share the phone limit, so a 22-character fax
                                    // constant prompts.
                                    if (row.Cells[2].Value.ToString() != string.Empty && row.Cells[2].Value.ToString().Length > 21)
                                    {
                                        string Message = "This Fax constant value (" + row.Cells[2].Value + ") exceeds the maximum length." +
                                            "If you press cancel this record will not be added to MYOB." +
                                            "If Ignore it will proceed.";

                                        DialogResult result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            row.Cells[1].Value = null; row.Cells[2].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            // Email constants may run to 255 characters before the warning
                            // appears.
                            case "Email":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty && row.Cells[2].Value.ToString().Length > 255)
                                    {
                                        string Message = "This Email constant value (" + row.Cells[2].Value + ") exceeds the maximum length." +
                                            "If you press cancel this record will not be added to MYOB." +
                                            "If Ignore it will proceed.";

                                        DialogResult result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            row.Cells[1].Value = null; row.Cells[2].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case "Inclusive":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "InvoiceNumber":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // SaleDate in New mode: an accepted column name or a parsable constant
                            // passes straight through, and only an unparsable non-empty constant
                            // prompts.
                            case "SaleDate":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    break;
                                }
                                if (row.Cells[2].Value == null)
                                {
                                    // Cell 1 is known to be non-null here, because the both-null
                                    // case broke out above.
                                    if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime d;
                                        // TryParse depends on the current culture, so the same
                                        // text can pass on one machine and reach the stricter
                                        // fallback on another.
                                        if (DateTime.TryParse(row.Cells[2].Value.ToString(), out d))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            bool isval = false;
                                            try
                                            {
                                                // The fallback accepts only the day/month/year
                                                // layout with slashes. The parsed value is not kept.
                                                DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                isval = true;

                                            }
                                            catch
                                            {

                                                isval = false;
                                            }
                                            if (!isval)
                                            {
                                                string Message = "This SaleDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping." +
                                                 "If you press cancel this record will not be added to MYOB." +
                                                 "If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                                if (Convert.ToString(result) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null; row.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Ignore stores the failing date text as the
                                                    // constant and leaves the column cleared.
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            case "CustomersNumber":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "ShipVia":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // ItemNumber shares the once-only warning state m_CustomerNameIndex
                            // with the other branch, so an Ignore given there also silences the
                            // warning here, and the other way round.
                            case "ItemNumber":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string str = "This ItemNumber mapping can not left blank or None." +
                                        "If you click Ignore it will proceed without adding this field in mapping.";

                                        DialogResult result = CommonUtilities.ShowMappingMessage(str, MessageBoxIcon.Warning);

                                        // Cancel keeps the state at 0 and abandons this new
                                        // mapping before it is saved.
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                // With no constant, a named column is accepted, and "<None>" or
                                // empty falls into the same warning as the fully blank row.
                                if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            string str = "This ItemNumber mapping can not left blank or None." +
                                            "If you click Ignore it will proceed without adding this field in mapping.";

                                            DialogResult result = CommonUtilities.ShowMappingMessage(str, MessageBoxIcon.Warning);

                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                m_CustomerNameIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_CustomerNameIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }

                                        row.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    // A non-empty constant replaces the column choice for
                                    // ItemNumber.
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                break;
                            // DeliveryStatus and the line amount fields below need only the
                            // "<None>" or empty clean-up.
                            case "DeliveryStatus":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "Quantity":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "Description":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "ExTaxPrice":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "IncTaxPrice":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "Discount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "ExTaxTotal":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "IncTaxTotal":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "Comment":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "Memo":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "SalespersonLastName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "SalespersonFirstName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // ShippingDate again tries the culture-dependent parse before the
                            // fixed dd/MM/yyyy layout.
                            case "ShippingDate":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    break;
                                }
                                if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime d;
                                        if (DateTime.TryParse(row.Cells[2].Value.ToString(), out d))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            bool isval = false;
                                            try
                                            {
                                                DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                isval = true;

                                            }
                                            catch
                                            {
                                                isval = false;
                                            }
                                            if (!isval)
                                            {
                                                // Only after both parses fail is the user asked
                                                // whether to cancel or go on with the value.
                                                string Message = "This ShippingDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping." +
                                                 "If you press cancel this record will not be added to MYOB." +
                                                 "If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                                if (Convert.ToString(result) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null; row.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            // The tax code and tax amounts keep their constants unchecked.
                            case "TaxCode":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "NonGSTLCTAmount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "GSTAmount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "LCTAmount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // The freight amounts and freight tax code follow the tax fields'
                            // plain rule.
                            case "FreightExTaxAmount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "FreightIncTaxAmount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "FreightTaxCode":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "FreightNonGSTLCTAmount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "FreightGSTAmount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "FreightLCTAmount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // The payment-terms fields store whatever constant text was entered.
                            case "PaymentIsDue":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "DiscountDays":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "BalanceDueDays":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "PercentDiscount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "PercentMonthlyCharge":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "AmountPaid":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "PaymentMethod":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "PaymentNotes":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "CardNumber":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // ExpiryDate uses the same validation as the other two date fields.
                            case "ExpiryDate":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    break;
                                }
                                if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime d;

                                        // A date the current culture understands is accepted
                                        // without the fixed-layout check.
                                        if (DateTime.TryParse(row.Cells[2].Value.ToString(), out d))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            bool isval = false;
                                            try
                                            {
                                                DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                isval = true;

                                            }
                                            catch
                                            {

                                                isval = false;
                                            }
                                            if (!isval)
                                            {
                                                string Message = "This ExpiryDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping." +
                                                 "If you press cancel this record will not be added to MYOB." +
                                                 "If Ignore it will proceed.";

                                                DialogResult result = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Warning);
                                                if (Convert.ToString(result) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null; row.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            // The authorisation code and the drawer fields are cleaned of "<None>"
                            // only.
                            case "AuthorisationCode":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "DrawerBSB":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "DrawerAccountNumber":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "DrawerAccountName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "DrawerChequeNumber":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "Category":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "CardID":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // RecordID closes the recognised fields; anything else in cell 0 skips
                            // the switch.
                            case "RecordID":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }

                        // A non-empty constant clears the column, so the two never both reach the
                        // stored mapping.
                        if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                        {
                            row.Cells[1].Value = null;
                        }
                        // Field names from cell 0 become keys in all three collections of the new
                        // mapping, with empty strings standing for no value.
                        uM.Mappings.Set(row.Cells[0].Value.ToString(), (row.Cells[1].Value == null) ? string.Empty : row.Cells[1].Value.ToString());
                        uM.ConstantMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[2].Value == null) ? string.Empty : row.Cells[2].Value.ToString());
                        uM.FunctionMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : row.Cells[3].Value.ToString());

                        // Builds the same "0" or "1" tally as the other branch, one character per
                        // row.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            FinalString = FinalString + "0";
                        }
                        else
                        {
                            FinalString = FinalString + "1";
                        }
                    }

                    // At least one row must carry a column or constant. Otherwise the
                    // empty-mapping message is shown and the ItemNumber warning state is reset.
                    if (FinalString.Contains("1"))
                    {
                        // The new mapping becomes the shared selection before the name checks, so
                        // it stays selected even when one of the returns below stops the save.
                        CommonUtilities.GetInstance().SelectedMapping = uM;
                        // Although uM.Name was set from this text earlier, the blank-name check
                        // runs only here, after every row has been processed. Focus moves back to
                        // the name box so the user can type a name.
                        if ((textBoxMappingName.Text.Trim() == string.Empty))
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            textBoxMappingName.Focus();
                            return;
                        }
                        // Existing names are compared without regard to case, after trimming:
                        // "Sales" clashes with " sales ". The scan stops at the first null entry,
                        // so names after a null slot in MappingsList are not compared.
                        if (MappingsList != null)
                        {
                            for (int mapIndex = 0; mapIndex < MappingsList.Length; mapIndex++)
                            {
                                if (MappingsList[mapIndex] == null)
                                {
                                    break;
                                }
                                // Both sides are lowercased and trimmed, so spacing and case
                                // differences alone do not make a name unique.
                                if (MappingsList[mapIndex].ToString().ToLower().Trim() == textBoxMappingName.Text.ToLower().Trim())
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }
                        // Only a named, unique mapping with at least one mapped row reaches Save.
                        // The name is then added to the combo box list and the confirmation is
                        // shown.
                        uM.Save();
                        flag = true;
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), uM.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // This path resets m_CustomerNameIndex, so a later save attempt shows the
                        // ItemNumber warning again.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        m_CustomerNameIndex = 0;
                        return;
                    }
                }
                // Only a completed save ends here, closing the form with OK. Every refusal path
                // has already returned.
                DialogResult = DialogResult.OK;
                this.Close();
            }
        }
    }
}

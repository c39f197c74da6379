/*
 * Validates the field-mapping grid and saves it as a new named UserMappings record. A name comes
 * from a MessageMapping dialog. When a mapping is selected, the grid is first checked against the
 * column names of the sheet named by TestSheetName. Each row is then normalised in the grid
 * itself: placeholder mapping cells become null, over-long or unparsable constants raise a
 * Cancel/Ignore prompt, and ItemNumber is required unless that warning was ignored. Rows are
 * written into three NameValueCollections keyed by field name. Saving needs at least one filled
 * row, a name in New mode and no clash with MappingsList.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using BriveVel;
using System.Data.Odbc;
using System.Globalization;

namespace TransactionImporter
{
    public partial class Mappings :Form
    {
        /// <summary>
        /// Runs only on the UI thread, since it opens modal dialogs and edits dataGridViewMapping
        /// directly. Every early return leaves myMapping unsaved. Grid cells already cleared by
        /// earlier rows stay cleared, so the user sees the partly normalised grid.
        /// </summary>
        protected void SaveAsMYOBQuote()
        {
            // Collects one character per grid row, "1" for a row that still has a mapping or
            // constant and "0" for one that has neither. Only whether it holds any "1" is used at
            // the end.
            string error = string.Empty;
            // The first combo entry being selected while the name text box is hidden stops the
            // method before the name dialog opens, with the TIMSG006 error.
            if (comboBoxMappingNames.SelectedIndex == 0 && textBoxMappingName.Visible == false)
            {
                MessageBox.Show(MessageCodes.GetValue("Weltevia Axis TIMSG006"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The dialog supplies the new mapping's name through mapName. Any result other than OK
            // ends the method without touching the grid.
            MessageMapping mark = new MessageMapping();
            DialogResult result = mark.ShowDialog();
            if (result == DialogResult.OK)
            {
                // Kept for the duplicate-name check near the end. myMapping.Name is set from the
                // same mapName below.
                string customName = mark.mapName;
                // SelectedMapping comes from the shared CommonUtilities instance. When it is null,
                // the column check below is skipped and no mappings, and no MappingType, are
                // copied into myMapping.
                UserMappings current = CommonUtilities.GetInstance().SelectedMapping;
                UserMappings myMapping = new UserMappings();
                // The returned instance is discarded here. The next line fetches it again and asks
                // it for the sheet's column names.
                ExcellUtility.GetInstance();
                Collection<string> columnNames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                // Both the sheet's column list and a selected mapping are needed for the check.
                // Without either, every grid row passes unchecked.
                if (columnNames != null && current != null)
                {
                    // Starts false, so a grid with zero rows fails the check and
                    // shows MSG028.
                    bool columnFound = false;
                    // Stops at the first row whose non-blank GridColumn value is missing from
                    // columnNames. For example, with columns {"Name","Phone"} and rows giving
                    // "Name", "", "Fax", the flag goes true, true, false, and the loop breaks on
                    // the third row.
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        // GridColumn is called twice per row, once for the blank test and once for
                        // the lookup. A blank value counts as found, so unmapped rows never fail
                        // the check.
                        if (GridColumn(i) != String.Empty)
                        {
                            columnFound = columnNames.Contains(GridColumn(i));
                        }
                        else
                        {
                            columnFound = true;
                        }
                        if (columnFound == false)
                            break;
                    }
                    // Reached with false either from a missing column or from an empty grid. The
                    // method ends with MSG028 and nothing is saved or edited.
                    if (columnFound == false)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG028"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
                myMapping.Name = mark.mapName;
                // The new NameValueCollection is built from the selected mapping's entries, so the
                // Set calls below change only myMapping and not the mapping that is still
                // selected.
                if (current != null)
                {
                    myMapping.Mappings = new System.Collections.Specialized.NameValueCollection(current.Mappings);
                    myMapping.MappingType = current.MappingType;
                }
                // Cell layout per row: 0 is the field name used as the key, 1 is the value stored
                // in Mappings, 2 is the constant stored in ConstantMappings, and 3 is the function
                // stored in FunctionMappings. Changes made in the switch are written back into the
                // grid.
                foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                {
                    // Field names not listed below skip straight to the shared code after the
                    // switch. Most listed cases only turn a "<None>" or empty mapping cell into
                    // null, so it is stored as an empty string.
                    switch (row.Cells[0].Value.ToString())
                    {
                        // The plain rule: a non-null mapping cell holding "<None>" or an empty
                        // string becomes null. A null cell is left as is, and the constant cell is
                        // not examined here.
                        case "CoLastName":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "FirstName":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "AddressLine1":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "AddressLine2":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "AddressLine3":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "AddressLine4":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        // Phone1 first cleans its mapping cell like the plain rule. It then
                        // prompts when the constant is longer than 21 characters.
                        case "Phone1":
                            if (row.Cells[1].Value != null)
                            {
                                if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            // Length is counted on the cell's string form. A 22-character constant
                            // reaches the prompt, while one of exactly 21 characters passes
                            // silently.
                            if ((row.Cells[2].Value != null) && (row.Cells[2].Value.ToString() != string.Empty) && (row.Cells[2].Value.ToString().Length > 21))
                            {
                                string mess = "This Phone1 constant value (" + row.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                // The returned DialogResult is compared by its enum name. Any
                                // result other than Cancel or Ignore leaves both cells unchanged
                                // and goes on.
                                DialogResult res = CommonUtilities.ShowMappingMessage(mess, MessageBoxIcon.Exclamation);
                                // Cancel clears both cells of this row in the grid and leaves the
                                // whole method. Earlier rows keep their grid edits, and nothing is
                                // saved.
                                if ((Convert.ToString(res)) == "Cancel")
                                {
                                    row.Cells[1].Value = null;
                                    row.Cells[2].Value = null;
                                    return;
                                }
                                else if ((Convert.ToString(res)) == "Ignore")
                                {
                                    // Ignore drops only the mapping cell. The over-long constant
                                    // stays in cell 2 and is stored in ConstantMappings unchanged.
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Same clean-up, 21-character limit and Cancel/Ignore handling as Phone1.
                        case "Phone2":
                            if (row.Cells[1].Value != null)
                            {
                                if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            if ((row.Cells[2].Value != null) && (row.Cells[2].Value.ToString() != string.Empty)&&(row.Cells[2].Value.ToString().Length>21))
                            {
                                string mess = "This Phone2 constant value (" + row.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                DialogResult res = CommonUtilities.ShowMappingMessage(mess, MessageBoxIcon.Exclamation);
                                if ((Convert.ToString(res)) == "Cancel")
                                {
                                    row.Cells[1].Value = null;
                                    row.Cells[2].Value = null;
                                    return;
                                }
                                else if ((Convert.ToString(res)) == "Ignore")
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Same clean-up, 21-character limit and Cancel/Ignore handling as Phone1.
                        case "Phone3":
                            if (row.Cells[1].Value != null)
                            {
                                if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            if ((row.Cells[2].Value != null) && (row.Cells[2].Value.ToString() != string.Empty) && (row.Cells[2].Value.ToString().Length > 21))
                            {
                                string mess = "This Phone3 constant value (" + row.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                DialogResult res = CommonUtilities.ShowMappingMessage(mess, MessageBoxIcon.Exclamation);
                                if ((Convert.ToString(res)) == "Cancel")
                                {
                                    row.Cells[1].Value = null;
                                    row.Cells[2].Value = null;
                                    return;
                                }
                                else if ((Convert.ToString(res)) == "Ignore")
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Fax shares the phone fields' 21-character constant limit and prompt
                        // handling.
                        case "Fax":
                            if (row.Cells[1].Value != null)
                            {
                                if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            if ((row.Cells[2].Value != null) && (row.Cells[2].Value.ToString() != string.Empty) && (row.Cells[2].Value.ToString().Length > 21))
                            {
                                string mess = "This Fax constant value (" + row.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                DialogResult res = CommonUtilities.ShowMappingMessage(mess, MessageBoxIcon.Exclamation);
                                if ((Convert.ToString(res)) == "Cancel")
                                {
                                    row.Cells[1].Value = null;
                                    row.Cells[2].Value = null;
                                    return;
                                }
                                else if ((Convert.ToString(res)) == "Ignore")
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Email follows the phone pattern but allows constants of up to 255
                        // characters.
                        case "Email":
                            if (row.Cells[1].Value != null)
                            {
                                if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            // A 256-character constant is the shortest that reaches the prompt
                            // here.
                            if ((row.Cells[2].Value != null) && (row.Cells[2].Value.ToString() != string.Empty) && (row.Cells[2].Value.ToString().Length > 255))
                            {
                                string mess = "This Email constant value (" + row.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                DialogResult res = CommonUtilities.ShowMappingMessage(mess, MessageBoxIcon.Exclamation);
                                if ((Convert.ToString(res)) == "Cancel")
                                {
                                    row.Cells[1].Value = null;
                                    row.Cells[2].Value = null;
                                    return;
                                }
                                else if ((Convert.ToString(res)) == "Ignore")
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Inclusive and InvoiceNumber use only the plain placeholder clean-up.
                        case "Inclusive":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "InvoiceNumber":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        // SaleDate handles three states. With both cells null there is nothing to
                        // do. With no constant, only the mapping cell is cleaned. With a non-empty
                        // constant, that constant must parse as a date.
                        case "SaleDate":
                            if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                                break;
                            // The mapping cell cannot be null here, because the both-null case has
                            // already left the switch.
                            if ((row.Cells[2].Value == null))
                            {
                                if (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;
                            }
                            // A constant that is an empty string skips every check in this case
                            // and leaves the mapping cell as it is.
                            if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                DateTime trDate = new DateTime();
                                // TryParse uses the current culture. Under a month-first culture,
                                // "31/12/2020" fails here, then passes the day-first ParseExact
                                // below.
                                if (DateTime.TryParse(row.Cells[2].Value.ToString(), out trDate))
                                    break;
                                else
                                {
                                    bool isValidDateTime = false;
                                    try
                                    {
                                        // The parsed value is thrown away, and only success
                                        // matters. A FormatException from a value such as "soon"
                                        // is caught, and that value reaches the prompt.
                                        DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                        isValidDateTime = true;
                                    }
                                    catch
                                    {
                                        isValidDateTime = false;
                                    }
                                    if (isValidDateTime)
                                        break;
                                    string mess = "This SaleDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    // Cancel and Ignore act as in the phone cases. Cancel ends the
                                    // method unsaved, and Ignore keeps the unparsable constant
                                    // while dropping the mapping cell.
                                    DialogResult res = CommonUtilities.ShowMappingMessage(mess, MessageBoxIcon.Exclamation);
                                    if ((Convert.ToString(res)) == "Cancel")
                                    {
                                        row.Cells[1].Value = null;
                                        row.Cells[2].Value = null;
                                        return;
                                    }
                                    else if ((Convert.ToString(res)) == "Ignore")
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        // CustomersNumber and ShipVia use only the plain placeholder clean-up.
                        case "CustomersNumber":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "ShipVia":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        // ItemNumber is the one field whose absence raises a warning.
                        // m_CustomerNameIndex acts as a warn-once switch kept on the form: 0 means
                        // warn, and Ignore sets it to 1, after which later saves accept a blank
                        // ItemNumber without asking.
                        case "ItemNumber":
                            // Neither a mapping nor a constant is present.
                            if ((row.Cells[1].Value == null)&&(row.Cells[2].Value==null))
                            {
                                if (m_CustomerNameIndex == 0)
                                {
                                    string mess1 = "This ItemNumber mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult res1 = CommonUtilities.ShowMappingMessage(mess1, MessageBoxIcon.Exclamation);
                                    if ((Convert.ToString(res1)) == "Cancel")
                                    {
                                        // Cancel keeps the switch at 0, so the next save attempt
                                        // warns again. It returns before anything is saved.
                                        m_CustomerNameIndex = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                    else if ((Convert.ToString(res1)) == "Ignore")
                                    {
                                        // Ignore sets the switch to 1 and continues. The row is
                                        // then stored with empty mapping and constant entries.
                                        m_CustomerNameIndex = 1;
                                        row.Cells[1].Value = null;
                                    }
                                }
                                // Every path that goes on leaves the mapping cell null, so the row
                                // counts as "0" in error.
                                row.Cells[1].Value = null;
                                break;
                            }
                            // Only the constant is missing here, so the mapping cell is non-null.
                            if (row.Cells[2].Value == null)
                            {
                                // A real mapping value is kept, and no warning is needed.
                                if ((row.Cells[1].Value.ToString() != "<None>") && (row.Cells[1].Value.ToString() != string.Empty))
                                    break;
                                // A "<None>" or empty mapping cell with no constant is treated
                                // like a missing ItemNumber and gets the same warn-once prompt.
                                if (m_CustomerNameIndex == 0)
                                {
                                    string mess2 = "This ItemNumber mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult res2 = CommonUtilities.ShowMappingMessage(mess2, MessageBoxIcon.Exclamation);
                                    if ((Convert.ToString(res2)) == "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                    else if ((Convert.ToString(res2)) == "Ignore")
                                    {
                                        m_CustomerNameIndex = 1;
                                        row.Cells[1].Value = null;
                                    }
                                }
                                row.Cells[1].Value = null;
                                break;
                            }
                            // A non-empty constant takes precedence, so the mapping cell is
                            // dropped. An empty-string constant leaves the mapping cell untouched.
                            if (row.Cells[2].Value.ToString() != string.Empty)
                                row.Cells[1].Value = null;
                            break;
                        // DeliveryStatus, Quantity and Description use only the plain placeholder
                        // clean-up.
                        case "DeliveryStatus":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "Quantity":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "Description":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        // Price, discount and total fields use only the plain placeholder
                        // clean-up.
                        case "ExTaxPrice":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "IncTaxPrice":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "Discount":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "ExTaxTotal":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "IncTaxTotal":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        // The extra "" comparison matches the same strings as string.Empty, so
                        // Comment behaves like the plain rule.
                        case "Comment":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == "")||(row.Cells[1].Value.ToString()==string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        // Memo and both salesperson name fields use only the plain placeholder
                        // clean-up.
                        case "Memo":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "SalespersonLastName":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "SalespersonFirstName":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        // ShippingDate repeats SaleDate's checks: the current-culture parse, then
                        // dd/MM/yyyy, then the Cancel/Ignore prompt.
                        case "ShippingDate":
                            if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                                break;
                            if ((row.Cells[2].Value == null))
                            {
                                if (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;
                            }
                            if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                DateTime trDate = new DateTime();
                                if (DateTime.TryParse(row.Cells[2].Value.ToString(), out trDate))
                                    break;
                                else
                                {
                                    bool isValidDateTime = false;
                                    try
                                    {
                                        DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                        isValidDateTime = true;
                                    }
                                    catch
                                    {
                                        isValidDateTime = false;
                                    }
                                    if (isValidDateTime)
                                        break;
                                    string mess = "This ShippingDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult res = CommonUtilities.ShowMappingMessage(mess, MessageBoxIcon.Exclamation);
                                    if ((Convert.ToString(res)) == "Cancel")
                                    {
                                        row.Cells[1].Value = null;
                                        row.Cells[2].Value = null;
                                        return;
                                    }
                                    else if ((Convert.ToString(res)) == "Ignore")
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        // TaxCode and the tax amount fields use only the plain placeholder
                        // clean-up.
                        case "TaxCode":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "NonGSTLCTAmount":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "GSTAmount":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "LCTAmount":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        // All freight fields use only the plain placeholder clean-up.
                        case "FreightExTaxAmount":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "FreightIncTaxAmount":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "FreightTaxCode":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "FreightNonGSTLCTAmount":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "FreightGSTAmount":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "FreightLCTAmount":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        // Payment-term fields use only the plain placeholder clean-up.
                        case "PaymentIsDue":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "DiscountDays":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "BalanceDueDays":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "PercentDiscount":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "PercentMonthlyCharge":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "AmountPaid":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        // PaymentMethod, PaymentNotes and CardNumber use only the plain
                        // placeholder clean-up.
                        case "PaymentMethod":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "PaymentNotes":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "CardNumber":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;

                        // ExpiryDate repeats SaleDate's three-step date check and prompt.
                        case "ExpiryDate":
                            if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                                break;
                            if ((row.Cells[2].Value == null))
                            {
                                if (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;
                            }
                            if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                DateTime trDate = new DateTime();
                                if (DateTime.TryParse(row.Cells[2].Value.ToString(), out trDate))
                                    break;
                                else
                                {
                                    bool isValidDateTime = false;
                                    try
                                    {
                                        DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                        isValidDateTime = true;
                                    }
                                    catch
                                    {
                                        isValidDateTime = false;
                                    }
                                    if (isValidDateTime)
                                        break;
                                    string mess = "This ExpiryDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult res = CommonUtilities.ShowMappingMessage(mess, MessageBoxIcon.Exclamation);
                                    if ((Convert.ToString(res)) == "Cancel")
                                    {
                                        row.Cells[1].Value = null;
                                        row.Cells[2].Value = null;
                                        return;
                                    }
                                    else if ((Convert.ToString(res)) == "Ignore")
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                            }
                            break; ;
                        // AuthorisationCode and the drawer banking fields use only the plain
                        // placeholder clean-up.
                        case "AuthorisationCode":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "DrawerBSB":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "DrawerAccountNumber":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "DrawerAccountName":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "DrawerChequeNumber":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        // Category, CardID and RecordID, the last listed fields, use only the
                        // plain placeholder clean-up.
                        case "Category":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "CardID":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        case "RecordID":
                            if ((row.Cells[1].Value != null) && (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))))
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                    }
                    // Applies to every row, listed or not: a non-empty constant wins over a
                    // mapping value. For example, a row with mapping "Phone" and constant "555"
                    // stores "" in Mappings and "555" in ConstantMappings.
                    if ((row.Cells[2].Value != null) && (row.Cells[2].Value.ToString() != string.Empty))
                        row.Cells[1].Value = null;
                    // NameValueCollection.Set adds the key or replaces its value, so a field name
                    // appearing in two grid rows keeps only the later row. A null cell is stored
                    // as an empty string.
                    myMapping.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? String.Empty : row.Cells[1].Value.ToString());
                    myMapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? String.Empty : row.Cells[2].Value.ToString());
                    // A function cell holding "<None>" is stored as an empty string, like a null
                    // one.
                    myMapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>") ? String.Empty : row.Cells[3].Value.ToString());
                    // A row counts as filled when either cell is still non-null after clean-up.
                    // For example, with three rows where only the second keeps a constant, error
                    // becomes "010", and the save goes ahead.
                    if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                    {

                        error = error + "0";
                    }
                    else
                    {
                        error = error + "1";
                    }
                }
                // At least one row must carry a mapping or constant. Otherwise MSG035 is shown and
                // nothing is saved.
                if (error.Contains("1"))
                {
                    // In New mode the name text box must hold non-blank text, even though the
                    // saved name comes from the dialog.
                    if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG017"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    if (MappingsList != null)
                    {
                        // The scan stops at the first null slot, so names after a gap are not
                        // compared. The match ignores case and surrounding spaces, so " Quote "
                        // clashes with "quote".
                        for (int index = 0; index < MappingsList.Length; index++)
                        {
                            if (MappingsList[index] == null)
                                break;
                            if (MappingsList[index].ToString().ToLower().Trim() == customName.ToLower().Trim())
                            {
                                MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG026"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }
                    }
                    // The mapping is stamped with the import type currently selected on the shared
                    // CommonUtilities instance before it is saved.
                    myMapping.ImType = CommonUtilities.GetInstance().SelectedMYOBImportType.ToString();
                    myMapping.Save();
                    // flag becomes true only on this successful save path.
                    flag = true;
                    // Appends the saved name to the combo box, so it can be picked without
                    // reloading the list.
                    comboBoxMappingNames.Items.Add(myMapping.Name);
                    // The MSG007 text is used as a format string, with the saved mapping's name as
                    // its only argument.
                    MessageBox.Show(string.Format(MessageCodes.GetValue("Weltevia Axis MSG007"), myMapping.Name), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Every row ended with neither a mapping nor a constant, so no mapping is
                    // saved and the combo box is left unchanged.
                    MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG035"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }	
    }
}

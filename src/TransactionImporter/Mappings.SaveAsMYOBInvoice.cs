/*
 * Saves the invoice field mapping shown in the grid as a new named mapping, after asking for the
 * name in a MessageMapping dialog. The method first checks that a mapping is chosen and that every
 * source column named in the grid exists in the test sheet, then copies the selected mapping as a
 * base. Each grid row is then normalised by its field name in cell 0: placeholder columns are
 * cleared, some constants are checked for length or date form with a Cancel/Ignore prompt, and
 * ItemNumber gets a required-field prompt. The cleaned values go into the new mapping's column,
 * constant and function collections. It is saved only if at least one row is mapped and the name
 * is not already taken. Cells are edited in the grid itself, so these edits stay visible even when
 * the method returns early without saving.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Forms;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// Runs on the UI thread and shows modal message boxes, so each early return leaves the
        /// form as the user sees it with no mapping saved. Besides the grid, it reads and writes
        /// the form fields m_CustomerNameIndex and flag, and reads the combo box, the name text box
        /// and MappingsList.
        /// </summary>
        protected void SaveAsMYOBInvoice()
        {
            // Gets one character per grid row: "1" for a row with a column or constant and "0" for
            // a row with neither. At the end, only whether it contains a "1" is tested.
            string ignoreCol = string.Empty;

            // Index 0 of the names combo box, with the name text box hidden, is treated as no
            // mapping chosen. The error is shown and nothing else runs.
            if (this.comboBoxMappingNames.SelectedIndex == 0 && !this.textBoxMappingName.Visible)
            {
                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The new name is asked for before any checks on the grid.
            MessageMapping messageMappingForm = new MessageMapping();
            DialogResult dlgResult = messageMappingForm.ShowDialog();

            // Closing the name dialog with anything but OK ends the method with nothing changed.
            if (dlgResult == DialogResult.OK)
            {
                // Kept for the case-insensitive duplicate-name check against MappingsList near the
                // end.
                string newname = messageMappingForm.mapName;
                // The mapping selected in the shared CommonUtilities instance is the base whose
                // column mappings and mapping type are copied into the new mapping.
                BriveVel.UserMappings mapping = BriveVel.CommonUtilities.GetInstance().SelectedMapping;

                // Starts empty apart from what its constructor sets; it is filled only after the
                // column check passes.
                BriveVel.UserMappings newMapping = new BriveVel.UserMappings();
                GetInstance();
                // Column headers of the sheet named by TestSheetName. They are used to check that
                // each source column picked in the grid is really in the sheet.
                Collection<string> columnNames = BriveVel.ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                // If either the sheet's column names or the selected mapping is null, the
                // column-existence check is skipped entirely. A null mapping is not copied below.
                if (columnNames != null && mapping != null)
                {
                    // isValid is reassigned on every pass, so after the loop it reflects only the
                    // entry that stopped it, or the last entry. With zero grid rows it stays false,
                    // and the warning below is shown.
                    bool isValid = false;
                    // Rows are walked in grid order and the loop stops at the first row naming a
                    // missing column. Example: sheet columns "Name" and "Qty"; rows naming "Name",
                    // "" and "Price" give true, true, false, so the loop breaks on the third row
                    // and the warning follows.
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        // GridColumn(i) is the source column chosen for row i. A row with no
                        // column chosen passes, since it may use a constant or nothing at all.
                        if (GridColumn(i) != string.Empty)
                            isValid = columnNames.Contains(GridColumn(i));
                        else
                            isValid = true;

                        // Stopping here keeps isValid false, so the check after the loop sees the
                        // failure.
                        if (!isValid)
                            break;
                    }
                    if (!isValid)
                    {
                        // Returns before newMapping is filled, so nothing is saved when any chosen
                        // column is absent from the sheet.
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                // The name comes from the dialog, not from the name text box.
                newMapping.Name = messageMappingForm.mapName;
                if (mapping != null)
                {
                    // The NameValueCollection copy constructor copies the base's entries into a
                    // separate collection, so the Set calls below change the new mapping and not
                    // the selected one. Fields that are not in the grid keep the base's column
                    // values.
                    newMapping.Mappings = new System.Collections.Specialized.NameValueCollection(mapping.Mappings);
                    newMapping.MappingType = mapping.MappingType;
                }

                // Only an out target for DateTime.TryParse in the three date cases; its parsed
                // value is never read.
                DateTime duedate;

                // Each row holds a field name in cell 0, the chosen source column in cell 1, a
                // constant in cell 2 and a function in cell 3. Cancel on any prompt returns at
                // once, leaving later rows untouched and earlier rows already normalised in the
                // grid.
                foreach (DataGridViewRow dr in this.dataGridViewMapping.Rows)
                {
                    // Field names not listed here fall to the default case and are changed only by
                    // the constant-over-column rule after the switch.
                    switch (dr.Cells[0].Value.ToString())
                    {
                        // The pattern most cases use: a column cell of "<None>" or the empty
                        // string is set to null, so it is stored as an empty mapping and counts as
                        // unmapped in ignoreCol. A null cell is left alone.
                        case "CoLastName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                // Setting the cell to null also changes what the grid shows for
                                // this row.
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "FirstName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "AddressLine1":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "AddressLine2":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "AddressLine3":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "AddressLine4":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        // The phone fields also cap a constant at 21 characters: 21 passes and 22
                        // prompts. The column placeholder is normalised first, as for the other
                        // fields.
                        case "Phone1":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }

                            // Only the constant's string form is measured; the column in cell 1 is
                            // not length-checked.
                            if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty && dr.Cells[2].Value.ToString().Length > 21)
                            {
                                // The constant itself is shown in the prompt so the user can see
                                // which value is too long.
                                string strmsgresultvalue = "This Phone1 constant value (" + dr.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                DialogResult msgresult = BriveVel.CommonUtilities.ShowMappingMessage(strmsgresultvalue, MessageBoxIcon.Warning);
                                // The DialogResult is compared through its enum name, so "Cancel"
                                // and "Ignore" match DialogResult.Cancel and DialogResult.Ignore.
                                // Any other result leaves both cells as they are and goes on.
                                if (Convert.ToString(msgresult) == "Cancel")
                                {
                                    dr.Cells[1].Value = null;
                                    dr.Cells[2].Value = null;
                                    // Both cells are cleared in the grid, and the method returns
                                    // before anything is saved.
                                    return;
                                }
                                else if (Convert.ToString(msgresult) == "Ignore")
                                {
                                    // Only the column is cleared, so the over-long constant is
                                    // still stored in ConstantMappings.
                                    dr.Cells[1].Value = null;
                                    break;
                                }
                            }
                            // Reached when the constant is within the limit, or when the prompt
                            // returned something other than Cancel or Ignore.
                            break;

                        // Same 21-character constant check and Cancel/Ignore handling as Phone1.
                        case "Phone2":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }

                            if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty && dr.Cells[2].Value.ToString().Length > 21)
                            {
                                string strmsgresultvalue = "This Phone2 constant value (" + dr.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                DialogResult msgresult = BriveVel.CommonUtilities.ShowMappingMessage(strmsgresultvalue, MessageBoxIcon.Warning);
                                if (Convert.ToString(msgresult) == "Cancel")
                                {
                                    dr.Cells[1].Value = null;
                                    dr.Cells[2].Value = null;
                                    return;
                                }
                                else if (Convert.ToString(msgresult) == "Ignore")
                                {
                                    dr.Cells[1].Value = null;
                                    break;
                                }
                            }
                            break;

                        // Same 21-character constant check and Cancel/Ignore handling as Phone1.
                        case "Phone3":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }

                            if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty && dr.Cells[2].Value.ToString().Length > 21)
                            {
                                string strmsgresultvalue = "This Phone3 constant value (" + dr.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                DialogResult msgresult = BriveVel.CommonUtilities.ShowMappingMessage(strmsgresultvalue, MessageBoxIcon.Warning);
                                if (Convert.ToString(msgresult) == "Cancel")
                                {
                                    dr.Cells[1].Value = null;
                                    dr.Cells[2].Value = null;
                                    return;
                                }
                                else if (Convert.ToString(msgresult) == "Ignore")
                                {
                                    dr.Cells[1].Value = null;
                                    break;
                                }
                            }
                            break;

                        // Fax uses the same 21-character limit and prompt handling as the phone
                        // fields.
                        case "Fax":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }

                            if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty && dr.Cells[2].Value.ToString().Length > 21)
                            {
                                string strmsgresultvalue = "This Fax constant value (" + dr.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                DialogResult msgresult = BriveVel.CommonUtilities.ShowMappingMessage(strmsgresultvalue, MessageBoxIcon.Warning);
                                if (Convert.ToString(msgresult) == "Cancel")
                                {
                                    dr.Cells[1].Value = null;
                                    dr.Cells[2].Value = null;
                                    return;
                                }
                                else if (Convert.ToString(msgresult) == "Ignore")
                                {
                                    dr.Cells[1].Value = null;
                                    break;
                                }
                            }
                            break;

                        // Email allows a longer constant: 255 characters passes and 256 prompts,
                        // with the same Cancel and Ignore handling as the phone fields.
                        case "Email":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }

                            if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty && dr.Cells[2].Value.ToString().Length > 255)
                            {
                                string strmsgresultvalue = "This Email constant value (" + dr.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                DialogResult msgresult = BriveVel.CommonUtilities.ShowMappingMessage(strmsgresultvalue, MessageBoxIcon.Warning);
                                if (Convert.ToString(msgresult) == "Cancel")
                                {
                                    dr.Cells[1].Value = null;
                                    dr.Cells[2].Value = null;
                                    return;
                                }
                                else if (Convert.ToString(msgresult) == "Ignore")
                                {
                                    dr.Cells[1].Value = null;
                                    break;
                                }
                            }
                            break;

                        case "Inclusive":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "InvoiceNumber":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        // Date fields check a constant in two steps: DateTime.TryParse under the
                        // current culture, then an exact day/month/year pattern under the
                        // invariant culture. A constant is rejected only when both fail, so a
                        // day-first value with a day above 12 still passes under a culture that
                        // reads the month first.
                        case "SaleDate":
                            #region Validation of SaleDate
                            // With neither a column nor a constant there is nothing to check, and
                            // the row adds "0" to ignoreCol.
                            if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                            {
                                break;
                            }
                            // With only a column, the column is normalised like the other fields
                            // and the date check is skipped.
                            if (dr.Cells[2].Value == null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;
                            }

                            // An empty-string constant skips the check. It is not null, so it
                            // still marks the row as mapped in ignoreCol.
                            if (dr.Cells[2].Value.ToString() != string.Empty && (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out duedate)))
                            {
                                var isValidFormat = false;
                                // ParseExact throws FormatException on a mismatch, and the catch
                                // turns that into isValidFormat = false. The parsed value itself
                                // is discarded.
                                try
                                {
#pragma warning disable 168
                                    var temp = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
#pragma warning restore 168
                                    isValidFormat = true;
                                }
                                catch
                                {
                                    isValidFormat = false;
                                }

                                if (!isValidFormat)
                                {
                                    // Same prompt text pattern as the length checks, naming the
                                    // field and showing the rejected constant.
                                    string strmsgresultvalue = "This SaleDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult msgresult = BriveVel.CommonUtilities.ShowMappingMessage(strmsgresultvalue, MessageBoxIcon.Warning);
                                    if (Convert.ToString(msgresult) == "Cancel")
                                    {
                                        dr.Cells[1].Value = null;
                                        dr.Cells[2].Value = null;
                                        // Cancel clears both cells and returns without saving.
                                        return;
                                    }
                                    else if (Convert.ToString(msgresult) == "Ignore")
                                    {
                                        dr.Cells[1].Value = null;
                                        // Ignore keeps the unparsed constant in the mapping and
                                        // clears only the column.
                                        break;
                                    }
                                }
                            }
                            #endregion
                            break;

                        case "CustomersNumber":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "ShipVia":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        // m_CustomerNameIndex acts as a flag here: 0 means the required-field
                        // warning is shown, and Ignore sets it to 1. While it stays 1, an unmapped
                        // ItemNumber is stored as empty without a prompt. Cancel resets it to 0
                        // and returns without saving.
                        case "ItemNumber":
                            // We need this to be mapped.
                            if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                            {
                                // With the flag already 1, the prompt is skipped and the row falls
                                // to the clear and break below.
                                if (m_CustomerNameIndex == 0)
                                {
                                    string strmsgIgnorevalue = "This ItemNumber mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult msgresult = BriveVel.CommonUtilities.ShowMappingMessage(strmsgIgnorevalue, MessageBoxIcon.Warning);
                                    if (Convert.ToString(msgresult) == "Cancel")
                                    {
                                        // Leaves the flag at 0 so the warning appears again on the
                                        // next save attempt.
                                        m_CustomerNameIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(msgresult) == "Ignore")
                                    {
                                        // Remembers the choice on the form, so later passes
                                        // through either ItemNumber branch skip this prompt.
                                        m_CustomerNameIndex = 1;
                                        dr.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                // Reached when the flag is 1 or the dialog returned something
                                // other than Cancel or Ignore. The row is stored as unmapped.
                                dr.Cells[1].Value = null;
                                break;
                            }

                            // Constant value only.
                            if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty)
                            {
                                // A non-empty constant satisfies the requirement, so any column
                                // choice is dropped in favour of it.
                                dr.Cells[1].Value = null;
                                break;
                            }

                            // Column with <None> / <Empty>
                            if (dr.Cells[2].Value == null)
                            {
                                // The column cell is not null here, since the both-null case
                                // returned or broke out above.
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    // Same prompt as in the unmapped case above.
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string strmsgIgnorevalue = "This ItemNumber mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult msgresult = BriveVel.CommonUtilities.ShowMappingMessage(strmsgIgnorevalue, MessageBoxIcon.Warning);
                                        if (Convert.ToString(msgresult) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dr.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(msgresult) == "Ignore")
                                        {
                                            // This branch has no break, so it falls through to the
                                            // clear and break below, with the same effect as
                                            // Ignore above.
                                            m_CustomerNameIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    dr.Cells[1].Value = null;
                                    break;
                                }
                            }
                            break;

                        // Back to the plain placeholder normalisation used by most fields.
                        case "DeliveryStatus":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "Quantity":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "Description":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "ExTaxPrice":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "IncTaxPrice":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "Discount":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "ExTaxTotal":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "IncTaxTotal":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "Comment":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "Memo":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "SalespersonLastName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "SalespersonFirstName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        // Same two-step date check and prompt handling as SaleDate, applied to the
                        // ShippingDate constant.
                        case "ShippingDate":

                            #region Validation of ShippingDate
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
                                break;
                            }

                            // The current-culture parse runs first; the exact day/month/year
                            // pattern is tried only when it fails.
                            if (dr.Cells[2].Value.ToString() != string.Empty && (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out duedate)))
                            {
                                var isValidFormat = false;
                                try
                                {
#pragma warning disable 168
                                    var temp = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
#pragma warning restore 168
                                    isValidFormat = true;
                                }
                                catch
                                {
                                    isValidFormat = false;
                                }

                                if (!isValidFormat)
                                {
                                    // Cancel clears both cells and returns; Ignore keeps the
                                    // constant and clears the column.
                                    string strmsgresultvalue = "This ShippingDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult msgresult = BriveVel.CommonUtilities.ShowMappingMessage(strmsgresultvalue, MessageBoxIcon.Warning);
                                    if (Convert.ToString(msgresult) == "Cancel")
                                    {
                                        dr.Cells[1].Value = null;
                                        dr.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(msgresult) == "Ignore")
                                    {
                                        dr.Cells[1].Value = null;
                                        break;
                                    }
                                }
                            }
                            #endregion
                            break;

                        // The tax and freight fields below use only the placeholder normalisation;
                        // their constants are not range- or format-checked here.
                        case "TaxCode":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "NonGSTLCTAmount":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "GSTAmount":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "LCTAmount":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "FreightExTaxAmount":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "FreightIncTaxAmount":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "FreightTaxCode":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "FreightNonGSTLCTAmount":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "FreightGSTAmount":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "FreightLCTAmount":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        // The payment-term fields take the plain placeholder normalisation;
                        // numeric constants are not parsed here.
                        case "PaymentIsDue":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "DiscountDays":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "BalanceDueDays":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "PercentDiscount":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "PercentMonthlyCharge":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "AmountPaid":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "PaymentMethod":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "PaymentNotes":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "CardNumber":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        // Same two-step date check and prompt handling as SaleDate, applied to the
                        // ExpiryDate constant.
                        case "ExpiryDate":
                            #region Validation of ExpiryDate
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
                                break;
                            }

                            if (dr.Cells[2].Value.ToString() != string.Empty && (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out duedate)))
                            {
                                var isValidFormat = false;
                                try
                                {
#pragma warning disable 168
                                    var temp = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
#pragma warning restore 168
                                    isValidFormat = true;
                                }
                                catch
                                {
                                    isValidFormat = false;
                                }

                                if (!isValidFormat)
                                {
                                    string strmsgresultvalue = "This ExpiryDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult msgresult = BriveVel.CommonUtilities.ShowMappingMessage(strmsgresultvalue, MessageBoxIcon.Warning);
                                    if (Convert.ToString(msgresult) == "Cancel")
                                    {
                                        dr.Cells[1].Value = null;
                                        dr.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(msgresult) == "Ignore")
                                    {
                                        dr.Cells[1].Value = null;
                                        break;
                                    }
                                }
                            }
                            #endregion
                            break;

                        // The remaining payment and card fields take only the plain placeholder
                        // normalisation.
                        case "AuthorisationCode":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "DrawerBSB":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "DrawerAccountNumber":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "DrawerAccountName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "DrawerChequeNumber":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "Category":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "CardID":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        case "RecordID":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;

                        // Unknown field names are kept and written out with whatever the row
                        // holds.
                        default:
                            break;
                    }

                    // A non-empty constant wins over a column: the column is cleared, so the row
                    // stores only the constant. Example: column "Qty" with constant "1" stores an
                    // empty column mapping and the constant "1".
                    if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty)
                    {
                        dr.Cells[1].Value = null;
                    }
                    // NameValueCollection.Set replaces any existing value for the key, so a field
                    // copied from the base mapping is overwritten by this row. A null column is
                    // stored as the empty string.
                    newMapping.Mappings.Set(dr.Cells[0].Value.ToString(),
                                                                dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                    // A constant is written for every row, with the empty string when the cell is
                    // null.
                    newMapping.ConstantMappings.Set(dr.Cells[0].Value.ToString(),
                                                                dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                    // Cell 3 holds the function choice; null and "<None>" are both stored as the
                    // empty string.
                    newMapping.FunctionMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dr.Cells[3].Value.ToString());

                    // The function cell does not count here, so a row with only a function still
                    // adds "0". Example: three rows where only the second has a column give "010",
                    // which passes the check below.
                    if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                        ignoreCol += "0";
                    else
                        ignoreCol += "1";
                }
                // The mapping is saved only if at least one row had a column or constant. An
                // all-"0" string, or an empty string from an empty grid, shows MSG035 instead.
                if (ignoreCol.Contains("1"))
                {
                    // In New mode a blank name text box blocks the save with MSG017, even though
                    // the name came from the dialog.
                    if (m_Mode == BriveVel.MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        // Names are compared trimmed and lower-cased, so " Sales " matches
                        // "sales". The scan stops at the first null slot, so entries after a null
                        // are not compared.
                        if (MappingsList != null)
                        {
                            for (int i = 0; i < MappingsList.Length; i++)
                            {
                                if (MappingsList[i] == null)
                                    break;
                                if (MappingsList[i].ToString().ToLower().Trim() == newname.ToLower().Trim())
                                {
                                    // A name clash returns without saving; the grid keeps the
                                    // normalised cells.
                                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }
                        // Appending "" turns the selected import type into its string form for
                        // ImType.
                        newMapping.ImType = BriveVel.CommonUtilities.GetInstance().SelectedMYOBImportType + "";
                        // Saving happens only after every check has passed; flag is set to true
                        // after the save.
                        newMapping.Save();
                        flag = true;
                        // Adds the new name to the combo box so it can be picked without reloading
                        // the list.
                        comboBoxMappingNames.Items.Add(newMapping.Name);

                        // MSG007 is used as a format string, with the new mapping's name as its
                        // argument.
                        MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), newMapping.Name), "Zed Axis",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    // Shown when no row has a column or constant, so there is nothing worth
                    // saving.
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
    }
}

/*
 * Saves the current column-mapping grid as a new named mapping through two parallel methods, one
 * for vendor credits and one for time tracking, which differ only in the field names they
 * normalize. Each method refuses to run when the first combo entry is selected with the name box
 * hidden. It then asks for a name through a MessageMapping dialog and, when a mapping is selected
 * and the test sheet yields headers, checks that every grid column still exists in that sheet. It
 * walks every grid row, clearing "<None>" or empty column picks, letting a constant override a
 * column, and writing column, constant and function values into the new mapping. A mapping with at
 * least one mapped row and a name not already in MappingsList is saved, added to the combo box,
 * and recorded through flag; the grid cells are edited in place, so cleared values stay in the
 * grid even when a later check stops the save.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;

namespace TransactionImporter
{
    public partial class Mappings : System.Windows.Forms.Form
    {
        /// <summary>
        /// Saves the grid as a new vendor credit mapping. The steps run in a fixed order: name
        /// dialog, sheet-header check, row normalization, then the non-empty, name and duplicate
        /// checks, and only then Save. Any earlier return leaves the stored mappings untouched, but
        /// rows already normalized stay changed in the grid.
        /// </summary>
        protected void SaveAsVendorCredit()
        {
            // Gets one character per grid row: "0" when the row has neither a column nor a
            // constant, "1" otherwise. Only the presence of a "1" is used later. Example: rows
            // mapped, unmapped, mapped give "101", which allows the save.
            string strRow = string.Empty;
            // Selecting index 0 with the name box hidden blocks Save As before any dialog opens.
            if (this.comboBoxMappingNames.SelectedIndex == 0 && !this.textBoxMappingName.Visible)
            {
                MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex TIMSG006"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // The new name comes from this modal dialog; any result other than OK ends the method
            // with nothing saved and no message.
            MessageMapping objMessageMapping = new MessageMapping();
            DialogResult result = objMessageMapping.ShowDialog();
            if (result == DialogResult.OK)
            {
                string mapName = objMessageMapping.mapName;
                // The selected mapping is read from the shared CommonUtilities instance rather
                // than from the combo box, and it supplies the base Mappings and MappingType for
                // the copy.
                BriveVel.UserMappings selectedMapping = BriveVel.CommonUtilities.GetInstance().SelectedMapping;

                BriveVel.UserMappings newMapping = new BriveVel.UserMappings();
                GetInstance();
                //columns Header exists in testdata sheet then we will proceed
                System.Collections.ObjectModel.Collection<string> headerRow = BriveVel.ExcellUtility.GetInstance().GetColumnNames(this.TestSheetName);
                // Both values must be non-null for the column check; with no sheet headers or no
                // selected mapping, the grid columns are not compared with the sheet at all.
                if (headerRow != null && selectedMapping != null)
                {
                    // If the grid has no rows, the loop never runs, blnFound stays false,
                    // and the save is refused with the missing-column warning.
                    bool blnFound = false;
                    // Each row's column name from GridColumn must appear among the sheet headers,
                    // and a row with no column counts as found. The first missing name stops the
                    // loop with blnFound false. Example: headers {Date, Vendor} and grid columns
                    // Date, "", Amount give true, true, false, so the save stops at the third row.
                    for (int colCnt = 0; colCnt < dataGridViewMapping.Rows.Count; colCnt++)
                    {
                        if (GridColumn(colCnt) != string.Empty)
                        {
                            blnFound = headerRow.Contains(GridColumn(colCnt));
                        }
                        else
                        {
                            blnFound = true;
                        }
                        if (!blnFound)
                            break;
                    }
                    if (!blnFound)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex MSG028"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                newMapping.Name = objMessageMapping.mapName;
                if (selectedMapping != null)
                {
                    // Copies the selected mapping's pairs into a fresh NameValueCollection, so the
                    // Set calls below change the new mapping without touching the selected one.
                    // Keys that no grid row names keep the selected mapping's values.
                    newMapping.Mappings = new System.Collections.Specialized.NameValueCollection(selectedMapping.Mappings);
                    newMapping.MappingType = selectedMapping.MappingType;
                }
               
                // Cell 0 holds the field name, cell 1 the chosen sheet column, cell 2 a constant
                // and cell 3 a function. Every row needs a non-null field name, because ToString
                // is called on it without a check here and in the Set calls.
                foreach (DataGridViewRow dr in this.dataGridViewMapping.Rows)
                {
                    // For each listed field, a column of "<None>" or an empty string becomes null,
                    // so it is stored as empty and, with no constant, the row counts as unmapped.
                    // Field names not listed fall to default and keep whatever cell 1 holds.
                    switch (dr.Cells[0].Value.ToString())
                    {
                        case "VendorFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;
                        case "APAccountFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;
                        // TxnDate also validates a constant date. When both cells are null there
                        // is nothing to do, and when there is no constant only the column is
                        // normalized. An empty-string constant matches none of the branches, so
                        // cell 1 is left as it is.
                        case "TxnDate":
                            if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                break;
                            else if (dr.Cells[2].Value == null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == "")
                                    dr.Cells[1].Value = null;
                            }
                            else if (dr.Cells[2].Value.ToString() != string.Empty)
                            {
                                //Added chk in bug no:2 on 18-1-10 Date Format checking
                                DateTime dtTimeValue = System.DateTime.Now;
                                // TryParse uses the current culture, so whether a constant passes
                                // here depends on the machine's regional settings; a constant that
                                // passes is kept unchanged.
                                if (System.DateTime.TryParse(dr.Cells[2].Value.ToString(), out dtTimeValue))
                                    break;
                                else
                                {
                                    bool IsCurrentCulture = false;
                                    try
                                    {
                                        // Second try: a strict day/month/year pattern under the
                                        // invariant culture. Example: "25/12/2020" fails TryParse
                                        // under a month-first culture but parses here, so it is
                                        // kept; "2020-13-45" fails both and reaches the prompt.
                                        System.DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                    System.Globalization.CultureInfo.InvariantCulture);
                                        IsCurrentCulture = true;
                                    }
                                    catch
                                    {
                                        IsCurrentCulture = false;
                                    }

                                    if (IsCurrentCulture)
                                        break;
                                    string issueMessage = "This TxnDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping." +
                                        "If you press cancel this record will not be added to QuickBooks." +
                                        "If Ignore it will proceed.";

                                    // The user's choice is compared by its enum name as a string.
                                    // Cancel clears both cells and leaves the whole method, so
                                    // nothing is saved. Ignore, and any other result, continue; in
                                    // either case the non-empty constant then clears the column
                                    // below, so the invalid constant is what gets stored.
                                    DialogResult outmsg = BriveVel.CommonUtilities.ShowMappingMessage(issueMessage, MessageBoxIcon.Warning);
                                    if (Convert.ToString(outmsg) == "Cancel")
                                    {
                                        // Rows before this one have already been normalized in the
                                        // grid and stay that way; the new mapping object is simply
                                        // dropped.
                                        dr.Cells[1].Value = null;
                                        dr.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(outmsg) == "Ignore")
                                    {
                                        dr.Cells[1].Value = null;
                                        break;
                                    }
                                    else
                                        break;
                                }
                            }


                            break;
                        case "RefNumber":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "Memo":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "IsTaxIncluded":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "VendorCreditSalesTaxCodeName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "ExchangeRate":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "AccountFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "ExpenseAmount":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "ExpenseMemo":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "CustomerFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "ClassFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "SalesTaxCodeFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;
                        case "BillableStatus":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "ItemRefFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "Description":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "Quantity":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "UnitOfMeasure":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "Cost":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "ItemAmount":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "ItemCustomerFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "ItemClassFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "ItemSalesTaxCodeFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "ItemBillableStatus":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        // Same normalization as the other fields, written as a nested null check.
                        case "OverrideItemAccountFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == "")
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        default:
                            break;
                    }

                    // A non-empty constant wins over a column: the column is cleared, so only the
                    // constant is stored. Example: a Memo row with column "Notes" and constant
                    // "Refund" stores "" in Mappings and "Refund" in ConstantMappings.
                    if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty)
                        dr.Cells[1].Value = null;

                    // Set replaces any value already under the key, including one copied from the
                    // selected mapping. Null cells are stored as empty strings, and the function
                    // cell also turns "<None>" into an empty string.
                    newMapping.Mappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                    newMapping.ConstantMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                    newMapping.FunctionMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>") ? "" : dr.Cells[3].Value.ToString());
                    // Only null counts as unmapped here, so a constant cell that holds an empty
                    // string still marks the row "1".
                    if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                        strRow += "0";
                    else
                        strRow += "1";
                }
                // When no row is marked "1", nothing is saved and only the MSG035 information
                // message is shown.
                if (strRow.Contains("1"))
                {
                    // In New mode the form's own name box must be filled too, even though the
                    // saved name comes from the dialog.
                    if (this.m_Mode == BriveVel.MappingMode.New && this.textBoxMappingName.Text.Trim() == string.Empty)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex MSG017"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    if (this.MappingsList != null)
                    {
                        // Reads the list only up to its first null entry. Names are compared after
                        // trimming and lowercasing, so " Credits " matches "credits" and blocks
                        // the save.
                        for (int i = 0; i < this.MappingsList.Length; i++)
                        {
                            if (this.MappingsList[i] == null)
                                break;
                            if (this.MappingsList[i].ToString().ToLower().Trim() == mapName.ToLower().Trim())
                            {
                                MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex MSG026"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }
                    // The import type is set at save time from the shared instance, not copied
                    // from the selected mapping.
                    newMapping.ImType = BriveVel.CommonUtilities.GetInstance().SelectedImportType.ToString();
                    // Save runs only after every check passes. Setting flag and adding the name to
                    // the combo come after it, so if Save throws, neither happens.
                    newMapping.Save();
                    this.flag = true;
                    this.comboBoxMappingNames.Items.Add(newMapping.Name);
                    // The MSG007 text is a format string that receives the new mapping's name.
                    MessageBox.Show(String.Format(BriveVel.MessageCodes.GetValue("ZaldaBex MSG007"), newMapping.Name), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex MSG035"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }        

        /// <summary>
        /// Saves the grid as a new time tracking mapping with the same checks and the same order as
        /// SaveAsVendorCredit. Only the set of field names normalized in the switch differs, and
        /// TxnDate is again the only field whose constant is validated.
        /// </summary>
        protected void SaveAsTimeTracking()
        {
            // Gets one character per row, "0" for a row with neither a column nor a constant and
            // "1" otherwise; the save needs at least one "1".
            string strRow = string.Empty;
            if (this.comboBoxMappingNames.SelectedIndex == 0 && !this.textBoxMappingName.Visible)
            {
                MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex TIMSG006"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            MessageMapping objMessageMapping = new MessageMapping();
            // Cancelling the name dialog ends the method silently.
            DialogResult result = objMessageMapping.ShowDialog();
            if (result == DialogResult.OK)
            {
                string mapName = objMessageMapping.mapName;
                BriveVel.UserMappings selectedMapping = BriveVel.CommonUtilities.GetInstance().SelectedMapping;

                BriveVel.UserMappings newMapping = new BriveVel.UserMappings();
                GetInstance();

                //columns Header exists in testdata sheet then we will proceed
                System.Collections.ObjectModel.Collection<string> headerRow = BriveVel.ExcellUtility.GetInstance().GetColumnNames(this.TestSheetName);
                // The column check is skipped entirely unless both the sheet headers and a
                // selected mapping are available.
                if (headerRow != null && selectedMapping != null)
                {
                    // If the grid has no rows, the loop never runs, blnFound stays false,
                    // and the save is refused with the missing-column warning.
                    bool blnFound = false;
                    // Stops at the first grid column missing from the sheet headers; rows without
                    // a column pass.
                    for (int colCnt = 0; colCnt < dataGridViewMapping.Rows.Count; colCnt++)
                    {
                        if (GridColumn(colCnt) != string.Empty)
                        {
                            blnFound = headerRow.Contains(GridColumn(colCnt));
                        }
                        else
                        {
                            blnFound = true;
                        }
                        if (!blnFound)
                            break;
                    }
                    if (!blnFound)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex MSG028"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                newMapping.Name = objMessageMapping.mapName;
                if (selectedMapping != null)
                {
                    // Builds a separate copy so that editing the new mapping leaves the selected
                    // one unchanged; keys absent from the grid keep their copied values.
                    newMapping.Mappings = new System.Collections.Specialized.NameValueCollection(selectedMapping.Mappings);
                    newMapping.MappingType = selectedMapping.MappingType;
                }
                foreach (DataGridViewRow dr in this.dataGridViewMapping.Rows)
                {
                    // The field name in cell 0 must be non-null, because it is converted to a
                    // string here and again for each Set call.
                    switch (dr.Cells[0].Value.ToString())
                    {
                        case "TxnDate":                           
                            if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                break;
                            else if (dr.Cells[2].Value == null)
                            {
                                // With no constant, only "<None>" or an empty column is cleared.
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == "")
                                    dr.Cells[1].Value = null;
                            }
                            else if (dr.Cells[2].Value.ToString() != string.Empty)
                            {
                                //Added chk in bug no:2 on 18-1-10 Date Format checking
                                DateTime dtTimeValue = System.DateTime.Now;
                                // A constant accepted under the current culture is kept as typed.
                                if (System.DateTime.TryParse(dr.Cells[2].Value.ToString(), out dtTimeValue))
                                    break;
                                else
                                {
                                    bool IsCurrentCulture = false;
                                    try
                                    {
                                        // Falls back to a fixed day/month/year format; a match
                                        // keeps the constant, and a failure leads to the warning
                                        // prompt.
                                        System.DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                    System.Globalization.CultureInfo.InvariantCulture);
                                        IsCurrentCulture = true;
                                    }
                                    catch
                                    {
                                        IsCurrentCulture = false;
                                    }

                                    if (IsCurrentCulture)
                                        break;
                                    string issueMessage = "This TxnDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping." +
                                        "If you press cancel this record will not be added to QuickBooks." +
                                        "If Ignore it will proceed.";

                                    // Cancel clears the row and abandons the save; Ignore and any
                                    // other choice keep the constant, which then overrides the
                                    // column below.
                                    DialogResult outmsg = BriveVel.CommonUtilities.ShowMappingMessage(issueMessage, MessageBoxIcon.Warning);
                                    if (Convert.ToString(outmsg) == "Cancel")
                                    {
                                        dr.Cells[1].Value = null;
                                        dr.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(outmsg) == "Ignore")
                                    {
                                        dr.Cells[1].Value = null;
                                        break;
                                    }
                                    else
                                        break;
                                }
                            }

                            break;
                        // Each of these fields treats "<None>" or an empty column as no column at
                        // all.
                        case "EntityFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "CustomerFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "ItemServiceFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "Duration":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "ClassFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "PayrollItemWageFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "Notes":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        case "BillableStatus":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == ""))
                                dr.Cells[1].Value = null;
                            break;
                        // Same rule as the other fields, written with the null check on its own
                        // level.
                        case "IsBillable":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == "")
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        default:
                            break;
                    }
                    // A non-empty constant clears the column, so the stored mapping never holds
                    // both for one field.
                    if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty)
                        dr.Cells[1].Value = null;

                    // Null cells are stored as empty strings, and a "<None>" function is stored as
                    // an empty string too; Set overwrites any copied value for the same key.
                    newMapping.Mappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                    newMapping.ConstantMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                    newMapping.FunctionMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>") ? "" : dr.Cells[3].Value.ToString());
                    // A row counts as unmapped only when both cells are null; an empty-string
                    // constant still counts as mapped.
                    if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                        strRow += "0";
                    else
                        strRow += "1";
                }
                if (strRow.Contains("1"))
                {
                    // In New mode the save also requires text in the form's name box.
                    if (this.m_Mode == BriveVel.MappingMode.New && this.textBoxMappingName.Text.Trim() == string.Empty)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex MSG017"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    if (this.MappingsList != null)
                    {
                        // Scans MappingsList up to its first null entry, comparing trimmed,
                        // lowercased names, and stops the save on a match.
                        for (int i = 0; i < this.MappingsList.Length; i++)
                        {
                            if (this.MappingsList[i] == null)
                                break;
                            if (this.MappingsList[i].ToString().ToLower().Trim() == mapName.ToLower().Trim())
                            {
                                MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex MSG026"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }
                    newMapping.ImType = BriveVel.CommonUtilities.GetInstance().SelectedImportType.ToString();
                    // Reached only after every check passes; the combo box and flag are updated
                    // after a successful Save.
                    newMapping.Save();
                    this.flag = true;
                    this.comboBoxMappingNames.Items.Add(newMapping.Name);
                    MessageBox.Show(String.Format(BriveVel.MessageCodes.GetValue("ZaldaBex MSG007"), newMapping.Name), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex MSG035"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}

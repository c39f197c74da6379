/*
 * Saves the item-inventory field mapping held in the dialog's grid. In edit mode it saves into the
 * mapping already selected in CommonUtilities; when m_Mode is New it saves into a new UserMappings
 * object. Both paths walk every grid row the same way. Cell 0 names the field, cell 1 goes to
 * Mappings, cell 2 to ConstantMappings and cell 3 to FunctionMappings, after "<None>" and empty
 * entries become null and a non-empty constant clears cell 1. A string of one "0" or "1" per row
 * records whether anything was mapped, and nothing is saved unless at least one row scored 1. The
 * Name row and an unparseable InventoryDate constant can raise a Cancel/Ignore prompt, and
 * m_CustomerNameIndex remembers an Ignore on the Name prompt between calls.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections.ObjectModel;
using System.Globalization;
using BriveVel;
namespace TransactionImporter
{
public partial class Mappings : System.Windows.Forms.Form
{
/// <summary>
/// Any failed check or Cancel answer returns early and leaves the form open. Rows are normalized in
/// place before the save decision, so rows already processed keep the nulls written into their
/// cells even when nothing is saved.
/// </summary>
protected void SaveItemInventoryMapping()
{ 
    // Gets one character per processed row: "1" when cell 1 or cell 2 is non-null after
    // normalization, otherwise "0". For example, rows Name, IsActive and SalesPrice with only Name
    // mapped give "100", which still saves because it contains a 1.
    string value = string.Empty;
            // In edit mode, index 0 of comboBoxMappingNames is rejected before any row is read, so
            // the grid and the stored mapping stay untouched.
            if (m_Mode != MappingMode.New && comboBoxMappingNames.SelectedIndex == 0)
            {
                // Uses a fixed caption and an error icon, unlike the success message further down,
                // which takes its caption from MessageCodes.
                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
             // Edit path: writes into the selected mapping and ends by closing the form with
             // DialogResult.OK, unless a check or a prompt returns first.
             if (m_Mode != MappingMode.New)
            {
                UserMappings selectedMapping = CommonUtilities.GetInstance().SelectedMapping;
                // If no mapping is selected, this whole block is skipped and the form still closes
                // with DialogResult.OK without saving anything.
                if (selectedMapping != null)
                {
                    ExcellUtility ex = ExcellUtility.GetInstance();
                    // Column names come from the sheet named by TestSheetName. When the call gives
                    // null, the presence check below is skipped and the save goes ahead.
                    Collection<string> columnNames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                    if ((columnNames != null) && (selectedMapping != null))
                    {
                        // isTrue ends false only when a non-empty grid column name is missing
                        // from the sheet. Empty entries count as present, because an unmapped
                        // field needs no column.
                        bool isTrue = false;
                        // Checks the value GridColumn returns for each row index against the
                        // sheet's names. With zero rows the loop never runs, isTrue stays false
                        // and the warning below fires.
                        for (int iColumn = 0; iColumn < dataGridViewMapping.Rows.Count; iColumn++)
                        {
                            if (GridColumn(iColumn) != string.Empty)
                                isTrue = columnNames.Contains(GridColumn(iColumn));
                            else
                                isTrue = true;

                            // Stops at the first missing name, because a later row would otherwise
                            // set isTrue back to true and hide it.
                            if (!isTrue)
                                break;
                        }
                        if (!isTrue)
                        {
                            // Returns before any row is normalized, so a failed column check
                            // leaves the grid and the stored mapping unchanged.
                            MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    // Each row is normalized in place and then copied into the selected mapping's
                    // three maps. Rows whose field name matches no case in the switch go straight
                    // to that copy.
                    foreach (DataGridViewRow dataGridView in dataGridViewMapping.Rows)
                    {
                        // The ToString result of cell 0 is both the switch key and the key in all
                        // three maps, so every row needs a non-null cell 0.
                        switch (dataGridView.Cells[0].Value.ToString())
                        {
                        // The Name row has three branches: neither cell set, a constant present,
                        // or only cell 1 set. The first and third prompt the user unless an
                        // earlier Ignore has set m_CustomerNameIndex to 1.
                        case "Name":
                            {
                                // Both cells null means neither a column nor a constant was given
                                // for Name.
                                if (dataGridView.Cells[1].Value == null && dataGridView.Cells[2].Value == null)
                                {
                                    // m_CustomerNameIndex is kept on the form, so once the user
                                    // picks Ignore this prompt is skipped on later saves until the
                                    // index is set back to 0.
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string mesg = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(mesg, MessageBoxIcon.Warning);
                                        // The DialogResult is compared by its enum name. Cancel
                                        // aborts the whole save, Ignore records the choice, and
                                        // any other answer falls through, clears cell 1 and
                                        // carries on.
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dataGridView.Cells[1].Value = null;
                                            // Returning here abandons the save; rows processed
                                            // earlier stay normalized in the grid.
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            dataGridView.Cells[1].Value = null;
                                        }
                                    }
                                    // Reached after any answer other than Cancel, or when the
                                    // prompt is skipped. With both cells null, this row adds "0"
                                    // to value.
                                    dataGridView.Cells[1].Value = null;
                                    break;
                                }
                                // A constant takes precedence. A non-empty cell 2 clears cell 1,
                                // an empty-string cell 2 leaves cell 1 as it is, and no prompt
                                // appears either way.
                                if(dataGridView.Cells[2].Value != null)
                                {
                                    if(dataGridView.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dataGridView.Cells[1].Value = null;
                                    }
                                    break;
                                }
                                // Here cell 2 is null and cell 1 is known to be non-null, so
                                // ToString cannot fail. "<None>" and "" mean no column was chosen
                                // and raise the same prompt.
                                if (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string mesg = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(mesg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dataGridView.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            dataGridView.Cells[1].Value = null;
                                        }
                                    }
                                    // Clears the placeholder, so Mappings stores an empty string
                                    // for Name and the row scores 0.
                                    dataGridView.Cells[1].Value = null;
                                }

                            }
                            break;
                        // This case and the ones after it only turn a "<None>" or empty cell 1
                        // into null. A null cell 1 is left alone, and any other value is kept as
                        // it is.
                        case "IsActive":
                            {
                                // The null test comes first so that ToString is never called on an
                                // empty cell.
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;

                            }
                            break;
                        case "ParentFullName":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "ManufacturerPartNumber":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "UnitOfMeasureSetFullName":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;

                            }
                            break;
                        case "IsTaxInclude":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "SalesTaxCodeFullName":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "SalesDesc":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;

                            }
                            break;
                        case "SalesPrice":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "IncomeAccountFullName":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;

                            }
                            break;
                        case "PurchaseDesc":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "PurchaseCost":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "PurchaseTaxCodeFullName":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "COGSAccountFullName":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "PrefVendorFullName":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "AssetAccountFullName":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "ReorderPoint":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "QuantityOnHead":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "TotalValue":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        // InventoryDate is the only field whose constant is checked. Both cells
                        // null are left as they are, a missing constant only normalizes cell 1,
                        // and a non-empty constant must parse as a date.
                        case "InventoryDate":
                            {
                                if (dataGridView.Cells[1].Value == null && dataGridView.Cells[2].Value == null)
                                    break;

                                // Cell 2 is null here but the pair is not both null, so cell 1 is
                                // non-null and its ToString cannot fail.
                                if (dataGridView.Cells[2].Value == null)
                                {
                                    if (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty)
                                        dataGridView.Cells[1].Value = null;
                                    break;
                                }

                                // An empty-string constant skips the date check; the code after
                                // the switch then leaves cell 1 in place.
                                if (dataGridView.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime result;
                                    // The current culture is tried first, and only if that fails
                                    // is a strict day/month/four-digit-year form tried with the
                                    // invariant culture. A day-first value whose day is above 12
                                    // fails under a month-first culture but passes the second
                                    // check.
                                    if (!DateTime.TryParse(dataGridView.Cells[2].Value.ToString(), out result))
                                    {
                                        bool isValid = false;
                                        try
                                        {
                                            // ParseExact throws when the text does not match, and
                                            // the catch turns that into isValid false. The parsed
                                            // date itself is thrown away.
                                            DateTime.ParseExact(dataGridView.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            isValid = true;
                                        }
                                        catch
                                        {
                                            isValid = false;
                                        }
                                        if (!isValid)
                                        {
                                            // The message includes the rejected constant. The
                                            // prompt's outcome decides whether the row is dropped
                                            // or kept.
                                            string mesg = "This InventoryDate constant value (" + dataGridView.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result2 = CommonUtilities.ShowMappingMessage(mesg, MessageBoxIcon.Warning);
                                            // Cancel clears both cells of the row and abandons the
                                            // whole save.
                                            if (Convert.ToString(result2) == "Cancel")
                                            {
                                                dataGridView.Cells[1].Value = null;
                                                dataGridView.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result2) == "Ignore")
                                            {
                                                // Ignore clears only cell 1, so the unparsed
                                                // constant is still written to ConstantMappings. Any
                                                // other answer clears nothing here, but the code
                                                // after the switch still clears cell 1.
                                                dataGridView.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        }

                        // Runs for every row, including rows the switch does not name. A non-empty
                        // constant always wins over cell 1, so the stored Mappings entry becomes
                        // an empty string.
                        if (dataGridView.Cells[2].Value != null)
                        {
                            if (dataGridView.Cells[2].Value.ToString() != string.Empty)
                            {
                                dataGridView.Cells[1].Value = null;
                            }
                        }

                        // A null cell 1 is stored as an empty string, so every row writes an entry
                        // keyed by cell 0, mapped or not.
                        selectedMapping.Mappings.Set(dataGridView.Cells[0].Value.ToString(), dataGridView.Cells[1].Value == null ? string.Empty : dataGridView.Cells[1].Value.ToString());
                        selectedMapping.ConstantMappings.Set(dataGridView.Cells[0].Value.ToString(), dataGridView.Cells[2].Value == null ? string.Empty : dataGridView.Cells[2].Value.ToString());
                        // Cell 3 also treats "<None>" as empty. The other cells need no such test
                        // because the switch has already turned "<None>" into null.
                        selectedMapping.FunctionMappings.Set(dataGridView.Cells[0].Value.ToString(), dataGridView.Cells[3].Value == null || dataGridView.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dataGridView.Cells[3].Value.ToString());

                        // Scores the row after normalization. An empty-string cell 2 is not null,
                        // so such a row still scores 1.
                        if (dataGridView.Cells[1].Value == null && dataGridView.Cells[2].Value == null)
                        {
                            value = value + "0";
                        }
                        else
                        {
                            value = value + "1";
                        }
                    }
                    // Saves only if at least one row scored 1. When all rows score 0, MSG035 shows
                    // and the form stays open.
                    if (value.Contains("1"))
                    {
                        selectedMapping.Save();
                        flag = true;
                        // The entry added to the combo box comes from textBoxMappingName. The
                        // confirmation message uses selectedMapping.Name instead.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                        MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), selectedMapping.Name), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // The selected mapping's maps have already been updated in memory at this
                        // point, but Save is not called.
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG035"), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information );
                        return;
                    }
                }
                // Reached after a save, or directly when no mapping was selected.
                DialogResult = DialogResult.OK;
                this.Close();
                return;
            }
             // New path: builds a fresh mapping and fills it from the same grid. It does not check
             // the grid's names against the sheet's columns.
             UserMappings mapping = new UserMappings();
            if (mapping != null)
            {
                // The trimmed text box value becomes the mapping name. An empty value is only
                // caught after all rows are processed.
                mapping.Name = textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                // ImType records the import type currently selected in CommonUtilities, and
                // MappingType takes the form's ConnectedSoft value.
                mapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                mapping.MappingType = ConnectedSoft;
                // Applies the same row normalization as the edit path, and writes the results into
                // the new mapping.
                foreach (DataGridViewRow dataGridView in this.dataGridViewMapping.Rows)
                {
                    switch (dataGridView.Cells[0].Value.ToString())
                    {
                        // Same Name handling as in edit mode, using the same m_CustomerNameIndex,
                        // so an Ignore chosen in either path skips the prompt in both.
                        case "Name":
                            {
                                if (dataGridView.Cells[1].Value == null && dataGridView.Cells[2].Value == null)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string mesg = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(mesg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dataGridView.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            dataGridView.Cells[1].Value = null;
                                        }
                                    }
                                    dataGridView.Cells[1].Value = null;
                                    break;
                                }
                                // A non-empty constant for Name makes the prompt unnecessary and
                                // clears cell 1.
                                if (dataGridView.Cells[2].Value != null)
                                {
                                    if (dataGridView.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dataGridView.Cells[1].Value = null;
                                    }
                                    break;
                                }
                                // Cell 2 is null here, so a blank or "<None>" cell 1 means Name
                                // has no source at all.
                                if (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string mesg = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(mesg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dataGridView.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            dataGridView.Cells[1].Value = null;
                                        }
                                    }
                                    dataGridView.Cells[1].Value = null;
                                }
                            }
                            break;
                        // The cases from here to TotalValue only turn placeholder values in cell 1
                        // into null.
                        case "IsActive":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "ParentFullName":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "ManufacturerPartNumber":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "UnitOfMeasureSetFullName":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "IsTaxInclude":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "SalesTaxCodeFullName":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "SalesDesc":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "SalesPrice":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;

                            }
                            break;
                        case "IncomeAccountFullName":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "PurchaseDesc":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "PurchaseCost":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "PurchaseTaxCodeFullName":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "COGSAccountFullName":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "PrefVendorFullName":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "AssetAccountFullName":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "ReorderPoint":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "QuantityOnHead":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        case "TotalValue":
                            {
                                if (dataGridView.Cells[1].Value != null && (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty))
                                    dataGridView.Cells[1].Value = null;
                            }
                            break;
                        // Date constant checks match edit mode. Cancel here also clears both cells
                        // of the row before returning.
                        case "InventoryDate":
                            {
                                if (dataGridView.Cells[1].Value == null && dataGridView.Cells[2].Value == null)
                                    break;

                                if (dataGridView.Cells[2].Value == null)
                                {
                                    if (dataGridView.Cells[1].Value.ToString() == "<None>" || dataGridView.Cells[1].Value.ToString() == string.Empty)
                                        dataGridView.Cells[1].Value = null;
                                    break;
                                }

                                if (dataGridView.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime result;
                                    // Parses with the current culture first, and falls back to the
                                    // fixed day-first invariant format.
                                    if (!DateTime.TryParse(dataGridView.Cells[2].Value.ToString(), out result))
                                    {
                                        bool isValid = false;
                                        try
                                        {
                                            DateTime.ParseExact(dataGridView.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            isValid = true;
                                        }
                                        catch
                                        {
                                            isValid = false;
                                        }
                                        if (!isValid)
                                        {
                                            string mesg = "This InventoryDate constant value (" + dataGridView.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result2 = CommonUtilities.ShowMappingMessage(mesg, MessageBoxIcon.Warning);
                                            // Cancel discards this row's entries and stops before
                                            // the new mapping is saved or named.
                                            if (Convert.ToString(result2) == "Cancel")
                                            {
                                                dataGridView.Cells[1].Value = null;
                                                dataGridView.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result2) == "Ignore")
                                            {
                                                dataGridView.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                    }

                    // As in edit mode, a non-empty constant overrides cell 1 for every row.
                    if (dataGridView.Cells[2].Value != null)
                    {
                        if (dataGridView.Cells[2].Value.ToString() != string.Empty)
                        {
                            dataGridView.Cells[1].Value = null;
                        }
                    }
                    mapping.Mappings.Set(dataGridView.Cells[0].Value.ToString(), dataGridView.Cells[1].Value == null ? string.Empty : dataGridView.Cells[1].Value.ToString());
                    // Constants are stored as typed. Only the InventoryDate constant has been
                    // checked.
                    mapping.ConstantMappings.Set(dataGridView.Cells[0].Value.ToString(), dataGridView.Cells[2].Value == null ? string.Empty : dataGridView.Cells[2].Value.ToString());
                    mapping.FunctionMappings.Set(dataGridView.Cells[0].Value.ToString(), dataGridView.Cells[3].Value == null || dataGridView.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dataGridView.Cells[3].Value.ToString());
                    // Builds the same 0/1 record that decides whether anything is mapped.
                    if (dataGridView.Cells[1].Value == null && dataGridView.Cells[2].Value == null)
                    {
                        value = value + "0";
                    }
                    else
                    {
                        value = value + "1";
                    }

                }
                // Rows are processed before the name checks, so Name or InventoryDate prompts can
                // appear before an empty-name warning.
                if (value.Contains("1"))
                {
                    // SelectedMapping is replaced before the name checks, so it points at the new
                    // mapping even if the empty-name or duplicate check returns below.
                    CommonUtilities.GetInstance().SelectedMapping = mapping;
                    // A name made only of whitespace is rejected, and focus moves to the text box
                    // so the user can type one.
                    if (textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        textBoxMappingName.Focus();
                        return;
                    }
                    if (MappingsList != null)
                    {
                        // Scans MappingsList in order and stops at the first null entry, so names
                        // after a null slot are not compared. The comparison is case-insensitive
                        // on trimmed text.
                        for (int temp = 0; temp < MappingsList.Length; temp++) 
                        {
                            if (MappingsList[temp] == null)
                                break;
                            else if (MappingsList[temp].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                            {
                                // A duplicate name returns without saving, but SelectedMapping
                                // still holds the unsaved mapping.
                                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }
                    
                    // Reached only once the name is non-empty and not a duplicate. After the save,
                    // flag is set and the name goes into comboBoxMappingNames.
                    mapping.Save();
                    flag = true;
                    comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                    // The confirmation is formatted with mapping.Name, which holds the same
                    // trimmed text as the combo box entry.
                    MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), mapping.Name), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // No row was mapped, so nothing is saved and the form stays open.
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG035"), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information );
                    return;
                }
            }
            // Reached only after a new mapping has been saved, because every failure branch above
            // returns first.
            DialogResult = DialogResult.OK;
            this.Close(); 
}
}
}

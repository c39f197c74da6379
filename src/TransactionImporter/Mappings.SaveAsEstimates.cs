/*
 * Saves the estimate field-mapping grid as a new named mapping after the user gives a name in a
 * MessageMapping dialog. SaveAsEstimates first checks that a mapping is selected or being named.
 * It then checks that each grid column choice exists as a header in the test sheet. Next it walks
 * each grid row, where cell 0 holds the field name, cell 1 the mapped value, cell 2 a constant and
 * cell 3 a function entry. For each row it clears placeholder values, warns about required fields
 * and bad date constants, and copies the cleaned cells into the new mapping. The save runs only
 * when at least one row is mapped, the name is not already taken and the markup warning is not
 * cancelled; the m_CustomerNameIndex, m_RefNumIndex and m_ItemNameIndex fields keep Ignore answers
 * between calls.
 */
using System;
using System.Data;
using ExcellSource = BriveVel.ExcellUtility;
using System.Windows.Forms;
using BriveVel;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// Any failed check or Cancel answer returns early with nothing saved. Grid cells already
        /// changed by then stay changed, because rows are edited in place as they are processed.
        /// </summary>
        protected void SaveAsEstimates()
        {
            // Gets one character per grid row: '1' when the row keeps a mapped value or a
            // constant, '0' when both cells end up null. Only whether it contains any '1' is
            // tested later, to tell an empty mapping apart.
            string mappingState = string.Empty;
            // Each is set to 1 when its markup row ends up mapped. Both at 1 triggers the markup
            // warning before saving.
            int markupRateIndexFlag = 0, markupRatePerIndexFlag = 0;
            // Index 0 of the names combo, with the name text box hidden, counts as nothing to save
            // from. The error shows before any dialog opens.
            if (comboBoxMappingNames.SelectedIndex == 0 && textBoxMappingName.Visible == false)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The dialog supplies the new name through mapName. Any result other than OK ends the
            // method with no changes.
            MessageMapping messageMap = new MessageMapping();
            DialogResult dlgResult = messageMap.ShowDialog();
            if (dlgResult == DialogResult.OK)
            {

                string newName = messageMap.mapName;
                // newMapping is the currently selected mapping and is the source of the base
                // Mappings and MappingType. saveMap is the mapping that is built up and stored.
                UserMappings newMapping = CommonUtilities.GetInstance().SelectedMapping;
                UserMappings saveMap = new UserMappings();
                GetInstance();
                // Header names of the test sheet. When this is null the whole column check below
                // is skipped.
                Collection<string> columnNames = ExcellSource.GetInstance().GetColumnNames(TestSheetName);
                // A null newMapping only skips the column check here. It is checked again where
                // it is copied or saved below.
                if (columnNames != null && newMapping != null)
                {
                    bool columnFound = false;
                    // Every non-empty column name chosen in the grid must be a header in the
                    // test sheet. An empty entry means unmapped and passes. The loop stops at the
                    // first missing name, so columnFound keeps that result.
                    for (int index = 0; index < dataGridViewMapping.Rows.Count; index++)
                    {
                        if (GridColumn(index) != string.Empty)
                        {
                            // Collection<string>.Contains does an exact, case-sensitive string
                            // match. A header that differs only in case or surrounding spaces
                            // counts as missing.
                            columnFound = columnNames.Contains(GridColumn(index));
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
                    // With zero grid rows the loop never runs, so columnFound stays false and this
                    // message also shows.
                    if (!columnFound)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
                // The saved name comes from the dialog, not from textBoxMappingName. That text box
                // is only tested for blankness later, in New mode.
                saveMap.Name = messageMap.mapName;
                if (newMapping != null)
                {
                    // A fresh NameValueCollection copy, so the Set calls below change saveMap and
                    // leave the selected mapping's entries as they were.
                    saveMap.Mappings = new NameValueCollection(newMapping.Mappings);
                    saveMap.MappingType = newMapping.MappingType;
                }

                // Cells are normalised in place, so the grid shows the cleared values after a save
                // or an early return.
                foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                {
                    // The switch cleans cell 1 for each listed field. Field names not listed skip
                    // it and go straight to the common steps after the switch.
                    switch (row.Cells[0].Value.ToString())
                    {
                        // Customer name is required. With neither a mapped value nor a constant,
                        // the user is warned while m_CustomerNameIndex is 0. Cancel aborts the
                        // whole save. Ignore sets the index to 1, so later calls on this form skip
                        // the prompt. Any other result leaves the index at 0 and goes on with the
                        // cell cleared.
                        case "CustomerRefFullName":
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                if (this.m_CustomerNameIndex == 0)
                                {
                                    string message = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        this.m_CustomerNameIndex = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        this.m_CustomerNameIndex = 1;
                                        row.Cells[1].Value = null;
                                    }
                                }
                                // Cleared on every path through this branch, whether or not the
                                // prompt was shown.
                                row.Cells[1].Value = null;

                            }
                            else
                            {
                                // A non-empty constant overrides the mapped value, so the mapped
                                // cell is cleared. A constant that is non-null but empty changes
                                // nothing here.
                                if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    // Reached only with a null constant, which the outer test
                                    // rules out together with a null cell 1, so cell 1 is non-null
                                    // and ToString can be called. A '<None>' or empty choice is
                                    // treated like no mapping and gets the same required-field
                                    // prompt.
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (this.m_CustomerNameIndex == 0)
                                        {
                                            string message = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                this.m_CustomerNameIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(result) == "Ignore")
                                            {
                                                this.m_CustomerNameIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        // Cleared even when the prompt was skipped because the
                                        // index was already 1.
                                        row.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        // Optional fields: a '<None>' placeholder or an empty string becomes null,
                        // so the field is saved as an empty mapping and counted as unmapped.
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
                        // Date fields accept a constant in either the current culture's format or
                        // exactly dd/MM/yyyy. With both cells null there is nothing to check, and
                        // the row is recorded as unmapped.
                        case "TxnDate":
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                break;
                            }
                            else
                            {
                                if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime temp = new DateTime();
                                        // TryParse uses the current culture, so which texts pass
                                        // here depends on the machine's regional settings.
                                        bool valid = DateTime.TryParse(row.Cells[2].Value.ToString(), out temp);
                                        if (!valid)
                                        {


                                            bool date = false;
                                            try
                                            {
                                                // Fallback for day-first text that the current
                                                // culture rejects. Only success matters and the
                                                // parsed value is discarded. For example, text with
                                                // a day above 12 first fails under a month-first
                                                // culture but passes this exact format.
                                                DateTime parsedDate = DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                date = true;
                                            }
                                            catch
                                            {
                                                date = false;
                                            }
                                            if (!date)
                                            {
                                                // Cancel clears both cells and ends without saving.
                                                // Ignore keeps the constant, so the rejected text is
                                                // still stored in ConstantMappings.
                                                string message = "This TxnDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(result) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null;
                                                    row.Cells[2].Value = null;
                                                    return;
                                                }
                                                if (Convert.ToString(result) == "Ignore")
                                                {
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // The constant is null here, so cell 1 is known to be
                                    // non-null.
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            }
                        // Uses the same required-field flow as customer name, with m_RefNumIndex
                        // holding the Ignore answer between calls.
                        case "EstimateRefNumber":
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                if (this.m_RefNumIndex == 0)
                                {
                                    string message = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        this.m_RefNumIndex = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        this.m_RefNumIndex = 1;
                                        row.Cells[1].Value = null;
                                    }
                                }
                                row.Cells[1].Value = null;

                            }
                            else
                            {
                                if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (this.m_RefNumIndex == 0)
                                        {
                                            string message = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                this.m_RefNumIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(result) == "Ignore")
                                            {
                                                this.m_RefNumIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        row.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        // Placeholder clearing only; a blank value is allowed and just makes the
                        // row unmapped.
                        case "PONumber":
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

                        // Uses the same required-field flow again, with m_ItemNameIndex holding
                        // the Ignore answer.
                        case "ItemRefFullName":
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                if (this.m_ItemNameIndex == 0)
                                {
                                    string message = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        this.m_ItemNameIndex = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        this.m_ItemNameIndex = 1;
                                        row.Cells[1].Value = null;
                                    }
                                }
                                row.Cells[1].Value = null;

                            }
                            else
                            {
                                if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (this.m_ItemNameIndex == 0)
                                        {
                                            string message = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                this.m_ItemNameIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(result) == "Ignore")
                                            {
                                                this.m_ItemNameIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        row.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        // Uses the same two-step date check as TxnDate, applied to the DueDate
                        // constant, with the same Cancel and Ignore outcomes.
                        case "DueDate":
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                break;
                            }
                            else
                            {
                                if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime temp = new DateTime();
                                        bool valid = DateTime.TryParse(row.Cells[2].Value.ToString(), out temp);
                                        if (!valid)
                                        {

                                            bool date = false;
                                            try
                                            {
                                                DateTime parsedDate = DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                date = true;
                                            }
                                            catch
                                            {
                                                date = false;
                                            }
                                            if (!date)
                                            {
                                                string message = "This DueDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(result) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null;
                                                    row.Cells[2].Value = null;
                                                    return;
                                                }
                                                if (Convert.ToString(result) == "Ignore")
                                                {
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            }
                        // Optional fields again: only a '<None>' or empty choice is cleared.
                        case "SalesTaxCodeFullName":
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
                        case "IsActive":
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
                        case "Email":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // These fields all share the placeholder clearing. MarkupRate and
                        // MarkupRatePercent also feed the markup flags set after the switch.
                        case "TermsRefFullName":
                        case "SalesRepRefFullName":
                        case "ItemSalesTaxRefFullName":
                        case "CustomerMsgRefFullName":
                        case "IsToBeEmailed":
                        case "IsTaxIncluded":
                        case "CustomerSalesTaxCodeFullName":
                        case "ExchangeRate":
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
                        case "EstLineClassRefFullName":
                        case "Amount":
                        case "InventorySiteRefFullName":
                        case "MarkupRate":
                        case "MarkupRatePercent":
                        case "EstimateUnitOfMeasure":
                        case "Fax":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                    }

                    // Applies the constant-over-mapping rule to every row, including rows whose
                    // field name the switch does not list.
                    if ((row.Cells[2].Value != null) && (row.Cells[2].Value.ToString() != string.Empty))
                    {
                        row.Cells[1].Value = null;
                    }

                    // Set replaces the value for an existing field name and adds a missing one.
                    // Fields copied from newMapping are overwritten by the grid, and any not in
                    // the grid keep their copied value. A null cell is stored as an empty string.
                    saveMap.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                    // Constants and functions are filled only from the grid here; they are not
                    // copied from newMapping.
                    saveMap.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                    // A '<None>' function choice is stored as an empty string, the same as a null
                    // cell.
                    saveMap.FunctionMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : row.Cells[3].Value.ToString());

                    // A constant cell holding an empty string is non-null, so that row counts as
                    // mapped. Example: three rows with (null, null), (a column, null) and (null,
                    // null) build "010", which contains a '1', so the save goes ahead.
                    if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                    {
                        mappingState += "0";
                    }
                    else
                    {
                        mappingState += "1";
                        switch (row.Cells[0].Value.ToString())
                        {
                            case "MarkupRate":
                                markupRateIndexFlag = 1;
                                break;
                            case "MarkupRatePercent":
                                markupRatePerIndexFlag = 1;
                                break;
                        }
                    }
                }



                // With no mapped row the save is skipped and the MSG035 notice shows instead.
                if ((mappingState.Contains("1")))
                {

                    bool markup = true;
                    // Both flags at 1 means both MarkupRate and MarkupRatePercent are mapped at
                    // the same time.
                    if (markupRateIndexFlag == 1 && markupRatePerIndexFlag == 1)
                    {
                        markup = false;
                    }
                    if (!markup)
                    {
                        string message = "This Estimate mapping contains invalid mapping fields.Please either select MarkupRate or MarkupRatePercent.If you click Ignore it will proceed without changing mapping.";
                        DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Exclamation);
                        if (Convert.ToString(result) == "Cancel")
                        {
                            return;
                        }
                        // Ignore saves the chosen mapping, if any, under its existing name and then
                        // goes on to the checks and the save under the new name below.
                        if (Convert.ToString(result) == "Ignore" && newMapping != null)
                        {
                            newMapping.Save();
                            this.flag = true;
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), newMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    // In New mode the name text box must not be blank, even though the saved name
                    // comes from the dialog.
                    if (this.m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    // Duplicate check: each stored name is compared to the new name, both trimmed
                    // and lower-cased, so " Estimates " matches "estimates". The scan stops at the
                    // first null entry, so names after that entry are not compared.
                    if (MappingsList != null)
                    {
                        for (int i = 0; i < MappingsList.Length; i++)
                        {
                            if (MappingsList[i] == null)
                            {
                                break;
                            }
                            if (MappingsList[i].ToString().ToLower().Trim() == newName.ToLower().Trim())
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }
                    }
                    // Stores the current import type on the mapping before it is saved.
                    saveMap.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    saveMap.Save();
                    // flag is set to true after each successful save in this method, including the
                    // Ignore save above.
                    this.flag = true;
                    // Adds the new name to the combo so it can be picked without reloading the
                    // list.
                    comboBoxMappingNames.Items.Add(saveMap.Name);
                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), saveMap.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

    }
}

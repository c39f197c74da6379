/*
 * Saves the rows of the mapping grid as a new named field mapping. One method handles a grid of
 * vendor, expense-line and item-line fields; the other handles a grid of name, rate and tax vendor
 * fields. Each method checks that a save is allowed and asks for a name through a MessageMapping
 * dialog. When a column list and a selected mapping are both available, it also confirms that each
 * mapped grid column still exists in the test sheet. It then walks the grid, edits each row in
 * place, and copies the row's column, constant and function cells into a new UserMappings record,
 * with a required name row prompting the user when it is left unmapped. The m_CustomerNameIndex
 * field remembers an Ignore answer across rows, calls and both methods, and the record is saved
 * only if at least one row holds a column or constant and the chosen name is not already in
 * MappingsList.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace TransactionImporter
{
    partial class Mappings
    {
        /// <summary>
        ///  Creating and Saving  Mapping based on ItemReceipt
        /// </summary>
        protected void SaveAsItemReceiptMapping()
        {
            // Collects one character per grid row, "1" when the row ends with a column or constant
            // and "0" when it ends with neither; the record is saved only if this string contains
            // a "1".
            string IsAllMappingIsEmpy = string.Empty;
            // Stops before any dialog when the first entry of the mapping list is selected while
            // the name text box is hidden; on this path neither the grid nor any saved mapping is
            // touched.
            if (comboBoxMappingNames.SelectedIndex == 0 && !textBoxMappingName.Visible)
            {
                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis TIMSG006"),
                    "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            // The name for the new mapping comes from this modal dialog; any result other than OK
            // ends the method with nothing changed.
            MessageMapping mappingMessage = new MessageMapping();

            DialogResult mappingPopup = mappingMessage.ShowDialog();

            if (mappingPopup == DialogResult.OK)
            {
                // mapName is kept for the duplicate-name check near the end, while the same dialog
                // field is read again for userMapping.Name.
                string mapName = mappingMessage.mapName;
                // The currently selected mapping supplies the starting column mappings and the
                // mapping type; when it is null neither is copied.
                BriveVel.UserMappings mapping = BriveVel.CommonUtilities.GetInstance()
                    .SelectedMapping;
                BriveVel.UserMappings userMapping = new BriveVel.UserMappings();

                GetInstance();
                // The column names of TestSheetName are the set that every mapped grid column is
                // checked against below.
                Collection<string> excelFields = BriveVel.ExcellUtility.GetInstance()
                    .GetColumnNames(TestSheetName);

                // The column check runs only when both the sheet columns and a selected mapping
                // exist; otherwise grid columns are not verified at all.
                if (excelFields != null && mapping != null)
                {
                    bool mapped = false;
                    // A row for which GridColumn returns an empty string counts as mapped, so only
                    // rows naming a column can fail; the loop stops at the first column missing
                    // from the sheet. Example: sheet columns A and B with grid columns A, empty, C
                    // give true, true, false, and the loop ends at the third row.
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        if (GridColumn(i) != string.Empty)
                            mapped = excelFields.Contains(GridColumn(i));
                        else
                            mapped = true;

                        if (mapped == false)
                            break;
                    }
                    // A missing column ends the method before the grid is altered or anything is
                    // saved.
                    if (mapped == false)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG028"),
                            "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
                userMapping.Name = mappingMessage.mapName;
                if (mapping != null)
                {
                    // A new NameValueCollection is filled from the selected mapping's entries, so
                    // the Set calls below change this copy and not the selected mapping; keys that
                    // have no grid row keep their copied values.
                    userMapping.Mappings = new System.Collections.Specialized.NameValueCollection(mapping.Mappings);
                    userMapping.MappingType = mapping.MappingType;
                }

                // Cell 1 of each row feeds Mappings, cell 2 feeds ConstantMappings and cell 3
                // feeds FunctionMappings, with the field name in cell 0. The switch edits cells 1
                // and 2 of the grid itself, so those edits stay visible even if a later check ends
                // the save.
                foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                {
                    // A field name with no matching case goes straight to the constant rule after
                    // the switch.
                    switch (dr.Cells[0].Value.ToString())
                    {
      
                        // The vendor name row is the only field in this grid that prompts the user
                        // when it has neither a column nor a constant.
                        case "VendorFullName":
                            // Both cells null means nothing at all is mapped for the row.
                            if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                            {
                                // m_CustomerNameIndex stays 0 until the user picks Ignore. Once it
                                // is 1, this prompt is skipped here, in the name check of the
                                // sales tax save and on later saves, because within these methods
                                // only Cancel sets it back to 0.
                                if (m_CustomerNameIndex == 0)
                                {
                                    string msgCusName =
                                        "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult resultCusName =
                                        BriveVel.CommonUtilities.ShowMappingMessage(msgCusName,
                                            MessageBoxIcon.Exclamation);
                                    // The DialogResult is compared by its enum name. Cancel ends
                                    // the whole save at once; rows already processed keep their
                                    // grid edits, but nothing is saved.
                                    if (Convert.ToString(resultCusName) == "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(resultCusName) == "Ignore")
                                    {
                                        // Ignore records the choice so the prompt is not shown
                                        // again; a result that is neither Cancel nor Ignore
                                        // changes no state and falls through.
                                        m_CustomerNameIndex = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                // Whatever the answer, the row ends with no column, so it is
                                // stored as empty and adds "0" to the tracking string.
                                dr.Cells[1].Value = null;
                            }
                            else
                            {
                                // In this branch at least one of the two cells is set; when only
                                // the constant is set, this inner block is skipped and the shared
                                // constant rule after the switch handles the row.
                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[2].Value == null)
                                    {
                                        // A column of "<None>" or empty text with no constant is
                                        // handled like an unmapped row and gets the same prompt
                                        // and the same Cancel and Ignore handling.
                                        if (dr.Cells[1].Value.ToString() == "<None>" ||
                                            dr.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_CustomerNameIndex == 0)
                                            {
                                                string msgCusName =
                                                    "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult resultCusName =
                                                    BriveVel.CommonUtilities.ShowMappingMessage(
                                                        msgCusName, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(resultCusName) == "Cancel")
                                                {
                                                    m_CustomerNameIndex = 0;
                                                    dr.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(resultCusName) == "Ignore")
                                                {
                                                    m_CustomerNameIndex = 1;
                                                    dr.Cells[1].Value = null;
                                                }
                                            }
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        // With both a column and a non-empty constant, the
                                        // constant wins and the column is dropped; an empty
                                        // constant keeps the column.
                                        if (dr.Cells[2].Value.ToString() != string.Empty)
                                            dr.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;


                        // This and the plain cases that follow only turn a "<None>" or empty
                        // column choice into null, so a row without a real column is stored as an
                        // empty string in Mappings.
                        case "APAccountFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        // TxnDate is the only field in either grid whose constant is validated,
                        // here as a date.
                        case "TxnDate":
                            // Skipped when both cells are null; the row is then stored as empty.
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                // With no constant, cell 1 must be non-null at this point, so
                                // calling ToString on it cannot meet a null.
                                if (dr.Cells[2].Value == null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                        dr.Cells[1].Value = null;
                                }
                                else
                                {
                                    // An empty constant string is not validated and is left in the
                                    // row as it is.
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime MpDate = new DateTime();
                                        // The constant is first parsed under the current culture's
                                        // rules; the parsed MpDate value is not used afterwards,
                                        // only whether parsing succeeded.
                                        if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out MpDate))
                                        {
                                            bool isdefaultTyped = false;
                                            try
                                            {
                                                // When the culture parse fails, an exact pattern of
                                                // two-digit day, two-digit month and four-digit year
                                                // separated by slashes is tried with the invariant
                                                // culture. ParseExact throws on a mismatch, which
                                                // the catch turns into false, and the parsed value
                                                // itself is discarded.
                                                DateTime dTime = DateTime
                                                    .ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                        System.Globalization.CultureInfo.InvariantCulture);
                                                isdefaultTyped = true;
                                            }
                                            catch
                                            {
                                                isdefaultTyped = false;
                                            }
                                            if (!isdefaultTyped)
                                            {
                                                // The message includes the rejected constant text so
                                                // the user can see which value failed.
                                                string msgCusTypeDate = "This TxnDate constant value (" + dr.Cells[2].Value +
                                                                        ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult DateResult =
                                                    BriveVel.CommonUtilities.ShowMappingMessage(
                                                        msgCusTypeDate, MessageBoxIcon.Exclamation);
                                                // Cancel clears both the column and the constant
                                                // from the grid row before ending the save. Ignore
                                                // clears only the column, so the unparsable constant
                                                // is still written into ConstantMappings.
                                                if (Convert.ToString(DateResult) == "Cancel")
                                                {
                                                    dr.Cells[1].Value = null;
                                                    dr.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(DateResult) == "Ignore")
                                                    dr.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        case "RefNumber":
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

                        case "IsTaxInclude":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        case "SalesTaxCodeFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        case "ExchangeRate":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        case "LinkToTxnID":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                       

                        // Expense-line fields follow the same rule: only a "<None>" or empty
                        // column is cleared.
                        case "ExpenseLineAddAccountFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "ExpenseLineAddAmount":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        
                        case "ExpenseLineAddMemo":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        case "ExpenseLineAddCustomerFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        case "ExpenseLineAddClassFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        case "ExpenseLineAddSalesTaxCodeFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        case "ExpenseLineAddBillableStatus":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                       

                        // Item-line fields follow the same rule: only a "<None>" or empty column
                        // is cleared, and no value is validated.
                        case "ItemLineAddItemFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "ItemLineAddDesc":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "ItemLineAddQuantity":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "ItemLineAddUnitOfMeasure":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        case "ItemLineAddCost":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        case "ItemLineAddAmount":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        case "ItemLineAddCustomerFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        case "ItemLineAddClassFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        case "ItemLineAddSalesTaxCodeFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        
                        case "ItemLineAddBillableStatus":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        case "ItemLineAddOverrideItemAccountFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        // Link fields are cleared on "<None>" or empty like the others; the text
                        // is not checked further.
                        case "ItemLineAddLinkToTxnTxnID":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        case "ItemLineAddLinkToTxnTxnLineID":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        
                        // Group-line fields close the list with the same "<None>" or empty rule.
                        case "ItemGroupLineAddItemGroupFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        case "ItemGroupLineAddQuantity": 
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;



                        case "ItemGroupLineAddUnitOfMeasure":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                    }
                    // Applies to every row, including fields with no case: a non-empty constant
                    // always clears the column, so no row stores both. A constant that is an empty
                    // string leaves the column alone.
                    if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty)
                        dr.Cells[1].Value = null;

                    // Set replaces a value copied from the selected mapping under the same key, or
                    // adds the key if it is new; a null column is stored as an empty string.
                    // Example: a Memo row whose column was "<None>" was set to null above and is
                    // stored as Memo with an empty value.
                    userMapping.Mappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                    userMapping.ConstantMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                    // A function cell holding "<None>" is stored as an empty string, the same as a
                    // null cell.
                    userMapping.FunctionMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dr.Cells[3].Value.ToString());

                    // A constant cell holding an empty string is not null, so such a row counts as
                    // "1" even without a column. Example: rows giving 0, 1, 0 build "010", which
                    // contains "1" and lets the save continue.
                    if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                        IsAllMappingIsEmpy += "0";
                    else
                        IsAllMappingIsEmpy += "1";
                }
                if (IsAllMappingIsEmpy.Contains("1"))
                {
                    // In New mode the name text box must also hold non-blank text after trimming;
                    // this box is separate from the name typed into the dialog.
                    if (m_Mode == BriveVel.MappingMode.New && textBoxMappingName.Text.Trim()== String.Empty)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                        
                    // Names are compared after trimming and lower-casing, so "Stock " and "stock"
                    // match. The scan stops at the first null slot, so entries after a null are
                    // never compared.
                    if (MappingsList != null)
                    {
                        for (int i = 0; i < MappingsList.Length; i++)
                        {
                            if (MappingsList[i] == null)
                                break;

                            else if (MappingsList[i].ToString().ToLower().Trim() == mapName.ToLower().Trim())
                            {
                                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }
                    }

                    // The import type selected at save time is stored as text on the record before
                    // it is written.
                    userMapping.ImType = BriveVel.CommonUtilities.GetInstance().SelectedImportType.ToString();
                    // The flag, the new combo entry and the confirmation follow the Save call, in
                    // that order.
                    userMapping.Save();
                    // flag is set to true only on this path and is not reset anywhere in these
                    // methods.
                    flag = true;
                    // Adds the saved name to the end of the mapping combo list.
                    comboBoxMappingNames.Items.Add(userMapping.Name);
                    MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), userMapping.Name), "Zed Axis",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // When every row is empty, or the grid has no rows, the tracking string holds
                    // no "1" and nothing is saved.
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
        }


        /// <summary>
        ///  Creating and Saving  Mapping based on ItemSalesTax
        /// </summary>
        protected void SaveAsItemSalesTaxMapping()
        {
            // Per-row "0" or "1" record, as in the item receipt save, used to refuse saving a
            // mapping with nothing in it.
            string IsAllMappingIsEmpy = string.Empty;
            // Same guard as SaveAsItemReceiptMapping: the first combo entry with a hidden name box
            // stops the save.
            if (comboBoxMappingNames.SelectedIndex == 0 && !textBoxMappingName.Visible)
            {
                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis TIMSG006"),
                    "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            // The dialog supplies the new name; any result other than OK ends the method here.
            MessageMapping mappingMessage = new MessageMapping();

            DialogResult mappingPopup = mappingMessage.ShowDialog();

            if (mappingPopup == DialogResult.OK)
            {
                string mapName = mappingMessage.mapName;
                // When present, the selected mapping seeds Mappings and MappingType for the new
                // record.
                BriveVel.UserMappings mapping = BriveVel.CommonUtilities.GetInstance()
                    .SelectedMapping;
                BriveVel.UserMappings userMapping = new BriveVel.UserMappings();

                GetInstance();
                // Sheet column names used to verify the mapped grid columns below.
                Collection<string> excelFields = BriveVel.ExcellUtility.GetInstance()
                    .GetColumnNames(TestSheetName);

                if (excelFields != null && mapping != null)
                {
                    bool mapped = false;
                    // Only a mapped column that is absent from the sheet fails the check; rows
                    // without a column pass.
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        if (GridColumn(i) != string.Empty)
                            mapped = excelFields.Contains(GridColumn(i));
                        else
                            mapped = true;

                        if (mapped == false)
                            break;
                    }
                    if (mapped == false)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG028"),
                            "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
                userMapping.Name = mappingMessage.mapName;
                if (mapping != null)
                {
                    // The entries are copied into a new collection, so grid values overwrite the
                    // copy and not the selected mapping.
                    userMapping.Mappings = new System.Collections.Specialized.NameValueCollection(mapping.Mappings);
                    userMapping.MappingType = mapping.MappingType;
                }

                // Grid rows are edited in place using this grid's field list.
                foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                {
                    switch (dr.Cells[0].Value.ToString())
                    {

                        // Name is the required field in this grid. It gets the same prompt as
                        // VendorFullName in the receipt save and shares m_CustomerNameIndex, so
                        // Ignore chosen in either method suppresses the prompt in both.
                        case "Name":
                            if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                            {
                                if (m_CustomerNameIndex == 0)
                                {
                                    string msgCusName =
                                        "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult resultCusName =
                                        BriveVel.CommonUtilities.ShowMappingMessage(msgCusName,
                                            MessageBoxIcon.Exclamation);
                                    // Cancel ends the save with earlier rows already edited in the
                                    // grid and nothing stored.
                                    if (Convert.ToString(resultCusName) == "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(resultCusName) == "Ignore")
                                    {
                                        // Ignore is remembered for the rest of this save and for
                                        // later ones.
                                        m_CustomerNameIndex = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                dr.Cells[1].Value = null;
                            }
                            else
                            {
                                if (dr.Cells[1].Value != null)
                                {
                                    // Only a column with no constant prompts here; a column plus a
                                    // non-empty constant just drops the column.
                                    if (dr.Cells[2].Value == null)
                                    {
                                        if (dr.Cells[1].Value.ToString() == "<None>" ||
                                            dr.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_CustomerNameIndex == 0)
                                            {
                                                string msgCusName =
                                                    "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult resultCusName =
                                                    BriveVel.CommonUtilities.ShowMappingMessage(
                                                        msgCusName, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(resultCusName) == "Cancel")
                                                {
                                                    m_CustomerNameIndex = 0;
                                                    dr.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(resultCusName) == "Ignore")
                                                {
                                                    m_CustomerNameIndex = 1;
                                                    dr.Cells[1].Value = null;
                                                }
                                            }
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (dr.Cells[2].Value.ToString() != string.Empty)
                                            dr.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;


                        // The other fields in this grid only clear a "<None>" or empty column;
                        // none of them validates its constant, unlike TxnDate in the receipt save.
                        case "IsActive":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        case "ItemDesc":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        case "TaxRate":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        case "TaxVendorFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;

                        case "SalesTaxReturnLineFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                    }
                    // Constant-over-column rule for every row, as in the receipt save.
                    if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty)
                        dr.Cells[1].Value = null;

                    // Column, constant and function go into their three collections, with null
                    // values and a "<None>" function stored as empty strings.
                    userMapping.Mappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                    userMapping.ConstantMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                    userMapping.FunctionMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dr.Cells[3].Value.ToString());

                    // Here too a constant that is an empty string counts the row as filled.
                    if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                        IsAllMappingIsEmpy += "0";
                    else
                        IsAllMappingIsEmpy += "1";
                }
                // When no row has anything mapped, the informational refusal below is shown
                // instead.
                if (IsAllMappingIsEmpy.Contains("1"))
                {
                    // In New mode the name text box must hold non-blank text after trimming.
                    if ((m_Mode == BriveVel.MappingMode.New) && textBoxMappingName.Text.Trim()==String.Empty)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                        
                    // Case-insensitive, trimmed duplicate check that runs up to the first null
                    // slot of MappingsList.
                    if (MappingsList != null)
                    {
                        for (int i = 0; i < MappingsList.Length; i++)
                        {
                            if (MappingsList[i] == null)
                                break;

                            else if (MappingsList[i].ToString().ToLower().Trim() == mapName.ToLower().Trim())
                            {
                                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }
                    }

                    // The import type is recorded, then the record is saved and the combo list
                    // updated.
                    userMapping.ImType = BriveVel.CommonUtilities.GetInstance().SelectedImportType.ToString();
                    userMapping.Save();
                    // flag marks that a mapping was saved by this method.
                    flag = true;
                    comboBoxMappingNames.Items.Add(userMapping.Name);
                    MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), userMapping.Name), "Zed Axis",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Refusal shown when no row has a column or a constant; nothing is written.
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
        }
    }
}

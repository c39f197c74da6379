/*
 * Saves the mapping grid as a new mapping under a name the user enters, with one method for item
 * groups and one for inventory items that follow the same flow. Each method gets the name from a
 * modal dialog and checks that the mapped columns exist in the test sheet. It then normalizes
 * every grid row in place and copies the row's column, constant and function values into a new
 * UserMappings, keyed by the field name in the row's first cell. A mapping is stored only if at
 * least one row has a column or a constant, the new-mode name box is filled, and the name is not
 * already in MappingsList. Both methods read and write the shared m_CustomerNameIndex field, so an
 * answer to the Name prompt in one call carries into later calls of either method.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Globalization;

using BriveVel;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        #region Private Members

        /// <summary>
        /// Every refusal and every Cancel returns before Save. Any grid cells cleared before that
        /// point stay cleared in the form's grid. A successful save sets flag, adds the name to
        /// comboBoxMappingNames and confirms it in a message.
        /// </summary>
        protected void SaveAsItemGroupMapping()
        {
            // Gets one character per grid row: "0" when the row ends with neither a column nor a
            // constant, and "1" otherwise. A single "1" anywhere is enough to allow the save.
            string tempValueCheck = string.Empty;

            // With the first combo entry selected and the name text box hidden, the method stops
            // here before the name dialog opens.
            if (comboBoxMappingNames.SelectedIndex == 0 && textBoxMappingName.Visible == false)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // Only an OK result goes on. Any other result leaves the method with the grid and the
            // mappings untouched.
            MessageMapping messageMapping = new MessageMapping();
            DialogResult dialogResult = messageMapping.ShowDialog();

            if (dialogResult == DialogResult.OK)
            {
                // newName is used for the duplicate-name check further down, and userMappings.Name
                // reads the same mapName from the dialog.
                string newName = messageMapping.mapName;

                // Check whether the colums names chosen in the grid exist in the Excel sheet.
                UserMappings testUserMappings = CommonUtilities.GetInstance().SelectedMapping;
                UserMappings userMappings = new UserMappings();

                // Get the Collection of column names from the Excel sheet.
                ExcellUtility excelObj = ExcellUtility.GetInstance();

                System.Collections.ObjectModel.Collection<string> columnCollection = ExcellUtility.GetInstance().GetColumnNames(this.TestSheetName);
                // The sheet check runs only when both a selected mapping and the sheet's column
                // list are present. If either is null, the rows are saved without checking them
                // against the sheet. With zero grid rows the loop never runs, matching stays false
                // and the save is refused.
                if (columnCollection != null && testUserMappings != null)
                {
                    bool matching = false;
                    // An empty mapped entry counts as a match. The loop stops at the first mapped
                    // name that is not a sheet column. For example, grid columns "A", "", "Z" against
                    // sheet columns A and B stop at "Z", and the save is refused.
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        if (GridColumn(i) != string.Empty)
                        {
                            // Collection<string>.Contains compares strings exactly and with case.
                            // A grid column "amount" therefore does not match a sheet column
                            // "Amount" and stops the loop.
                            matching = columnCollection.Contains(GridColumn(i));
                        }
                        else
                        {
                            matching = true;
                        }

                        if (!matching)
                        {
                            break;
                        }
                    }

                    // After the loop, matching holds the result for the row that failed or, if
                    // none failed, for the last row.
                    if (!matching)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Warning);
                        return;
                    }
                }

                userMappings.Name = messageMapping.mapName;
                if (testUserMappings != null)
                {
                    // The NameValueCollection copy constructor gives the new mapping its own
                    // entries, so the Set calls below change the copy and not the selected
                    // mapping. The selected mapping's MappingType is carried over too.
                    userMappings.Mappings = new System.Collections.Specialized.NameValueCollection(testUserMappings.Mappings);
                    userMappings.MappingType = testUserMappings.MappingType;
                }

                // Cell 0 holds the field name, cell 1 the mapped sheet column, cell 2 a constant
                // and cell 3 a function. Cell 0 is read with ToString, so every row needs a field
                // name.
                foreach (DataGridViewRow dgRow in dataGridViewMapping.Rows)
                {
                    // Each listed field turns a column of "<None>" or an empty string into null,
                    // so the row stores an empty column mapping. Fields that are not listed go to
                    // default and keep their column, apart from the constant rule after the
                    // switch.
                    switch (dgRow.Cells[0].Value.ToString())
                    {
                        case "Name":
                            // Name is the only field here that prompts when it has no source. This
                            // branch handles a row where both the column and the constant are
                            // null.
                            if ((dgRow.Cells[1].Value == null) && (dgRow.Cells[2].Value == null))
                            {
                                // A value of 0 means the warning has not been answered with
                                // Ignore. After Ignore it is 1, and later rows and later calls
                                // skip the prompt and only clear the column.
                                if (m_CustomerNameIndex == 0)
                                {
                                    string message = "This  Name mapping can not left blank or None." + @"If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult diarelt = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    
                                    // The dialog result is compared by its enum name. Cancel ends
                                    // the whole save and resets the index, so the next attempt
                                    // prompts again. Ignore records the choice and lets the row be
                                    // stored with an empty column. Any other result falls through
                                    // and clears the column without setting the index.
                                    if (Convert.ToString(diarelt) == "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        dgRow.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(diarelt) == "Ignore")
                                    {
                                        m_CustomerNameIndex = 1;
                                        dgRow.Cells[1].Value = null;
                                    }
                                }
                                // The column is cleared on every path that stays in the method, so
                                // a Name row with no source is stored with an empty column entry.
                                dgRow.Cells[1].Value = null;
                            }
                            else if (dgRow.Cells[2].Value == null)
                            {
                                // Reached when a column is present but no constant. "<None>" or an
                                // empty column counts as no source and gets the same prompt and
                                // index handling as the branch above.
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string message = "This  Name mapping can not left blank or None." + @"If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult diarelt = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                        
                                        if (Convert.ToString(diarelt) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dgRow.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(diarelt) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            dgRow.Cells[1].Value = null;
                                        }
                                    }
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            else if (dgRow.Cells[2].Value.ToString() != string.Empty)
                            {
                                // A non-empty constant takes precedence over the column for Name.
                                // When the constant is an empty string rather than null, the row
                                // is left as it is.
                                dgRow.Cells[1].Value = null;
                            }
                            break;
                        // IsActive and the cases after it only normalize the column. A null column
                        // stays null and no prompt is shown.
                        case "IsActive":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ItemDesc":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "UnitOfMeasureSetFullName":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "IsPrintItemsInGroup":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ItemGroupLineItemFullName":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ItemGroupLineQuantity":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ItemGroupLineUnitOfMeasure":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    // This applies to every field, not only Name: any non-empty constant clears
                    // the column, so a row never saves both. For example, a row with column "Qty"
                    // and constant "5" stores an empty column entry and the constant "5".
                    if (dgRow.Cells[2].Value != null && dgRow.Cells[2].Value.ToString() != string.Empty)
                    {
                        dgRow.Cells[1].Value = null;
                    }
                    // Null cells are written as empty strings. Set replaces any value already
                    // stored under the field key, so entries copied from the selected mapping are
                    // overwritten row by row. Keys for fields that have no grid row keep their
                    // copied values.
                    userMappings.Mappings.Set(dgRow.Cells[0].Value.ToString(), dgRow.Cells[1].Value == null ? string.Empty : dgRow.Cells[1].Value.ToString());
                    userMappings.ConstantMappings.Set(dgRow.Cells[0].Value.ToString(), dgRow.Cells[2].Value == null ? string.Empty : dgRow.Cells[2].Value.ToString());
                    // A function of "<None>" is stored as an empty string, the same as no
                    // function.
                    userMappings.FunctionMappings.Set(dgRow.Cells[0].Value.ToString(), dgRow.Cells[3].Value == null ? string.Empty : dgRow.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dgRow.Cells[3].Value.ToString());

                    // Only null cells count as empty here, so a constant cell holding an empty
                    // string still adds "1". For example, rows with nothing, a column, and nothing
                    // give "010", which contains "1", so the save goes on.
                    if (dgRow.Cells[1].Value == null && dgRow.Cells[2].Value == null)
                    {
                        tempValueCheck += "0";
                    }
                    else
                    {
                        tempValueCheck += "1";
                    }
                }

                // If no row has a column or a constant, the string is all zeros and an information
                // message is shown instead of saving.
                if (tempValueCheck.Contains("1"))
                {
                    // In new mode the form's own name text box must hold non-blank text, even
                    // though the saved name comes from the dialog.
                    if (m_Mode == MappingMode.New)
                    {
                        if (textBoxMappingName.Text.Trim() == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }

                    #region Comparing with Existing mapping

                    if (MappingsList != null)
                    {
                        // MappingsList is scanned only up to its first null entry; entries after a
                        // null are not compared.
                        for (int i = 0; i < MappingsList.Length; i++)
                        {
                            if (MappingsList[i] == null)
                            {
                                break;
                            }
                            // Names are compared after lower-casing and trimming, so "Stock " and
                            // "stock" count as the same name and the save is refused.
                            if (MappingsList[i].ToString().ToLower().Trim() == newName.ToLower().Trim())
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }
                    #endregion

                    // The mapping records the import type selected at save time.
                    userMappings.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    // Save runs only after every check above has passed. The next steps only
                    // update the form: flag records that a save happened, the combo gains the new
                    // name, and the message shows that name.
                    userMappings.Save();
                    flag = true;
                    comboBoxMappingNames.Items.Add(userMappings.Name);
                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), userMappings.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Follows the same flow as SaveAsItemGroupMapping, with a longer list of inventory fields
        /// that are only normalized and an extra check on the InventoryDate constant. It shares
        /// m_CustomerNameIndex with that method, so an Ignore given in either one suppresses the
        /// Name prompt in both.
        /// </summary>
        protected void SaveAsItemInventoryMapping()
        {
            // One character per row, as in the item-group method; the save depends on at least one
            // "1".
            string tempValueCheck = string.Empty;

            // Same guard as the item-group method: the first combo entry with a hidden name box
            // stops the save before any dialog.
            if (comboBoxMappingNames.SelectedIndex == 0 && textBoxMappingName.Visible == false)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            MessageMapping messageMapping = new MessageMapping();
            DialogResult dialogResult = messageMapping.ShowDialog();

            // Any dialog result other than OK leaves the grid and the mappings unchanged.
            if (dialogResult == DialogResult.OK)
            {
                string newName = messageMapping.mapName;

                // Check whether the colums names chosen in the grid exist in the Excel sheet.
                UserMappings testUserMappings = CommonUtilities.GetInstance().SelectedMapping;
                UserMappings userMappings = new UserMappings();

                // Get the Collection of column names from the Excel sheet.
                ExcellUtility excelObj = ExcellUtility.GetInstance();
                
                System.Collections.ObjectModel.Collection<string> columnCollection = ExcellUtility.GetInstance().GetColumnNames(this.TestSheetName);
                // The sheet check is skipped when either the selected mapping or the column list
                // is null. An empty grid leaves matching false and refuses the save.
                if (columnCollection != null && testUserMappings != null)
                {
                    bool matching = false;
                    // An empty mapped entry counts as a match. The loop stops at the first mapped
                    // name that is not a sheet column. For example, grid columns "A", "", "Z" against
                    // sheet columns A and B stop at "Z", and the save is refused.
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        if (GridColumn(i) != string.Empty)
                        {
                            // The match is exact and case-sensitive. The first mapped column
                            // missing from the sheet ends the loop with matching false.
                            matching = columnCollection.Contains(GridColumn(i));
                        }
                        else
                        {
                            matching = true;
                        }

                        if (!matching)
                        {
                            break;
                        }
                    }

                    if (!matching)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                userMappings.Name = messageMapping.mapName;
                if (testUserMappings != null)
                {
                    // The copied collection is what the row loop overwrites, so the selected
                    // mapping keeps its own entries.
                    userMappings.Mappings = new System.Collections.Specialized.NameValueCollection(testUserMappings.Mappings);
                    userMappings.MappingType = testUserMappings.MappingType;
                }

                foreach (DataGridViewRow dgRow in dataGridViewMapping.Rows)
                {
                    // The field name in cell 0 picks the case. It must equal a case label exactly
                    // for that row to be normalized.
                    switch (dgRow.Cells[0].Value.ToString())
                    {
                        case "Name":
                            // Same Name rule as for item groups: no column and no constant prompts
                            // once, unless an earlier Ignore already set the index to 1.
                            if ((dgRow.Cells[1].Value == null) && (dgRow.Cells[2].Value == null))
                            {
                                if (m_CustomerNameIndex == 0)
                                {
                                    string message = "This  Name mapping can not left blank or None." + @"If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult diarelt = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    
                                    // Cancel resets the index and returns. Rows handled before
                                    // this one keep the cell changes already made to them.
                                    if (Convert.ToString(diarelt) == "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        dgRow.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(diarelt) == "Ignore")
                                    {
                                        m_CustomerNameIndex = 1;
                                        dgRow.Cells[1].Value = null;
                                    }
                                }
                                dgRow.Cells[1].Value = null;
                            }
                            else if (dgRow.Cells[2].Value == null)
                            {
                                // A column of "<None>" or empty with no constant counts as no
                                // source and gets the same prompt.
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string message = "This  Name mapping can not left blank or None." + @"If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult diarelt = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(diarelt) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dgRow.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(diarelt) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            dgRow.Cells[1].Value = null;
                                        }
                                    }
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            else if (dgRow.Cells[2].Value.ToString() != string.Empty)
                            {
                                // A non-empty constant wins over the column.
                                dgRow.Cells[1].Value = null;
                            }
                            break;
                        // These cases only turn "<None>" or an empty column into null, with no
                        // prompt. A null column is left alone.
                        case "IsActive":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ParentFullName":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ManufacturerPartNumber":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "UnitOfMeasureSetFullName":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "IsTaxInclude":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesTaxCodeFullName":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesDesc":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesPrice":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "IncomeAccountFullName":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "PurchaseDesc":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "PurchaseCost":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "PurchaseTaxCodeFullName":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "COGSAccountFullName":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "PrefVendorFullName":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "AssetAccountFullName":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ReorderPoint":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        // The label is matched exactly as written, so only a grid row whose field
                        // name is spelled the same way is normalized here.
                        case "QuantityOnHead":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "TotalValue":
                            if (dgRow.Cells[1].Value != null)
                            {
                                if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dgRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        // InventoryDate is the only field whose constant is validated. A row with
                        // neither a column nor a constant skips the whole block. A null constant
                        // with a column present gets the usual "<None>" or empty normalization.
                        case "InventoryDate":
                            if ((dgRow.Cells[1].Value != null || dgRow.Cells[2].Value != null))
                            {
                                if (dgRow.Cells[2].Value == null)
                                {
                                    if (dgRow.Cells[1].Value.ToString() == "<None>" || dgRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dgRow.Cells[1].Value = null;
                                    }
                                }
                                else if (dgRow.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime dtNull = new DateTime();

                                    // TryParse reads the constant with the current culture first.
                                    // The day/month/four-digit-year pattern with the invariant
                                    // culture is tried only when that fails, so a constant passes
                                    // if either reading works.
                                    if (DateTime.TryParse(dgRow.Cells[2].Value.ToString(), out dtNull) == false)
                                    {
                                        bool valid = false;

                                        try
                                        {
                                            // ParseExact throws when the text does not fit the
                                            // pattern. The catch turns that into valid = false,
                                            // and the parsed value is discarded because only
                                            // whether it parses matters.
                                            DateTime.ParseExact(dgRow.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            valid = true;
                                        }
                                        catch
                                        {
                                            valid = false;
                                        }

                                        // When both readings fail, the warning shows the rejected
                                        // constant in its text.
                                        if (valid == false)
                                        {
                                            string message = "This InventoryDate constant value (" + dgRow.Cells[2].Value + ") is not valid for this mapping." + @"If you press cancel this record will not be added to QuickBooks." + @"If Ignore it will proceed.";
                                            DialogResult diarelt = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                            
                                            // Cancel clears both the column and the constant in
                                            // the grid and ends the save. Ignore clears only the
                                            // column, so the unparsed constant is still stored in
                                            // ConstantMappings.
                                            if (Convert.ToString(diarelt) == "Cancel")
                                            {
                                                dgRow.Cells[1].Value = null;
                                                dgRow.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(diarelt) == "Ignore")
                                            {
                                                dgRow.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                            }               
                            break;
                        default:
                            break;
                    }
                    // Same rule as for item groups: a non-empty constant clears the column for
                    // every field.
                    if (dgRow.Cells[2].Value != null && dgRow.Cells[2].Value.ToString() != string.Empty)
                    {
                        dgRow.Cells[1].Value = null;
                    }
                    // Null cells become empty strings. Set overwrites any entry copied from the
                    // selected mapping under the same field key.
                    userMappings.Mappings.Set(dgRow.Cells[0].Value.ToString(), dgRow.Cells[1].Value == null ? string.Empty : dgRow.Cells[1].Value.ToString());
                    userMappings.ConstantMappings.Set(dgRow.Cells[0].Value.ToString(), dgRow.Cells[2].Value == null ? string.Empty : dgRow.Cells[2].Value.ToString());
                    userMappings.FunctionMappings.Set(dgRow.Cells[0].Value.ToString(), dgRow.Cells[3].Value == null ? string.Empty : dgRow.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dgRow.Cells[3].Value.ToString());

                    // Only null cells count as empty, so a constant holding an empty string still
                    // marks the row with "1".
                    if (dgRow.Cells[1].Value == null && dgRow.Cells[2].Value == null)
                    {
                        tempValueCheck += "0";
                    }
                    else
                    {
                        tempValueCheck += "1";
                    }
                }

                // An all-zero string means no row has a source, and the mapping is not saved.
                if (tempValueCheck.Contains("1"))
                {
                    if (m_Mode == MappingMode.New)
                    {
                        // The new-mode check reads the form's text box, not the name from the
                        // dialog.
                        if (textBoxMappingName.Text.Trim() == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }

                    #region Comparing with Existing mapping

                    if (MappingsList != null)
                    {
                        // The scan stops at the first null entry in MappingsList.
                        for (int i = 0; i < MappingsList.Length; i++)
                        {
                            if (MappingsList[i] == null)
                            {
                                break;
                            }
                            // The comparison ignores case and surrounding spaces. A match refuses
                            // the save before anything is stored.
                            if (MappingsList[i].ToString().ToLower().Trim() == newName.ToLower().Trim())
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }
                    #endregion

                    userMappings.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    // Save is reached only after every check has passed. Afterwards the form sets
                    // flag, lists the new name and confirms it with the name filled in.
                    userMappings.Save();
                    flag = true;
                    comboBoxMappingNames.Items.Add(userMappings.Name);
                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), userMappings.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
        #endregion Private Members
    }
}

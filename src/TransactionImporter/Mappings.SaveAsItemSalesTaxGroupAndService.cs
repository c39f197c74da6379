/*
 * Builds a new named mapping from the rows of dataGridViewMapping and saves it, in one variant for
 * Item Sales Tax Group fields and one for Item Service fields. Each method passes the combo and
 * text-box gate and asks for a name through a modal MessageMapping dialog. When a mapping is
 * selected, it checks that each non-empty grid column exists in the test sheet. It then walks the
 * grid, normalizing cells and copying each row into the Mappings, ConstantMappings and
 * FunctionMappings collections of a fresh UserMappings, while building a "0"/"1" string that
 * records whether any row is mapped. The Item Service variant also sets twelve field flags and
 * prompts on conflicting field groups. Both methods refuse a blank name box in New mode and a name
 * already in MappingsList, then stamp the import type, save, set flag and add the name to
 * comboBoxMappingNames.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BriveVel;

namespace TransactionImporter
{
    public partial class Mappings : System.Windows.Forms.Form
    {
        /// <summary>
        /// This method saves the current grid as a new Item Sales Tax Group mapping under the name
        /// entered in the name dialog. It aborts on a missing sheet column, a cancelled Name
        /// prompt, a blank SaveAs name, or a duplicate name.
        /// </summary>
        protected void SaveAsItemSalesTaxGroupMapping()
        {
            // macNew starts empty and grows by one character per grid row in the save loop. When
            // the sheet check is skipped and the grid has no rows, it stays empty and the method
            // ends at the "nothing mapped" message.
            string macNew = string.Empty;

            // Index 0 of the combo box is treated as "no mapping chosen". The save is blocked
            // unless the name text box is visible.
            if ((comboBoxMappingNames.SelectedIndex == 0) && (!textBoxMappingName.Visible))
            {
                // The message text is looked up in MessageCodes by key, and the method returns
                // before the name dialog opens, so no grid cell is changed on this path.
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                return;
            }
            else
            {
                // MessageMapping is shown modally, so execution waits here until the user closes
                // it. mapName is read only afterwards and reflects what was entered in that
                // dialog.
                MessageMapping mapping = new MessageMapping();
                DialogResult result = mapping.ShowDialog();

                // The work proceeds only when the name dialog returns OK. Any other result ends
                // the method silently.
                if (result == DialogResult.OK)
                {
                    // currentMappingName is the value used in the duplicate-name scan near the
                    // end. currentmapNew.Name is assigned from the same mapName property, so the
                    // checked name and the saved name agree.
                    string currentMappingName = mapping.mapName;
                    // SelectedMapping may be null. The sheet column check is then skipped, and
                    // currentmapNew keeps whatever Mappings and MappingType its constructor
                    // provides.
                    UserMappings currentmapActual = CommonUtilities.GetInstance().SelectedMapping;

                    // currentmapNew is built in memory only. Every return before Save discards it,
                    // but changes the loop makes to grid cells stay on the form.
                    UserMappings currentmapNew = new UserMappings();

                    // GetInstance is called before the sheet's column names are read. Its effect
                    // is not visible here, so keep this call ahead of GetColumnNames.
                    GetInstance();

                    // The column names are requested for TestSheetName. A null result disables the
                    // whole column check, so the save can go ahead even when grid entries name
                    // columns the sheet lacks.
                    System.Collections.ObjectModel.Collection<string> columnnames = ExcellUtility.GetInstance().GetColumnNames(this.TestSheetName);

                    // The sheet check is skipped when the sheet returns no column list or no
                    // mapping is selected.
                    if (columnnames != null && currentmapActual != null)
                    {
                        // isallnamesequal holds only the result for the last entry checked, and
                        // the loop stops at the first grid column that is not in the sheet. If
                        // the grid has zero rows, the flag stays false and the save
                        // is refused.
                        bool isallnamesequal = false;

                        // The check walks row indexes and asks GridColumn for each one rather than
                        // reading the cells directly, so it tests whatever GridColumn reports for
                        // that index.
                        for (int index = 0; index < dataGridViewMapping.Rows.Count; index++)
                        {
                            // An empty entry stands for an unmapped field and counts as present.
                            // This way, only non-empty column names must exist in the sheet.
                            if (GridColumn(index) != string.Empty)
                            {
                                // Contains on Collection<string> uses default string equality,
                                // which is exact and case-sensitive. For example, a grid entry
                                // "Amount" is not found in a sheet whose header is "amount", and
                                // the save stops with MSG028.
                                isallnamesequal = columnnames.Contains(GridColumn(index));
                            }
                            else
                            {
                                isallnamesequal = true;
                            }

                            if (!isallnamesequal)
                            {
                                break;
                            }
                        }

                        // A false flag here means either a missing column was found or the grid
                        // has no rows. In both cases nothing has been written to the grid or to
                        // currentmapNew yet.
                        if (!isallnamesequal)
                        {
                            System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                            return;
                        }
                    }

                    // The new mapping takes its name from the dialog and, when a mapping is
                    // selected, starts from its column entries and type. The grid loop then
                    // overwrites entries per row.
                    currentmapNew.Name = mapping.mapName;
                    if (currentmapActual != null)
                    {
                        // The NameValueCollection copy constructor builds a separate collection
                        // with the same keys and values, so the Set calls below change only the
                        // new mapping. Keys of the selected mapping that have no grid row keep
                        // their old column values in the saved mapping. ConstantMappings and
                        // FunctionMappings are not copied here.
                        currentmapNew.Mappings = new System.Collections.Specialized.NameValueCollection(currentmapActual.Mappings);
                        currentmapNew.MappingType = currentmapActual.MappingType;
                    }

                    // The loop edits the grid cells themselves. Normalization done here stays
                    // visible on the form even when a later step stops the save, such as a blank
                    // name box, a duplicate name, or Cancel on the Name prompt.
                    foreach (DataGridViewRow dr in this.dataGridViewMapping.Rows)
                    {
                        // Only the listed field names get "<None>" normalization. Other rows pass
                        // through with their cell values as they are.
                        switch (dr.Cells[0].Value.ToString())
                        {
                            case "Name":

                                #region CheckName

                                // This branch covers a Name row with neither a column nor a
                                // constant. Unless Cancel returns, it ends with the column cell
                                // null and a break, so the row is stored with empty column and
                                // constant and adds "0" to macNew.
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {
                                    // m_CustomerNameIndex at 0 means the blank-Name prompt is
                                    // still due. Ignore sets it to 1, so later saves on this form
                                    // skip the prompt. The shown code sets it back to 0 only on
                                    // Cancel.
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        // The prompt text is a literal rather than a MessageCodes
                                        // entry. The same string appears in four places in this
                                        // document, and all four must be edited together.
                                        string strMessage = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult getMsgBoxResult = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Exclamation);
                                        // Cancel aborts the whole save with nothing stored. Ignore
                                        // lets the save continue with an empty Name column. Any
                                        // other result also continues, but without changing
                                        // m_CustomerNameIndex.
                                        if (Convert.ToString(getMsgBoxResult) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dr.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(getMsgBoxResult) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    dr.Cells[1].Value = null;
                                    break;
                                }
                                else
                                {
                                    // A non-empty constant takes precedence over a spreadsheet
                                    // column, so the column cell is cleared. A null or empty
                                    // constant leaves the column untouched. Note that the null
                                    // check on the column cell happens only in the else branch.
                                    if (dr.Cells[2].Value != null)
                                    {
                                        // When the constant cell holds an empty string, the column
                                        // cell is kept as it is, including a "<None>" selection,
                                        // because the "<None>" test below runs only when the
                                        // constant is null. Such a row is stored with "<None>" as
                                        // its column and counts as "1" in macNew.
                                        if (dr.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dr.Cells[1].Value = null;
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        // Cells[1] is dereferenced here without a null check. That
                                        // is only reached when Cells[2] is null, and the outer
                                        // condition has then already ruled out a null Cells[1].
                                        if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                        {
                                            // Same prompt rules as the branch above. A "<None>" or
                                            // empty Name column ends as null whether or not the
                                            // prompt is shown, so the row is stored unmapped.
                                            if (m_CustomerNameIndex == 0)
                                            {
                                                string strMessage = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult getMsgBoxResult = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(getMsgBoxResult) == "Cancel")
                                                {
                                                    m_CustomerNameIndex = 0;
                                                    dr.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(getMsgBoxResult) == "Ignore")
                                                {
                                                    m_CustomerNameIndex = 1;
                                                    dr.Cells[1].Value = null;
                                                }
                                            }
                                            dr.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                }

                                #endregion

                                // This is reached when the Name row has a real column value and a
                                // null constant. The column is kept unchanged, and the row counts
                                // as "1".
                                break;


                            case "IsActive":

                                #region CheckIsActive

                                // "<None>" and an empty string are both normalized to null. This
                                // makes the row save as an empty column and count as unmapped in
                                // macNew.
                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion

                                break;

                            case "ItemDesc":

                                #region CheckItemDesc

                                // The non-null test comes first so that ToString is never called
                                // on an empty cell. A null cell is already unmapped and needs no
                                // change.
                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion

                                break;

                            case "ItemSalesTaxFullName":

                                #region CheckItemSalesTaxFullName

                                // A row whose constant cell holds an empty string still counts as
                                // "1" after its column is normalized to null, because the macNew
                                // test only asks whether Cells[2] is null. For example,
                                // ItemSalesTaxFullName with "<None>" and constant "" adds "1".
                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion

                                break;
                        }

                        // This repeats the constant-over-column rule for every row, including rows
                        // whose key matches no case above. A row therefore never saves both a
                        // column and a constant.
                        if (dr.Cells[2].Value != null)
                        {
                            if (dr.Cells[2].Value.ToString() != string.Empty)
                            {
                                dr.Cells[1].Value = null;
                            }
                        }

                        // Each row is keyed by the field name in Cells[0]. Columns and constants
                        // are stored as empty strings when absent, and Cells[0] must never be null
                        // or ToString throws.
                        currentmapNew.Mappings.Set(dr.Cells[0].Value.ToString(), (dr.Cells[1].Value == null) ? string.Empty : dr.Cells[1].Value.ToString());
                        currentmapNew.ConstantMappings.Set(dr.Cells[0].Value.ToString(), (dr.Cells[2].Value == null) ? string.Empty : dr.Cells[2].Value.ToString());
                        // The function column also treats "<None>" as empty, unlike the column and
                        // constant values, which are normalized earlier.
                        currentmapNew.FunctionMappings.Set(dr.Cells[0].Value.ToString(), (dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dr.Cells[3].Value.ToString()));

                        // macNew gets one character per grid row: "1" when the row has a column or
                        // a constant, and "0" when it has neither. Only the presence of at least
                        // one "1" is tested later, so a grid with no mapped rows is never saved.
                        if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                        {
                            macNew = macNew + "0";
                        }
                        else
                        {
                            macNew = macNew + "1";
                        }
                    }
                    // For example, rows with Name set to a column, IsActive set to "<None>" and
                    // ItemDesc holding constant "X" build "101". Contains("1") is true, so the
                    // save continues. Only a string such as "000", or an empty one, leads to
                    // MSG035.
                    if (macNew.Contains("1"))
                    {
                        // In SaveAs mode the name text box must not be blank. The new mapping
                        // itself is named from the dialog's mapName, not from this text box.
                        if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                        {
                            // The text box is checked only in New mode. In other modes a blank box
                            // is accepted, since the stored name comes from the dialog.
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                            return;
                        }
                        // A null MappingsList means no duplicate-name check is made before Save.
                        if (MappingsList != null)
                        {
                            for (int i = 0; i < MappingsList.Length; i++)
                            {
                                // MappingsList may contain trailing null slots. The scan stops at
                                // the first null, so any name stored after a null slot is not
                                // compared.
                                if (MappingsList[i] == null)
                                    break;

                                // Names are compared case-insensitively after trimming. For
                                // example, " Tax Map" matches "tax map" and the save is refused.
                                if (MappingsList[i].ToString().ToLower().Trim() == currentMappingName.ToLower().Trim())
                                {
                                    // After this return, a new Save As attempt starts again from
                                    // the name dialog. m_CustomerNameIndex keeps any Ignore
                                    // answer, so the blank-Name prompt is not shown again.
                                    System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    return;
                                }
                            }
                        }
                        // The import type is stamped just before saving, so the stored mapping
                        // records whichever import type is selected at that moment.
                        currentmapNew.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();

                        // Save is reached only after every check has passed. Name, ImType and all
                        // three collections must be set before this call, because nothing is
                        // written to currentmapNew afterwards.
                        currentmapNew.Save();

                        // flag records that a mapping was saved during this form session.
                        flag = true;


                        // Adding the new name to the combo box lets it be selected right away
                        // without reloading the list.
                        comboBoxMappingNames.Items.Add(currentmapNew.Name);

                        // MSG007 is used as a format string, with the new mapping's name as its
                        // only argument.
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), currentmapNew.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // This is reached when every row was unmapped, meaning macNew has no "1".
                        // Nothing is saved in that case.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        /// This method saves the grid as a new Item Service mapping. It runs the same checks as
        /// SaveAsItemSalesTaxGroupMapping and then checks field-group conflicts before saving.
        /// </summary>
        protected void SaveAsItemServiceMapping()
        {
            // As in the sales tax group save, macNew collects one "0" or "1" per grid row. Here it
            // also gates the conflict prompts, which run only when it contains "1".
            string macNew = string.Empty;
            // These flags are 0 or 1. They are set to 1 only when the matching row ends up with a
            // column or a constant, and they drive the conflict checks after the loop.
            int isSalesOrPurchaseDesc = 0;
            int isSalesOrPurchasePrice = 0;
            int isSalesOrPurchasePricePercent = 0;
            int isSalesOrPurchaseAccountFullName = 0;
            // The eight SalesAndPurchase flags start here. res in the conflict check turns false
            // when at least one of the four SalesOrPurchase flags and at least one of these eight
            // are both 1.
            int isSalesAndPurchaseSalesDesc = 0;
            int isSalesAndPurchaseSalesPrice = 0;
            int isSalesAndPurchaseIncomeAccountFullName = 0;
            int isSalesAndPurchasePurchaseDesc = 0;
            int isSalesAndPurchasePurchaseCost = 0;
            int isSalesAndPurchasePurchaseTaxCodeFullName = 0;
            int isSalesAndPurchaseExpenseAccountFullName = 0;
            int isSalesAndPurchasePrefVendorFullName = 0;


            // This is the same entry gate as the sales tax group save. Index 0 with the name box
            // hidden shows TIMSG006 and returns before the name dialog opens.
            if ((comboBoxMappingNames.SelectedIndex == 0) && (!textBoxMappingName.Visible))
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                return;
            }
            else
            {
                // The dialog is modal. Any result other than OK skips everything that follows,
                // including the Name prompt and the conflict checks.
                MessageMapping mapping = new MessageMapping();
                DialogResult result = mapping.ShowDialog();

                if (result == DialogResult.OK)
                {
                    string currentMappingName = mapping.mapName;
                    // SelectedMapping can be null. The sheet column check and the copy of Mappings
                    // and MappingType are then both skipped.
                    UserMappings currentmapActual = CommonUtilities.GetInstance().SelectedMapping;

                    UserMappings currentmapNew = new UserMappings();

                    // GetInstance is called before GetColumnNames, in the same order as in the
                    // sales tax group save.
                    GetInstance();

                    System.Collections.ObjectModel.Collection<string> columnnames = ExcellUtility.GetInstance().GetColumnNames(this.TestSheetName);

                    // This uses the same sheet-column check as the sales tax group save. The last
                    // entry examined decides the result, and an empty grid is refused.
                    if (columnnames != null && currentmapActual != null)
                    {
                        bool isallnamesequal = false;

                        for (int index = 0; index < dataGridViewMapping.Rows.Count; index++)
                        {
                            if (GridColumn(index) != string.Empty)
                            {
                                // The match is exact and case-sensitive, as in the other method.
                                // One missing column stops the loop and the save.
                                isallnamesequal = columnnames.Contains(GridColumn(index));
                            }
                            else
                            {
                                isallnamesequal = true;
                            }

                            if (!isallnamesequal)
                            {
                                break;
                            }
                        }

                        if (!isallnamesequal)
                        {
                            // MSG028 ends the method before the grid is touched, so no cell
                            // changes are made and no flags are set on this path.
                            System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                            return;
                        }
                    }


                    currentmapNew.Name = mapping.mapName;
                    if (currentmapActual != null)
                    {
                        // Keys copied from the selected mapping that have no grid row keep their
                        // column values in the saved mapping. They set no conflict flag, because
                        // the flags are driven only by grid rows.
                        currentmapNew.Mappings = new System.Collections.Specialized.NameValueCollection(currentmapActual.Mappings);
                        currentmapNew.MappingType = currentmapActual.MappingType;
                    }

                
                    // Each row is normalized, stored and then flagged in a single pass. A row's
                    // flag therefore reflects its cell values after its own normalization and
                    // after the constant rule.
                    foreach (DataGridViewRow dr in this.dataGridViewMapping.Rows)
                    {
                        // Eighteen field names have case labels here. Rows with any other name
                        // skip normalization but still go through the constant rule, storage and
                        // the macNew test after the switch.
                        switch (dr.Cells[0].Value.ToString())
                        {
                            case "Name":

                                #region CheckName

                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {
                                    // This is the same blank-Name handling as in
                                    // SaveAsItemSalesTaxGroupMapping. Cancel stops the save, and
                                    // Ignore suppresses the prompt for later saves.
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string strMessage = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult getMsgBoxResult = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(getMsgBoxResult) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dr.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(getMsgBoxResult) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    dr.Cells[1].Value = null;
                                    break;
                                }
                                else
                                {
                                    // As in the other method, an empty-string constant keeps the
                                    // column cell as it is, including "<None>". Such a Name row is
                                    // stored with that text and counts as mapped.
                                    if (dr.Cells[2].Value != null)
                                    {
                                        if (dr.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dr.Cells[1].Value = null;
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                        {
                                            if (m_CustomerNameIndex == 0)
                                            {
                                                string strMessage = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult getMsgBoxResult = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(getMsgBoxResult) == "Cancel")
                                                {
                                                    m_CustomerNameIndex = 0;
                                                    dr.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(getMsgBoxResult) == "Ignore")
                                                {
                                                    m_CustomerNameIndex = 1;
                                                    dr.Cells[1].Value = null;
                                                }
                                            }
                                            dr.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                }

                                #endregion

                                // This is reached when the Name row has a real column value and no
                                // constant. The value is kept, and the row adds "1".
                                break;

                            case "IsActive":

                                #region CheckIsActive

                                // IsActive and the four cases after it (ParentFullName,
                                // UnitOfMeasureSetFullName, IsTaxInclude, SalesTaxCodeFullName)
                                // are normalized, but they set no conflict flag.
                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion

                                break;

                            case "ParentFullName":

                                #region CheckParentFullName

                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion

                                break;

                            case "UnitOfMeasureSetFullName":

                                #region CheckUnitOfMeasureSetFullName

                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion

                                break;

                            case "IsTaxInclude":

                                #region CheckIsTaxInclude

                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion

                                break;

                            case "SalesTaxCodeFullName":

                                #region CheckSalesTaxCodeFullName

                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion

                                break;

                            case "SalesOrPurchaseDesc":

                                #region CheckSalesOrPurchaseDesc

                                // For this and the other group fields, normalization decides the
                                // flag. A "<None>" column with a null constant adds "0" and leaves
                                // the flag at 0. A "<None>" column with an empty-string constant
                                // still sets the flag, because Cells[2] is non-null.
                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion

                                break;

                            case "SalesOrPurchasePrice":

                                #region CheckSalesOrPurchasePrice

                                // SalesOrPurchasePrice and SalesOrPurchasePricePercent are the
                                // pair tested by resTwo. That prompt appears only when both rows
                                // end with a column or a constant.
                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion

                                break;

                            case "SalesOrPurchasePricePercent":

                                #region CheckSalesOrPurchasePricePercent

                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion

                                break;


                            case "SalesOrPurchaseAccountFullName":

                                #region CheckSalesOrPurchaseAccountFullName

                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion

                                break;

                            // This is the first of the eight SalesAndPurchase rows. Mapping any
                            // one of them together with any SalesOrPurchase row makes res false.
                            case "SalesAndPurchaseSalesDesc":

                                #region CheckSalesAndPurchaseSalesDesc

                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion

                                break;

                            case "SalesAndPurchaseSalesPrice":

                                #region CheckSalesAndPurchaseSalesPrice

                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion
                                break;

                            case "SalesAndPurchaseIncomeAccountFullName":

                                #region CheckSalesAndPurchaseIncomeAccountFullName

                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion

                                break;

                            case "SalesAndPurchasePurchaseDesc":

                                #region CheckSalesAndPurchasePurchaseDesc

                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion

                                break;

                            case "SalesAndPurchasePurchaseCost":

                                #region CheckSalesAndPurchasePurchaseCost

                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion

                                break;

                            case "SalesAndPurchasePurchaseTaxCodeFullName":

                                #region CheckSalesAndPurchasePurchaseTaxCodeFullName

                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion

                                break;

                            case "SalesAndPurchaseExpenseAccountFullName":

                                #region CheckSalesAndPurchaseExpenseAccountFullName

                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion

                                break;

                            case "SalesAndPurchasePrefVendorFullName":

                                #region CheckSalesAndPurchasePrefVendorFullName

                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                #endregion

                                break;
                        }

                        // A non-empty constant clears the column cell before the row is stored and
                        // before the flags below are set.
                        if (dr.Cells[2].Value != null)
                        {
                            // For example, SalesOrPurchasePrice with column "Price" and constant
                            // "10" ends with a null column and constant "10". It is stored as a
                            // constant-only row and still sets isSalesOrPurchasePrice.
                            if (dr.Cells[2].Value.ToString() != string.Empty)
                            {
                                dr.Cells[1].Value = null;
                            }
                        }

                        // All three collections are filled before any conflict prompt.
                        // currentmapNew is written out only on the paths that reach Save, so a
                        // Cancel later discards these entries.
                        currentmapNew.Mappings.Set(dr.Cells[0].Value.ToString(), (dr.Cells[1].Value == null) ? string.Empty : dr.Cells[1].Value.ToString());
                        currentmapNew.ConstantMappings.Set(dr.Cells[0].Value.ToString(), (dr.Cells[2].Value == null) ? string.Empty : dr.Cells[2].Value.ToString());
                        currentmapNew.FunctionMappings.Set(dr.Cells[0].Value.ToString(), (dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dr.Cells[3].Value.ToString()));

                        // The flags set below are read after normalization and after a constant
                        // has cleared the column cell. A "<None>" selection therefore never counts
                        // as mapped, but a constant-only row does count.
                        if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                        {
                            macNew = macNew + "0";
                        }
                        else
                        {
                            macNew = macNew + "1";

                            // Only the twelve group fields set a flag. Name, IsActive and every
                            // other row affect only macNew.
                            switch (dr.Cells[0].Value.ToString())
                            {
                                case "SalesOrPurchaseDesc":
                                    isSalesOrPurchaseDesc = 1;
                                    break;

                                case "SalesOrPurchasePrice":
                                    isSalesOrPurchasePrice = 1;
                                    break;

                                case "SalesOrPurchasePricePercent":
                                    isSalesOrPurchasePricePercent = 1;
                                    break;

                                case "SalesOrPurchaseAccountFullName":
                                    isSalesOrPurchaseAccountFullName = 1;
                                    break;

                                case "SalesAndPurchaseSalesDesc":
                                    isSalesAndPurchaseSalesDesc = 1;
                                    break;

                                case "SalesAndPurchaseSalesPrice":
                                    isSalesAndPurchaseSalesPrice = 1;
                                    break;

                                case "SalesAndPurchaseIncomeAccountFullName":
                                    isSalesAndPurchaseIncomeAccountFullName = 1;
                                    break;

                                case "SalesAndPurchasePurchaseDesc":
                                    isSalesAndPurchasePurchaseDesc = 1;
                                    break;

                                case "SalesAndPurchasePurchaseCost":
                                    isSalesAndPurchasePurchaseCost = 1;
                                    break;

                                case "SalesAndPurchasePurchaseTaxCodeFullName":
                                    isSalesAndPurchasePurchaseTaxCodeFullName = 1;
                                    break;

                                case "SalesAndPurchaseExpenseAccountFullName":
                                    isSalesAndPurchaseExpenseAccountFullName = 1;
                                    break;

                                case "SalesAndPurchasePrefVendorFullName":
                                    isSalesAndPurchasePrefVendorFullName = 1;
                                    break;
                            }


                        }
                    }

                    // The group checks run only when at least one row is mapped. Otherwise the
                    // "nothing mapped" message is shown instead.
                    if (macNew.Contains("1"))
                    {
                        // res tracks the group conflict and resTwo the price pair conflict. Both
                        // start true and can only turn false. For example, mapping
                        // SalesOrPurchaseDesc and SalesAndPurchasePurchaseCost makes res false.
                        // Mapping both SalesOrPurchasePrice and SalesOrPurchasePricePercent makes
                        // resTwo false, whatever res is.
                        bool res = true;
                        bool resTwo = true;
                        if ((isSalesOrPurchaseDesc == 1) || (isSalesOrPurchasePrice == 1) || (isSalesOrPurchasePricePercent == 1) || (isSalesOrPurchaseAccountFullName == 1))
                        {
                            // The inner test needs at least one of the eight SalesAndPurchase
                            // flags. Mapping only SalesOrPurchase fields, or only SalesAndPurchase
                            // fields, keeps res true.
                            if ((isSalesAndPurchaseSalesDesc == 1) || (isSalesAndPurchaseSalesPrice == 1) || (isSalesAndPurchaseIncomeAccountFullName == 1)
                                || (isSalesAndPurchasePurchaseDesc == 1) || (isSalesAndPurchasePurchaseCost == 1) || (isSalesAndPurchasePurchaseTaxCodeFullName == 1) ||
                                (isSalesAndPurchaseExpenseAccountFullName == 1) || (isSalesAndPurchasePrefVendorFullName == 1))
                            {
                                res = false;
                            }
                        }

                        // resTwo is set independently of res, so the price pair conflict can occur
                        // with or without the group conflict.
                        if ((isSalesOrPurchasePrice == 1) && (isSalesOrPurchasePricePercent == 1))
                        {
                            resTwo = false;
                        }

                        // When both checks fail, the user is asked about each conflict in turn.
                        // Choosing Ignore on the first prompt leads straight to the second one,
                        // and nothing is saved unless the second prompt is also answered with
                        // Ignore.
                        if (!res)
                        {
                            string strMessage = "This Item Service mapping contains invalid mapping fields .Please either select SalesOrPurchase or SalesAndPurchase.If you have not selected SalesOrPurchase then select SalesAndPurchase. If you click Ignore it will proceed without changing mapping.";
                            // This prompt text is also a literal. The answer alone decides whether
                            // the method stops here or moves on toward a save.
                            DialogResult getMsgBoxResult = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Exclamation);
                            // The dialog result is compared by its enum name. Any answer other
                            // than Cancel or Ignore falls through both branches and leaves the
                            // method without saving and without any further message.
                            if (Convert.ToString(getMsgBoxResult) == "Cancel")
                            {
                                return;
                            }
                            else if (Convert.ToString(getMsgBoxResult) == "Ignore")
                            {
                                // When resTwo is still true, Ignore leads to the else branch
                                // below, which saves after this single prompt. The second prompt
                                // appears only when both conflicts are present.
                                if (!resTwo)
                                {
                                    strMessage = "This Item Service mapping contains invalid mapping fields .Please either select SalesOrPurchasePrice or SalesOrPurchasePricePercent.If you have not selected SalesOrPurchasePrice then select SalesOrPurchasePricePercent. If you click Ignore it will proceed without changing mapping.";
                                    getMsgBoxResult = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Exclamation);
                                    // On the second prompt, Cancel returns. Any answer other than
                                    // Cancel or Ignore also ends the method, with no save and no
                                    // further message.
                                    if (Convert.ToString(getMsgBoxResult) == "Cancel")
                                    {

                                        return;
                                    }
                                    else if (Convert.ToString(getMsgBoxResult) == "Ignore")
                                    {
                                        // This block, and the three copies below, repeat the save
                                        // steps used by SaveAsItemSalesTaxGroupMapping. Changes to
                                        // the name checks or the save order need to be made in
                                        // every copy.
                                        if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                                        {
                                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                                            return;
                                        }
                                        if (MappingsList != null)
                                        {
                                            for (int i = 0; i < MappingsList.Length; i++)
                                            {
                                                if (MappingsList[i] == null)
                                                    break;

                                                if (MappingsList[i].ToString().ToLower().Trim() == currentMappingName.ToLower().Trim())
                                                {
                                                    System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                                    return;
                                                }
                                            }
                                        }
                                        // In each of the four save copies, ImType is taken from
                                        // the import type selected at the moment just before Save.
                                        currentmapNew.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();

                                        currentmapNew.Save();

                                        // In every copy, flag is set only after Save has been
                                        // called.
                                        flag = true;


                                        comboBoxMappingNames.Items.Add(currentmapNew.Name);

                                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), currentmapNew.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        return;
                                    }
                                }
                                else
                                {
                                    // This is reached when res is false, the user chose Ignore and
                                    // resTwo is true. The group conflict is accepted, and the
                                    // mapping is saved with fields from both groups.
                                    if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                                        return;
                                    }
                                    if (MappingsList != null)
                                    {
                                        for (int i = 0; i < MappingsList.Length; i++)
                                        {
                                            if (MappingsList[i] == null)
                                                break;

                                            if (MappingsList[i].ToString().ToLower().Trim() == currentMappingName.ToLower().Trim())
                                            {
                                                System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                                return;
                                            }
                                        }
                                    }
                                    currentmapNew.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();

                                    // The mapping saved here holds exactly the collections built
                                    // in the loop. The Ignore answer changes none of its entries.
                                    currentmapNew.Save();

                                    flag = true;


                                    comboBoxMappingNames.Items.Add(currentmapNew.Name);

                                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), currentmapNew.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // This branch has no group conflict, but the price and price-percent
                            // conflict can still occur. Only Ignore lets the save continue.
                            if (!resTwo)
                            {
                                // This is reached only when res is true and resTwo is false: both
                                // price fields are mapped and no group conflict exists.
                                string strMessage = "This Item Service mapping contains invalid mapping fields .Please either select SalesOrPurchasePrice or SalesOrPurchasePricePercent.If you have not selected SalesOrPurchasePrice then select SalesOrPurchasePricePercent. If you click Ignore it will proceed without changing mapping.";
                                DialogResult getMsgBoxResult = CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Exclamation);
                                if (Convert.ToString(getMsgBoxResult) == "Cancel")
                                {
                                    return;
                                }
                                else if (Convert.ToString(getMsgBoxResult) == "Ignore")
                                {
                                    // Ignore here saves the mapping with both price fields kept as
                                    // they were stored in the loop.
                                    if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                                        return;
                                    }
                                    if (MappingsList != null)
                                    {
                                        for (int i = 0; i < MappingsList.Length; i++)
                                        {
                                            if (MappingsList[i] == null)
                                                break;

                                            if (MappingsList[i].ToString().ToLower().Trim() == currentMappingName.ToLower().Trim())
                                            {
                                                System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                                return;
                                            }
                                        }
                                    }
                                    currentmapNew.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();

                                    currentmapNew.Save();

                                    flag = true;


                                    comboBoxMappingNames.Items.Add(currentmapNew.Name);

                                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), currentmapNew.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }
                            }
                            else
                            {
                                // This is the path with no conflicts, where the mapping is saved
                                // without any extra prompt.
                                if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                                    return;
                                }
                                // The duplicate scan here is the same as in the other copies. It
                                // compares trimmed, lower-cased names and stops at the first null
                                // entry.
                                if (MappingsList != null)
                                {
                                    for (int i = 0; i < MappingsList.Length; i++)
                                    {
                                        if (MappingsList[i] == null)
                                            break;

                                        if (MappingsList[i].ToString().ToLower().Trim() == currentMappingName.ToLower().Trim())
                                        {
                                            System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                            return;
                                        }
                                    }
                                }
                                currentmapNew.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();

                                // This is the only save on the conflict-free path, reached with no
                                // prompt beyond the earlier name dialog.
                                currentmapNew.Save();

                                flag = true;


                                comboBoxMappingNames.Items.Add(currentmapNew.Name);

                                MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), currentmapNew.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);

                            }
                        }
                    }
                    else
                    {
                        // MSG035 is shown whenever macNew has no "1". This includes a grid with no
                        // rows when the sheet check was skipped. No conflict prompt appears in
                        // that case.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }
    }
}

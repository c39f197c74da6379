/*
 * Saves the item-discount field grid as a new named mapping, prompting for the name and then
 * checking that the chosen source columns exist in the sheet. It starts from the currently
 * selected mapping, cleans each grid row and writes its column, constant and function entries into
 * the new mapping. It refuses to save when no row is mapped, or when the name is blank in new mode
 * or already taken. It warns when both discount fields are mapped. Any Cancel, failed check or
 * non-OK dialog result returns without saving.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using BriveVel;
namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// Reads the selected mapping and import type from the shared CommonUtilities instance, so
        /// both should be set before this runs. Every exit is a plain return; the only visible
        /// results are the saved mapping, the flag field, the new combo entry and message boxes.
        /// </summary>
        protected void SaveAsItemDiscountMapping()
        {
            // Gets one character per grid row, '1' when the row has a column or constant and '0'
            // otherwise; rows Name, DiscountRate and DiscountRatePercent with only the first two
            // mapped give "110".
            string strMapState = string.Empty;
            // Set to 1 when the DiscountRate row ends up mapped; the percent flag below does the
            // same for its row, so the two can be tested together after the loop.
            int DiscountRateStatus = 0;
            int DiscountRatePercentStatus = 0;
            // When the first entry of the mapping list is selected and the name text box is
            // hidden, the save is refused before any dialog opens.
            if (comboBoxMappingNames.SelectedIndex == 0 && !textBoxMappingName.Visible)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return;
            }
            MessageMapping newCNDialog = new MessageMapping();

            // Any result other than OK skips everything below, so nothing is saved and no message
            // is shown.
            DialogResult newCNDialogResult = newCNDialog.ShowDialog();
            if (newCNDialogResult == DialogResult.OK)
            {
                string customername = newCNDialog.mapName;
                // When no mapping is selected, the column check below is skipped and the new
                // mapping gets no copied entries or type.
                UserMappings OriginalMap = CommonUtilities.GetInstance().SelectedMapping;
                UserMappings UserMap = new UserMappings();
                GetInstance();
                Collection<string> sourcecolumnList = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);

                // If either the sheet's header list or the selected mapping is null, the grid is
                // not checked against the sheet at all.
                if (sourcecolumnList != null && OriginalMap != null)
                {
                    bool isExist=false;
                    // Every non-empty source column chosen in the grid must exist in the
                    // sheet's header list, and an empty entry counts as present. The loop stops at
                    // the first missing column, so isExist then holds false. If the grid has no
                    // rows the loop never runs, isExist stays false, and the warning below is
                    // shown.
                    for ( int verListCount = 0; verListCount < dataGridViewMapping.Rows.Count; verListCount++)
                    {
                        if ( GridColumn(verListCount)!=string.Empty)
                            isExist = sourcecolumnList.Contains(GridColumn(verListCount));
                        else
                            isExist=true;

                     if(!isExist)
                     break;
                    }
                    
                    if (!isExist)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                        return;
                    }
                }

                // The new mapping takes the name from the dialog and the type of the selected
                // mapping, if any. Its column entries start from the selected mapping, if any, and
                // are then overwritten row by row from the grid.
                UserMap.Name = newCNDialog.mapName;
                if (OriginalMap != null)
                {
                    // The NameValueCollection copy constructor copies the entries, so the Set
                    // calls in the loop change only the new mapping and not the selected one.
                    UserMap.Mappings = new System.Collections.Specialized.NameValueCollection(OriginalMap.Mappings);
                    UserMap.MappingType = OriginalMap.MappingType;
                }
                foreach (DataGridViewRow r in dataGridViewMapping.Rows)
                {
                    // Cell 0 holds the target field name, cell 1 the chosen source column, cell 2
                    // a constant value and cell 3 a function entry; cell 0 is read as a string for
                    // every row.
                    switch (r.Cells[0].Value.ToString())
                    {
                        case "Name":
                            // Name row with neither a source column nor a constant.
                            if (r.Cells[1].Value == null && r.Cells[2].Value == null)
                            {
                                // The warning appears only while m_CustomerNameIndex is 0; Ignore
                                // sets it to 1 and only Cancel resets it, so after one Ignore
                                // later saves skip the prompt.
                                if (m_CustomerNameIndex == 0)
                                {
                                    string msg = "This Name mapping can not left blank or None." +
                                                 "If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    // Cancel abandons the whole save, not just this row, so rows
                                    // already processed are never stored.
                                    if (Convert.ToString(result)== "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        r.Cells[1].Value = null;
                                        return;
                                    }
                                    else
                                        if (Convert.ToString(result)== "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            r.Cells[1].Value = null;
                                        }
                                }
                                // With Ignore or any other answer the column cell is cleared, so
                                // Name is stored with an empty column and, lacking a constant,
                                // counts as unmapped.
                                r.Cells[1].Value = null;
                                break;
                            }
                            // Constant is null but a column cell exists, so Cells[1] is non-null
                            // here.
                            if (r.Cells[2].Value == null)
                            {
                                // A real column, anything but "<None>" or blank, is kept as the
                                // Name source without a prompt.
                                if (r.Cells[1].Value.ToString() != "<None>" && r.Cells[1].Value.ToString() != string.Empty)
                                {
                                    break;
                                }
                                if (m_CustomerNameIndex == 0)
                                {
                                    string msg = "This  Name mapping can not left blank or None." +
                                        "If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg,MessageBoxIcon.Warning);
                                    if (Convert.ToString(result)== "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        r.Cells[1].Value = null;
                                        return;
                                    }
                                    else
                                        if (Convert.ToString(result)== "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            r.Cells[1].Value = null;
                                        }
                                }
                                r.Cells[1].Value = null;
                                break;
                            }
                            // A non-empty constant wins over any column; an empty-string constant
                            // leaves the row unchanged.
                            if (r.Cells[2].Value.ToString() != string.Empty)
                            {
                                r.Cells[1].Value = null;
                                break;
                            }
                            break;
                        // For each of these fields a "<None>" or blank column becomes null, so it
                        // is stored as an empty string and the row counts as unmapped unless it
                        // has a constant.
                        case "IsActive":
                            if (r.Cells[1].Value != null)
                                if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    r.Cells[1].Value = null;
                            break;
                        case "ParentFullName":
                            if (r.Cells[1].Value != null)
                                if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    r.Cells[1].Value = null;
                            break;
                        case "ItemDesc":
                            if (r.Cells[1].Value != null)
                                if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    r.Cells[1].Value = null;
                            break;
                        case "SalesTaxCodeFullName":
                            if (r.Cells[1].Value != null)
                                if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    r.Cells[1].Value = null;
                            break;
                        case "DiscountRate":
                            if (r.Cells[1].Value != null)
                                if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    r.Cells[1].Value = null;
                            break;
                        case "DiscountRatePercent":
                            if (r.Cells[1].Value != null)
                                if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    r.Cells[1].Value = null;
                            break;
                        case "AccountFullName":
                            if (r.Cells[1].Value != null)
                            {
                                if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                {
                                    r.Cells[1].Value = null;
                                }
                            }
                            break;

                    }


                  //ALW-564 To Solve Import fixed value 

                    if (r.Cells[2].Value != null && r.Cells[2].Value.ToString() != string.Empty)
                    {
                        // For every row, not only those in the switch, a non-empty constant clears
                        // the column, so a field is never stored with both.
                        r.Cells[1].Value = null;
                    }

                    // Set replaces any value copied from the selected mapping under the same field
                    // name; a null column is written as an empty string.
                    UserMap.Mappings.Set(r.Cells[0].Value.ToString(), r.Cells[1].Value == null ? string.Empty : r.Cells[1].Value.ToString());
                    UserMap.ConstantMappings.Set(r.Cells[0].Value.ToString(), r.Cells[2].Value == null ? string.Empty : r.Cells[2].Value.ToString());
                    // A "<None>" function entry is stored as an empty string, the same as no
                    // entry.
                    UserMap.FunctionMappings.Set(r.Cells[0].Value.ToString(), r.Cells[3].Value == null || (r.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : r.Cells[3].Value.ToString());
                    // A row counts as unmapped only when column and constant are both null; a
                    // constant holding an empty string still appends "1".
                    if (r.Cells[1].Value == null && r.Cells[2].Value == null)
                        strMapState = strMapState + "0";
                    else
                    {
                        strMapState = strMapState + "1";
                        // Records which discount fields are mapped, so that mapping both can be
                        // caught after the loop.
                        switch (r.Cells[0].Value.ToString())
                        {
                            case "DiscountRate":
                                DiscountRateStatus = 1;
                                break;
                            case "DiscountRatePercent":
                                DiscountRatePercentStatus = 1;
                                break;

                        }
                    }
                }
                // At least one row is mapped; otherwise control goes to the information message at
                // the end.
                if (strMapState.Contains("1"))
                {
                    bool discountState = true;
                    // Mapping both DiscountRate and DiscountRatePercent is flagged; mapping only
                    // one, or neither, passes.
                    if (DiscountRateStatus == 1 && DiscountRatePercentStatus == 1)
                    {
                        discountState = false;
                    }
                    if (!discountState)
                    {
                        string msg = "This Item Discount mapping contains invalid mapping fields " +
                               ".Please either select DiscountRate or DiscountRatePercent.If you have not selected " +
                               "DiscountRate then select DiscountRatePercent. " +
                               "If you click Ignore it will proceed without changing mapping.";
                        
                        DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                        // Cancel returns unsaved, and so does any answer other than Ignore,
                        // through the final else.
                        if (Convert.ToString(result) == "Cancel")
                        {
                            return;
                        }
                        else
                            if (Convert.ToString(result) == "Ignore")
                            {
                                // Ignore keeps both discount fields and runs the same name checks
                                // and save steps as the normal path below.
                                if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK,
                                            MessageBoxIcon.Exclamation);
                                    return;
                                }

                                // The name search stops at the first null entry, so names after a
                                // null slot are not compared.
                                if (MappingsList != null)
                                {
                                    for (int index = 0; index < MappingsList.Length;  index++)
                                    {
                                        if (MappingsList[index] == null)
                                            break;
                                        else
                                        {
                                            // Both sides are trimmed and lower-cased, so "Disc A "
                                            // matches an existing "disc a" and the save is
                                            // refused.
                                            if (MappingsList[index].ToString().ToLower().Trim() == customername.ToLower().Trim())
                                            {
                                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK,
                                                              MessageBoxIcon.Warning);
                                                return;
                                            }
                                        }
                                    }
                                }

                                // The current import type is stamped on the mapping just before
                                // Save.
                                UserMap.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                                UserMap.Save();
                                // Set only after Save returns, marking that a mapping was added
                                // during this form's use.
                                flag = true;
                                // Adds the new name to the list so it can be chosen without
                                // reloading the form.
                                comboBoxMappingNames.Items.Add(UserMap.Name);
                                MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), UserMap.Name), "Zed Axis", MessageBoxButtons.OK,
                                           MessageBoxIcon.Information);
                                return;
                            }
                            else
                                return;
                    }
                    // Normal path when the discount fields are not both mapped: a new-mode form
                    // with a blank name text box cannot be saved.
                    if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                        return;
                    }
                    // Same duplicate-name search as on the Ignore path, stopping at the first null
                    // entry.
                    if (MappingsList != null)
                    {
                        for (int index = 0; index < MappingsList.Length;  index++)
                        {
                            if (MappingsList[index] == null)
                                break;
                            else
                            {
                                if (MappingsList[index].ToString().ToLower().Trim() == customername.ToLower().Trim())
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK,
                                                  MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }
                    }
                    // From here the save matches the Ignore path: stamp the import type, save, set
                    // the flag, list the name and confirm.
                    UserMap.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    UserMap.Save();
                    flag = true;
                    comboBoxMappingNames.Items.Add(UserMap.Name);
                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), UserMap.Name), "Zed Axis", MessageBoxButtons.OK,
                               MessageBoxIcon.Information);
                    return;
                }
                else
                {

                    // Reached when every row is unmapped, for example "000" for three rows;
                    // nothing is saved.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK,
                                           MessageBoxIcon.Information);

                }
            }
        }
    }
}

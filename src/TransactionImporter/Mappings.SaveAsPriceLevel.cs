/*
 * Saves the price level field mapping shown in the grid as a new named mapping. The name comes
 * from a MessageMapping dialog, and grid columns are checked against the sheet's column names
 * before anything else. Each grid row is then normalized and written into a copy of the selected
 * mapping: the field name is in cell 0, the mapped column in cell 1, the constant in cell 2 and
 * the function in cell 3. Name and ItemRefFullName must be mapped unless the user picks Ignore,
 * which sets m_CustomerNameIndex or m_AccountIndex to 1. The price fields must form an allowed
 * combination, or the user must choose Ignore, before the name checks, Save and the combo update
 * run.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

using BriveVel;

namespace TransactionImporter
{
    /// <summary>
    /// Mapping class to which performing mapping opertions
    /// </summary>
    public partial class Mappings : Form
    {
        #region Methods
        /// <summary>
        /// Saves the selected price level mapping under a new name
        /// </summary>
        protected void SaveAsPriceLevel()
        {
            // value gets one character per grid row: "1" if the row still has a column or constant
            // cell after normalization, "0" otherwise. It is only searched for a "1" later. The
            // three index locals are 0/1 flags that record whether CustomPrice, AdjustPercentage
            // and AdjustRelativeTo ended up mapped.
            string value = string.Empty;
            int customIndex = 0;
            int percentageIndex = 0;
            int relativeIndex = 0;
            // Get the Mapping List  -----
            if (comboBoxMappingNames.SelectedIndex == 0 && !textBoxMappingName.Visible)
            {
                // When the combo is on its first entry and the name text box is hidden, the method
                // reports an error and returns before the name dialog opens.
                MessageBox.Show(MessageCodes.GetValue("Weltevia Axis TIMSG006"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            MessageMapping mapping = new MessageMapping();
            // The new name is read from the dialog's mapName. Any result other than OK ends the
            // method without changes.
            DialogResult customerDialogResult = mapping.ShowDialog();
            if (customerDialogResult == DialogResult.OK)
            {
                string userMapping = mapping.mapName;
                // The selected mapping supplies the starting Mappings collection and MappingType.
                // When it is null, those are not copied and the column check below is skipped.
                UserMappings pobjUserMappings = CommonUtilities.GetInstance().SelectedMapping;
                UserMappings newUserMappings = new UserMappings();//Create list for saveas
                ExcellUtility objExcellUtility = ExcellUtility.GetInstance();

                // Every grid row whose GridColumn value is non-empty must name a column in the
                // sheet's column list; rows with an empty column count as found. The loop stops at
                // the first missing column, and the save is abandoned with a warning. The check
                // runs only when both the column list and the selected mapping exist.
                Collection<string> columnNames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                if (columnNames != null && pobjUserMappings != null)
                {
                    bool columnFound = false;

                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        if (GridColumn(i) != string.Empty)
                        {
                            columnFound = columnNames.Contains(GridColumn(i));
                        }
                        else
                        {
                            columnFound = true;
                        }
                        if (columnFound == false)
                        {
                            break;
                        }
                    }

                    if (columnFound == false)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG028"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                newUserMappings.Name = mapping.mapName;

                // The new mapping is given a copy of the selected mapping's collection and then
                // updated in place through Set.
                if (pobjUserMappings != null)
                {
                    newUserMappings.Mappings = new System.Collections.Specialized.NameValueCollection(pobjUserMappings.Mappings);
                    newUserMappings.MappingType = pobjUserMappings.MappingType;
                }


                // The switch first normalizes cell 1 for each known field. The shared constant
                // rule then applies, and all three cells are written into the new mapping, so
                // fields not listed in the switch are still stored.
                foreach (DataGridViewRow dataGridViewRow in dataGridViewMapping.Rows)
                {
                    switch (dataGridViewRow.Cells[0].Value.ToString())
                    {
                        case "Name":
                            // The conditional is true only when both the column cell and the
                            // constant cell are null. An unmapped Name prompts the user unless
                            // m_CustomerNameIndex is already 1. Cancel resets it to 0 and returns
                            // without saving anything. Ignore sets it to 1, so later checks skip
                            // the prompt. Any other result just continues, and in every case the
                            // column cell ends up null.
                            if (dataGridViewRow.Cells[1].Value == null?dataGridViewRow.Cells[2].Value == null:false)
                            {
                                if (m_CustomerNameIndex==0)
                                {
                                    string msg = "This Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    System.Windows.Forms.DialogResult value1= CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(value1)== "Cancel") 
                                    {
                                        m_CustomerNameIndex=0; //To check the count of >none< item-----
                                        dataGridViewRow.Cells[1].Value=null; //To ignore the field mapping-----
                                        return;
                                    }
                                    if (Convert.ToString(value1)=="Ignore")
                                    {
                                        m_CustomerNameIndex=1; //To check the count of >none< item-----
                                        dataGridViewRow.Cells[1].Value=null;
                                    }
                                }
                                dataGridViewRow.Cells[1].Value = null;
                            }
                            else if(dataGridViewRow.Cells[2].Value == null)
                            {
                               // This branch is reached when there is no constant, so cell 1 is
                               // non-null here because the both-null case was caught above. The
                               // placeholder "<None>" or an empty string counts as unmapped and
                               // goes through the same prompt.
                               if(dataGridViewRow.Cells[1].Value.ToString() == "<None>" || dataGridViewRow.Cells[1].Value.ToString()==string.Empty)
                               {
                                   if (m_CustomerNameIndex == 0)
                                   {
                                       string msg = "This Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                       System.Windows.Forms.DialogResult value1 = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                       if (Convert.ToString(value1) == "Cancel")
                                       {
                                           m_CustomerNameIndex = 0; //To check the count of >none< item-----
                                           dataGridViewRow.Cells[1].Value = null; //To Igonre the field mapping-----
                                           return;
                                       }
                                       if (Convert.ToString(value1) == "Ignore")
                                       {
                                           m_CustomerNameIndex = 1; //To check the count of >none< item-----
                                           dataGridViewRow.Cells[1].Value = null;
                                       }
                                   }
                                   dataGridViewRow.Cells[1].Value = null;
                               }
                            }
                            else if (dataGridViewRow.Cells[2].Value.ToString()!=string.Empty)
                            {     
                                // A non-empty constant takes precedence over any column, so the
                                // column cell is cleared.
                                dataGridViewRow.Cells[1].Value = null;
                            }
                          break;
                        case "ItemRefFullName":
                            // ItemRefFullName gets the same required-field handling as Name, with
                            // m_AccountIndex recording an Ignore choice.
                            if (dataGridViewRow.Cells[1].Value == null ? dataGridViewRow.Cells[2].Value == null : false)
                            {
                                if (m_AccountIndex == 0)
                                {

                                    string msg = "This ItemRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    System.Windows.Forms.DialogResult value1 = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(value1) == "Cancel")
                                    {
                                        m_AccountIndex = 0; //To check the count of >none< item-----
                                        dataGridViewRow.Cells[1].Value = null; //To ignore the field mapping-----
                                        return;
                                    }
                                    if (Convert.ToString(value1) == "Ignore")
                                    {
                                        m_AccountIndex = 1; //To check the count of >none< item-----
                                        dataGridViewRow.Cells[1].Value = null;
                                    }
                                }
                                dataGridViewRow.Cells[1].Value = null;
                            }
                            else if (dataGridViewRow.Cells[2].Value == null)
                            {
                                if (dataGridViewRow.Cells[1].Value.ToString() == "<None>" || dataGridViewRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    if (m_AccountIndex == 0)
                                    {
                                        string msg = "This ItemRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        System.Windows.Forms.DialogResult value1 = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(value1) == "Cancel")
                                        {
                                            m_AccountIndex = 0; //To check the count of >none< item-----
                                            dataGridViewRow.Cells[1].Value = null; //To ignore the field mapping-----
                                            return;
                                        }
                                        if (Convert.ToString(value1) == "Ignore")
                                        {
                                            m_AccountIndex = 1; //To check the count of >none< item-----
                                            dataGridViewRow.Cells[1].Value = null;
                                        }
                                    }
                                    dataGridViewRow.Cells[1].Value = null;
                                }
                            }
                            else if (dataGridViewRow.Cells[2].Value.ToString() != string.Empty)
                            {
                                dataGridViewRow.Cells[1].Value = null;
                            }
                       
                     break;
                        case "CustomPrice":
                            // For the optional price fields, only the placeholder "<None>" or an
                            // empty column is turned into null. A null cell is left as it is, and
                            // no prompt is shown.
                            if (dataGridViewRow.Cells[1].Value!=null?(dataGridViewRow.Cells[1].Value.ToString() == "<None>" || dataGridViewRow.Cells[1].Value.ToString() == string.Empty):false)
                            {
                                dataGridViewRow.Cells[1].Value = null;
                            }
                            break;
                        case "AdjustPercentage":
                            if (dataGridViewRow.Cells[1].Value != null ? (dataGridViewRow.Cells[1].Value.ToString() == "<None>" || dataGridViewRow.Cells[1].Value.ToString() == string.Empty) : false)
                            {
                                dataGridViewRow.Cells[1].Value = null;
                            }
                            break;
                        case "AdjustRelativeTo":
                            if (dataGridViewRow.Cells[1].Value != null ? (dataGridViewRow.Cells[1].Value.ToString() == "<None>" || dataGridViewRow.Cells[1].Value.ToString() == string.Empty) : false)
                            {
                                dataGridViewRow.Cells[1].Value = null;
                            }
                            break;
                        case "CurrencyRefFullName":
                            // CurrencyRefFullName is optional and is normalized the same way as
                            // the price fields.
                            if (dataGridViewRow.Cells[1].Value!= null)
                            {
                                if (dataGridViewRow.Cells[1].Value.ToString() == "<None>" || dataGridViewRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataGridViewRow.Cells[1].Value = null;
                                }
                            }
                            break;
                    }

                    // This rule applies to every row, including fields not listed in the switch.
                    // When a non-empty constant is present, the column mapping is dropped, so a
                    // row is never stored with both a non-empty column and a non-empty constant.
                    if(dataGridViewRow.Cells[2].Value!=null && dataGridViewRow.Cells[2].Value.ToString()!=string.Empty)
                    {
                        dataGridViewRow.Cells[1].Value = null;
                    }

                    // Set replaces any value the copied collection already holds for the field, or
                    // adds it, so every grid row overwrites its key. Null cells are stored as
                    // empty strings, and a "<None>" function is stored as empty.
                    newUserMappings.Mappings.Set(dataGridViewRow.Cells[0].Value.ToString(), dataGridViewRow.Cells[1].Value == null ? string.Empty : dataGridViewRow.Cells[1].Value.ToString());
                    newUserMappings.ConstantMappings.Set(dataGridViewRow.Cells[0].Value.ToString(), dataGridViewRow.Cells[2].Value == null ? string.Empty : dataGridViewRow.Cells[2].Value.ToString());
                    newUserMappings.FunctionMappings.Set(dataGridViewRow.Cells[0].Value.ToString(), dataGridViewRow.Cells[3].Value == null || dataGridViewRow.Cells[3].Value.ToString().Equals("<None>")? string.Empty : dataGridViewRow.Cells[3].Value.ToString());

                    // A row adds "0" only when both the column and constant cells are null; a
                    // non-null constant counts even when it is an empty string. For example, with
                    // no constants, a grid with Name mapped, ItemRefFullName ignored and
                    // CustomPrice mapped gives "101", and customIndex becomes 1.
                    if (dataGridViewRow.Cells[1].Value == null && dataGridViewRow.Cells[2].Value == null)
                    {
                        value += "0";
                    }
                    else
                    {
                        value += "1"; 
                        switch (dataGridViewRow.Cells[0].Value.ToString())
                        {
                            case "CustomPrice":
                                customIndex = 1;
                                break;
                            case "AdjustPercentage":
                                percentageIndex = 1;
                                break;
                            case "AdjustRelativeTo":
                                relativeIndex = 1;
                                break;
                        }
                    }
                }
                // At least one row must have a column or constant. Otherwise the information
                // message at the end is shown and nothing is saved.
                if (value.Contains("1"))
                {
                    // When Mappings is empty, the method ends with no save and no message.
                    if (newUserMappings.Mappings.Count != 0)
                    {
                        bool isValid = true;
                        // The allowed combinations are CustomPrice alone, AdjustPercentage with
                        // AdjustRelativeTo and no CustomPrice, or none of the three. For example,
                        // custom 0, percentage 1, relative 0 fails the last test because the two
                        // adjust flags differ. Custom 1 with either adjust flag fails one of the
                        // earlier tests.
                        if (customIndex == 1 && percentageIndex == 1 && relativeIndex == 1)
                        {
                            isValid = false;
                        }
                        else if (customIndex == 1 && percentageIndex == 1)
                        {
                            isValid = false;
                        }
                        else if (customIndex == 1 && relativeIndex == 1)
                        {
                            isValid = false;
                        }
                        else if (relativeIndex != percentageIndex)
                        {
                            isValid = false;
                        }
                        if (isValid)
                        {
                            // In New mode the name text box must not be blank; otherwise a warning
                            // is shown and nothing is saved.
                            if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG017"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                           
                            // The new name is compared with existing names case-insensitively and
                            // with surrounding spaces trimmed. The scan stops at the first null
                            // entry, so names after it are not compared. A match shows a warning
                            // and returns without saving.
                            if (MappingsList != null)
                            {
                                for (int i = 0; i < MappingsList.Length; i++)
                                {
                                    if (MappingsList[i] == null)
                                        break;
                                    if (MappingsList[i].ToString().ToLower().Trim() == userMapping.ToLower().Trim())
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG026"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                            }
                            
                            // The selected import type is stored on the mapping before Save. After
                            // saving, flag is set, the name is added to the combo, and a success
                            // message shows the name.
                            newUserMappings.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                            newUserMappings.Save();
                            flag = true;
                            comboBoxMappingNames.Items.Add(newUserMappings.Name);

                            MessageBox.Show(string.Format(MessageCodes.GetValue("Weltevia Axis MSG007"), newUserMappings.Name), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            // When the combination is invalid, the user can still save. Cancel
                            // returns. Ignore runs the same blank-name and duplicate-name checks
                            // and the same save as the valid path. Any other result leaves the
                            // method without saving.
                            string msg = "This PriceLevel mapping contains invalid mapping fields .Please either select CustomPrice or both (AdjustRelative and AdjustPercentage).If you have not selected CustomPrice then select AdjustRelative and AdjustPercentage.If you click Ignore it will proceed without changing mapping.";
                            System.Windows.Forms.DialogResult value1 = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                            if (Convert.ToString(value1)== "Cancel") 
                            {
                                return;
                            }
                            if (Convert.ToString(value1)=="Ignore")
                            {
                                if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG017"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                                if (MappingsList != null)
                                {
                                    for (int i = 0; i < MappingsList.Length; i++)
                                    {
                                        if (MappingsList[i] == null)
                                            break;
                                        if (MappingsList[i].ToString().ToLower().Trim() == userMapping.ToLower().Trim())
                                        {
                                            MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG026"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            return;
                                        }
                                    }
                     
                                }
                               
                                newUserMappings.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                                newUserMappings.Save();
                                flag = true;
                                comboBoxMappingNames.Items.Add(newUserMappings.Name);

                                MessageBox.Show(string.Format(MessageCodes.GetValue("Weltevia Axis MSG007"), newUserMappings.Name), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                    }
                }
                else
                {
                    // This message is shown when every row produced "0", meaning no field had a
                    // column or a constant.
                    MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG035"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
        #endregion
    }
}

/*
 * Saves the grid's current field mapping as a new named user mapping, built on a copy of the
 * selected mapping's entries and type. Before saving, it checks that every non-empty grid column
 * name exists in the test sheet. Each grid row becomes a column, constant and function entry keyed
 * by its first cell, and four custom-field rows prompt when left blank, where Cancel abandons the
 * save. The mapping is saved only if some row keeps a column or constant value and its name
 * matches no existing name, ignoring case and surrounding spaces. After saving, the name is added
 * to the combo box and `flag` is set.
 */
using System;
using System.Windows.Forms;
using BriveVel;
using System.Data;
using System.Collections.ObjectModel;
namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        protected void SaveAsCustomField()
        {
            // Collects one character per row, "0" when both the column and constant cells end up
            // null and "1" otherwise; for example, three rows giving "010" still allow the save.
            string strValue = string.Empty;
            // With the first entry selected and the name box hidden, the method shows an error and
            // stops before the name dialog opens.
            if (comboBoxMappingNames.SelectedIndex == 0 && textBoxMappingName.Visible == false)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            MessageMapping mappingMsg = new MessageMapping();
            // Any result other than OK leaves the method silently.
            DialogResult MsgResult = mappingMsg.ShowDialog();
            if (MsgResult == DialogResult.OK)
            {

               string newMapName= mappingMsg.mapName;
                UserMappings originalMappings = CommonUtilities.GetInstance().SelectedMapping;
                UserMappings newMappings = new UserMappings();
                GetInstance();
                Collection<string> columns = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
               
                // The sheet check is skipped when the sheet gives no column list or no mapping is
                // selected.
                if (columns != null && originalMappings!=null)
                {
                    bool colnameMatchFound = false;
                    // An empty grid column counts as a match, and the loop stops at the first
                    // missing name. If the grid has no rows, the flag stays false, so the warning
                    // below still shows.
                    for (int k = 0; k < dataGridViewMapping.Rows.Count; k++)
                    {
                        if (GridColumn(k) != string.Empty)
                        {
                            colnameMatchFound = columns.Contains(GridColumn(k));
                        }
                        else
                        {
                            colnameMatchFound = true;
                        }

                        if (!colnameMatchFound)
                        {
                            break;
                        }
                    }
                    if (!colnameMatchFound)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                // The new name comes from the dialog, not from the name text box.
                newMappings.Name = mappingMsg.mapName;                                                               
                if (originalMappings != null)
                {
                    // Copies the entries so that the `Set` calls below change only the new
                    // mapping, not `SelectedMapping`.
                    newMappings.Mappings = new System.Collections.Specialized.NameValueCollection(originalMappings.Mappings);
                    newMappings.MappingType = originalMappings.MappingType;
                }
                foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                {
                   
                    // The first cell names the field and serves as the key in all three
                    // collections.
                    switch (dr.Cells[0].Value.ToString())
                    {
                        case "DataExtName":
                        case "ListDataExtType":
                        case "FullName":
                        case "DataExtValue" :
                            {
                                // Neither a column nor a constant is set. Cancel resets
                                // `m_CustomerNameIndex` and abandons the save, while any other
                                // answer continues with an empty column.
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {
                                    string strMsgValue = "This " + dr.Cells[0].Value.ToString() + " mapping can not left blank or None.";
                                    DialogResult resultValue =  CommonUtilities.ShowMappingMessage(strMsgValue, MessageBoxIcon.Warning);
                                   if( Convert.ToString(resultValue)=="Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        dr.Cells[1].Value = null;

                                        return;
                                    }

                                     dr.Cells[1].Value = null;
                                }
                                else if (dr.Cells[2].Value == null)
                                {
                                    // A "<None>" or empty column with no constant prompts only
                                    // while `m_CustomerNameIndex` is 0. In every case the column
                                    // cell is cleared.
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            string strMsgValue = "This " + dr.Cells[0].Value.ToString() + " mapping can not left blank or None.";
                                            DialogResult resultValue = CommonUtilities.ShowMappingMessage(strMsgValue, MessageBoxIcon.Warning);
                                            if (Convert.ToString(resultValue) == "Cancel")
                                            {
                                                m_CustomerNameIndex = 0;
                                                dr.Cells[1].Value = null;

                                                return;
                                            }
                                            
                                        }
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                else if (dr.Cells[2].Value.ToString() != string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                      
                    }
                    // This applies to every row: a non-empty constant clears the column cell, so
                    // only the constant is stored for that field.
                    if (dr.Cells[2].Value != null)
                    {
                        if (dr.Cells[2].Value.ToString() != string.Empty)
                        {
                            dr.Cells[1].Value = null;
                        }
                    }
                    // A null cell is stored as an empty string, and the same holds for the
                    // constant below.
                    newMappings.Mappings.Set(
                        dr.Cells[0].Value.ToString(), 
                        dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());

                    newMappings.ConstantMappings.Set(
                      dr.Cells[0].Value.ToString(),
                        dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                    // A "<None>" function is stored as an empty string, the same as no function.
                    newMappings.FunctionMappings.Set(
                   dr.Cells[0].Value.ToString(),
                  dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>")?string.Empty: dr.Cells[3].Value.ToString());


                    if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                    {
                        strValue += "0";
                    }
                    else
                    {
                        strValue += "1";
                    }
                }
                // If every row is "0", the MSG035 message shows and nothing is saved.
                if (strValue.Contains("1"))
                {
                    // In New mode, an empty name text box blocks the save, even though the name
                    // itself came from the dialog.
                    if ( m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                    { 
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                       
                    }
                    else
                    {
                        if (MappingsList != null)
                        {
                            // The scan stops at the first null slot, so names after it are not
                            // compared. Names are compared lowercased and trimmed, so "Sales "
                            // matches "sales".
                            for (int p = 0; p < MappingsList.Length; p++)
                            {
                                if (MappingsList[p] == null)
                                {
                                    break;
                                }

                                if (MappingsList[p].ToString().ToLower().Trim() == newMapName.ToLower().Trim())
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                    return;
                                }
                            }



                        }

                        // The current import type is recorded before `Save`. The combo box and
                        // `flag` are updated only after it returns.
                        newMappings.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                        newMappings.Save();
                        this.flag = true;
                        comboBoxMappingNames.Items.Add(newMappings.Name);
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), newMappings.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                
                }
            }
        }
    }
}

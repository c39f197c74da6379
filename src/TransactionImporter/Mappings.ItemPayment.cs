/*
 * Saves the field-to-column mapping edited in a grid for item payment imports. Depending on
 * m_Mode, it either updates the currently selected stored mapping or builds and stores a new one.
 * Each grid row is normalised so that a constant overrides a chosen column and a "<None>" or blank
 * column becomes empty, then written into the mapping's three collections. A string of one '0' or
 * '1' flag per row records whether anything was mapped, and the mapping is saved only if at least
 * one row is. On success the name is added to the combo box, flag is set and the form closes with
 * an OK result; every validation failure shows a message and leaves the form open.
 */
#region Using Directives
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Collections.ObjectModel;


using BriveVel;

#endregion Using Directives

namespace TransactionImporter {
    public partial class Mappings :Form {
        /// <summary>
        /// Both branches apply the same row normalisation; the edit branch also checks that chosen
        /// columns still exist in the sheet, and the new branch checks that the name is neither
        /// blank nor already taken. res is declared here because both branches build it.
        /// </summary>
        protected void SaveItemPaymentMapping() {
            string res = System.String.Empty;
            // In edit mode, index 0 of the mapping name list stands for no mapping chosen, so the
            // save is refused before any grid row is touched.
            if (this.m_Mode != MappingMode.New && this.comboBoxMappingNames.SelectedIndex == 0) {
                MessageBox.Show(MessageCodes.GetValue("Weltevia Axis TIMSG006"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return;
			}
            if (this.m_Mode != MappingMode.New) {
                UserMappings objMap = CommonUtilities.GetInstance().SelectedMapping;
				// With no selected mapping there is nothing to update, so the form closes with the
				// same OK result as a successful save.
				if(objMap==null) {
					this.DialogResult = DialogResult.OK;
					this.Close();
					return;
				}

				GetInstance();
				ExcellUtility objExcel= ExcellUtility.GetInstance();
                Collection<string> columnNames = objExcel.GetColumnNames(TestSheetName);

                if (columnNames != null && objMap != null) {
                    // The loop stops at the first row whose chosen column is not among the sheet's
                    // columns, and a row with no column chosen counts as present. With zero grid
                    // rows the loop never runs, hasColumn stays false and the save is refused.
                    bool hasColumn = false;
                    for (int i =0 ; i < dataGridViewMapping.Rows.Count ; i++) {
                        if(GridColumn(i) != string.Empty)
							hasColumn = columnNames.Contains(GridColumn(i));
                        else
							hasColumn= true;
                        if (!hasColumn)
                            break;
                    }
                    if (!hasColumn) {
                        MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG028"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
 
                // Cell 0 holds the field name, cell 1 the source column, cell 2 a constant and
                // cell 3 a function. Cell 0 must be non-null, because it is read with ToString
                // both in the switch and as the collection key.
                foreach ( DataGridViewRow row in dataGridViewMapping.Rows) {
                    //added code
                    switch (row.Cells[0].Value.ToString()) {
                        // Name is the only field whose unmapped state prompts the user. This case
                        // covers the state where neither a column nor a constant is present.
                        case "Name":
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null) {
                                // m_CustomerNameIndex 0 means the warning has not been dismissed
                                // with Ignore; while it stays 1, later saves skip the prompt and
                                // quietly store Name as unmapped.
                                if (m_CustomerNameIndex == 0) {
									string msg = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
									System.Windows.Forms.DialogResult nspcdialogResult = CommonUtilities.ShowMappingMessage(msg, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                   // Cancel abandons the whole save and leaves the form open. Save
                                   // is never reached, so rows already copied into objMap's
                                   // collections in this pass are not persisted by this call.
                                   if (Convert.ToString(nspcdialogResult) == "Cancel") {
										 m_CustomerNameIndex = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                   // Ignore lets the loop continue, so the Name row is stored with
                                   // an empty column and flagged '0'.
                                   if (Convert.ToString(nspcdialogResult) == "Ignore") {
                                        m_CustomerNameIndex = 1;
                                        row.Cells[1].Value = null;

                                    }
                                }
                                // Whatever the answer, the column is normalised to null so that it
                                // is stored as an empty string.
                                row.Cells[1].Value = null;
                            }                                
                            else if(row.Cells[2].Value == null ) {
                                // A constant cell that is null while the column holds the "<None>"
                                // placeholder or is blank is treated exactly like the unmapped
                                // case above, including the same prompt.
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) {
                                    if (m_CustomerNameIndex == 0) {
                                        string msg = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                       
                                        System.Windows.Forms.DialogResult dialogResult = CommonUtilities.ShowMappingMessage(msg, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(dialogResult) == "Cancel") {
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else
                                            if (Convert.ToString(dialogResult) == "Ignore") {
                                                m_CustomerNameIndex = 1;
                                                row.Cells[1].Value = null;

                                            }
                                    }
                                    row.Cells[1].Value = null;
                                }
                            }
                            else if (row.Cells[2].Value.ToString() != string.Empty)
                                row.Cells[1].Value = null;
                            break;
                        // The remaining listed fields never prompt; a "<None>" or blank column is
                        // only reset to null so that it is stored as empty and counts as unmapped.
                        case "IsActive":
                            if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) {
                                row.Cells[1].Value = null;
                               
                            }
                            break;
                        case "ItemDesc":
                            if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) {
                                row.Cells[1].Value = null;
                               
                            }
                            break;
                        case "DepositToAccountFullName":
                            if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) {
                                row.Cells[1].Value = null;
                                
                            }
                            break;
                        case "PaymentMethodFullName":
                            if (row.Cells[1].Value != null)
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) {
                                    row.Cells[1].Value = null;

                                }
                            break;

                    }
                    //end added code
                
                    if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
					row.Cells[1].Value = null;


                // After the check just above, a row keeps either a column or a constant, never
                // both. A null value is stored as an empty string, and a function left at "<None>"
                // is stored as empty too.
                objMap.Mappings.Set(row.Cells[0].Value.ToString(), (row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString()));
                objMap.ConstantMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString()));
				objMap.FunctionMappings.Set(row.Cells[0].Value.ToString(),(row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : row.Cells[3].Value.ToString()));
				
				// Appends one flag per row. For example, three rows where the first is unmapped,
				// the second has a column and the third a constant give "011". A constant cell
				// holding an empty string rather than null still counts as mapped.
				if(row.Cells[1].Value == null && 
						row.Cells[2].Value == null)
							res += "0";
				else
					res += "1";
                }

                // A single '1' is enough to save. A string of all '0's means nothing is mapped at
                // all.
                if (res.Contains("1")) {
                    objMap.Save();
                    flag = true;
                    // The trimmed text box name is added to the combo box even though this branch
                    // updates an existing mapping.
                    comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart(' ').TrimEnd(' ').Trim());
					MessageBox.Show(
						string.Format(MessageCodes.GetValue("Weltevia Axis MSG007"),objMap.Name), 
						MessageCodes.GetValue("ProductName"), 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Asterisk);
                }
                else {
					// When nothing is mapped, the edited mapping is not saved and the form stays
					// open.
					MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
                }
            }
            else
			{
                // The new mapping takes its name, import type and mapping type from the current
                // form state before any rows are copied in.
                UserMappings objMapping = new UserMappings();
                if (objMapping != null) {
                    objMapping.Name = textBoxMappingName.Text.Trim().TrimStart(' ').TrimEnd(' ');
                    objMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    objMapping.MappingType = this.ConnectedSoft;

                    // This loop applies the same per-row normalisation as the edit branch, but
                    // here there is no check that the chosen columns exist in the sheet.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows) {
                        //added code 
                        switch (row.Cells[0].Value.ToString()) {
                            case "Name":
                                if ((row.Cells[1].Value == null && row.Cells[2].Value == null)) {
                                    if (m_CustomerNameIndex == 0) {
                                        string msg = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                       
                                        System.Windows.Forms.DialogResult dialogResult = CommonUtilities.ShowMappingMessage(msg, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                        // Cancel returns before the name checks or Save run, so no
                                        // new mapping is stored.
                                        if (Convert.ToString(dialogResult) == "Cancel") {
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        // Ignore sets m_CustomerNameIndex to 1, so while it stays
                                        // 1 later saves store Name unmapped without asking.
                                        if (Convert.ToString(dialogResult) == "Ignore") {
                                            m_CustomerNameIndex = 1;
                                            row.Cells[1].Value = null;

                                        }

                                    }
                                    row.Cells[1].Value = null;
                                }

                                else if (row.Cells[2].Value == null) {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) {
                                        if (m_CustomerNameIndex == 0) {
                                            string msg = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                           
                                            System.Windows.Forms.DialogResult dialogResult = CommonUtilities.ShowMappingMessage(msg, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(dialogResult) == "Cancel") {
                                                 m_CustomerNameIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(dialogResult) == "Ignore") {
                                             m_CustomerNameIndex = 1;
                                                row.Cells[1].Value = null;

                                            }
                                        }
                                        row.Cells[1].Value = null;
                                    }
                                }
                                 else if (row.Cells[2].Value.ToString() != string.Empty)
                                    row.Cells[1].Value = null;
                                break;
                            // These fields only turn a placeholder or blank column into null,
                            // which stores an empty string.
                            case "IsActive":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) {
                                    row.Cells[1].Value = null;
                                  
                                }
                                break;
                            case "ItemDesc":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) {
                                    row.Cells[1].Value = null;
                                  
                                }
                                break;
                            case "DepositToAccountFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) {
                                    row.Cells[1].Value = null;
                                 
                                }
                                break;

                            case "PaymentMethodFullName":
                                if (row.Cells[1].Value != null )
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) {
                                            row.Cells[1].Value = null;

                                        }
                                break;
                                

                        }
                        //end added code

                        if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                            row.Cells[1].Value = null;


                        // The same storage rules as the edit branch: an empty string replaces
                        // null, and an empty function replaces "<None>".
                        objMapping.Mappings.Set(row.Cells[0].Value.ToString(), (row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString()));
                        objMapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString()));
						objMapping.FunctionMappings.Set(row.Cells[0].Value.ToString(),(row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : row.Cells[3].Value.ToString()));


                        // The same per-row flag as the edit branch; any '1' in res allows the new
                        // mapping to be saved.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
							res += "0";
						else
							res += "1";
					}

                    if (res.Contains("1")) {
                        // SelectedMapping is replaced before the name checks, so it already holds
                        // the new mapping even when a check below rejects the save.
                        CommonUtilities.GetInstance().SelectedMapping = objMapping;
                        // The name is checked only after every row has been processed, so a blank
                        // name is reported after any Name prompt has been answered.
                        if (this.textBoxMappingName.Text.Trim().TrimEnd(' ').TrimStart(' ') == string.Empty) {
                            MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG017"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            this.textBoxMappingName.Focus();
                            return;
                        }

                        if (this.MappingsList != null) {
                            // The list is treated as filled up to its first null entry, and names
                            // after a null are not compared.
                            for (int mappingListIndex = 0; mappingListIndex < this.MappingsList.Length; mappingListIndex++) {
                                if (this.MappingsList[mappingListIndex] == null)
									break;

                                // The comparison ignores case and surrounding spaces, so an
                                // existing " Payments" blocks a new name "payments ".
                                if (MappingsList[mappingListIndex].ToString().ToLower().TrimStart(' ').TrimEnd(' ').Trim() == this.textBoxMappingName.Text.ToLower().Trim().TrimEnd(' ').TrimStart(' ')) {
                                    MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG026"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    return;
                                }

                            }
                        }
                        // Save runs only when at least one field is mapped, the name is non-blank
                        // and the name is unused.
                        objMapping.Save();
                        flag = true;
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart(' ').TrimEnd(' ').Trim());
						MessageBox.Show(
							string.Format(MessageCodes.GetValue("Weltevia Axis MSG007"),objMapping.Name), 
							MessageCodes.GetValue("ProductName"), 
							MessageBoxButtons.OK, 
							MessageBoxIcon.Asterisk);
					}
                    else {
                        MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }
            }
            // Every failure path above returns early, so the form closes with OK only after a
            // mapping has been saved in either branch.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}

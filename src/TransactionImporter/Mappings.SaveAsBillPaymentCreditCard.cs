/*
 * Saves the mapping grid as a new named field mapping for credit-card bill payments. It first
 * refuses to save when no mapping is chosen, asks for a name in a dialog, and checks that every
 * grid column exists in the test sheet. It then walks the grid rows and tidies each row's column
 * cell (1) and constant cell (2) in place, prompting on the three required fields. After that it
 * copies the column, constant and function cells (3) into the new mapping. The mapping is saved
 * only if at least one row is set and the name is not a duplicate. The fields m_VendorNameIndex,
 * m_AccountIndex and m_TxnIdIndex persist between calls and control whether the required-field
 * prompts appear again.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BriveVel;
using EDI.Constant;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        #region Private Methods

        #region SaveAsBillPaymentCreditCard
        /// <summary>
        /// Save the Bill Payment as BillPaymentCreditCard Mapping
        /// </summary> 
        protected void SaveAsBillPaymentCreditCard()
        {
            // Builds up one character per grid row, '1' when the row has a column or constant and
            // '0' otherwise. For three rows where only the second is set, it ends as "010". Only a
            // "1" anywhere in it allows the save.
            string strBinValue = string.Empty;

            // With the first combo entry selected and no name box showing, there is nothing to
            // base a mapping on, so the method stops before opening any dialog.
            if (comboBoxMappingNames.SelectedIndex == 0 && textBoxMappingName.Visible == false)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            //For Saving new Mapping
            MessageMapping objMessageMapping = new MessageMapping();
            // Every later step depends on this dialog. If it closes with anything other than OK,
            // the method ends with no change to the grid or to the saved mappings.
            DialogResult dr = objMessageMapping.ShowDialog();
            if (dr == DialogResult.OK)
            {
                // The name is kept here for the case-insensitive duplicate check against
                // MappingsList near the end.
                string mapNameTemp = objMessageMapping.mapName;
                UserMappings selectedMappings = CommonUtilities.GetInstance().SelectedMapping;
                UserMappings objUserMappings = new UserMappings();
                GetInstance();

                // The sheet's current column names are read here so that the grid's column choices
                // can be checked against them.
                System.Collections.ObjectModel.Collection<string> excelColumns = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);

                #region Save mapings
                // The column check runs only when the sheet gave back a column list and a mapping
                // is currently selected. Otherwise the grid values are not checked against the
                // sheet.
                if (excelColumns != null)
                {
                    if (selectedMappings != null)
                    {
                        // This starts as false. With zero grid rows the loop never sets it, so an
                        // empty grid also gets MSG028 and returns.
                        bool bIsContain = false;
                        // Every column chosen in the grid must exist in the sheet.
                        // Empty entries count as present. The loop stops at the first missing
                        // column, and the save is refused with MSG028.
                        for (int iloopCount = 0; iloopCount < dataGridViewMapping.Rows.Count; iloopCount++)
                        {
                            if (GridColumn(iloopCount) != string.Empty)
                            {
                                bIsContain = excelColumns.Contains(GridColumn(iloopCount));
                            }
                            else
                                bIsContain = true;

                            if (!bIsContain)
                                break;
                        }
                        // The method returns here before any grid cell is changed or anything is
                        // saved.
                        if (!bIsContain)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                }

                // The name comes from the dialog, not from textBoxMappingName. That text box is
                // only checked for emptiness in New mode further down.
                objUserMappings.Name = objMessageMapping.mapName;

                // When a mapping is selected, the new mapping starts from its column collection and type.
                // The grid values below then overwrite its entries field by field.
                if (selectedMappings != null)
                {
                    // Set on a NameValueCollection replaces an existing key's value. So entries
                    // for field names that have no grid row keep the selected mapping's values in
                    // the saved result.
                    objUserMappings.Mappings = new System.Collections.Specialized.NameValueCollection(selectedMappings.Mappings);
                    objUserMappings.MappingType = selectedMappings.MappingType;
                }



                // The cases below change the grid cells themselves, not copies. If a Cancel return
                // happens partway through, the rows already handled stay changed on screen and
                // nothing is saved.
                foreach (DataGridViewRow dataGridViewRow in dataGridViewMapping.Rows)
                {
                    // Cell 0 holds the target field name. Any row whose field is not listed in a
                    // case goes straight to the shared handling after the switch.
                    switch (dataGridViewRow.Cells[0].Value.ToString())
                    {
                        case "PayeeEntityRefFullName":
                            {
                                // This is a required field. With no column and no constant it
                                // prompts only while m_VendorNameIndex is 0. Once the user picks
                                // Ignore, both-empty rows for this field pass silently on later
                                // saves while the flag stays 1.
                                if (dataGridViewRow.Cells[1].Value == null && dataGridViewRow.Cells[2].Value == null && m_VendorNameIndex == 0)
                                {
                                    string msg = "This PayeeEntitytRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult _DialogResult = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    // Cancel resets the flag, clears both cells and abandons the
                                    // whole save. Any result other than Cancel or Ignore continues
                                    // without changing the flag or the cells.
                                    if (Convert.ToString(_DialogResult) == "Cancel")
                                    {
                                        m_VendorNameIndex = 0;
                                        dataGridViewRow.Cells[1].Value = null;
                                        dataGridViewRow.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(_DialogResult) == "Ignore")
                                    {
                                        // Setting the flag to 1 stops this field's prompt on later
                                        // saves. The row is still saved, with an empty column
                                        // entry.
                                        m_VendorNameIndex = 1;
                                        dataGridViewRow.Cells[1].Value = null;

                                    }

                                }
                                else if (dataGridViewRow.Cells[1].Value == null)
                                {
                                    // A non-empty constant takes priority over a column choice.
                                    // Here the column cell is already null, so it just stays
                                    // empty.
                                    if (dataGridViewRow.Cells[2].Value != null && dataGridViewRow.Cells[2].Value.ToString() != string.Empty)
                                        dataGridViewRow.Cells[1].Value = null;

                                }
                                else if (dataGridViewRow.Cells[2].Value == null)
                                {
                                    // "<None>" and an empty string both mean no column was picked.
                                    // When there is also no constant, this counts as blank and
                                    // goes through the same prompt as above.
                                    if ((dataGridViewRow.Cells[1].Value.ToString() == "<None>") || (dataGridViewRow.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        if (m_VendorNameIndex == 0)
                                        {
                                            string msg = "This PayeeEntityRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult _DialogResult = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(_DialogResult) == "Cancel")
                                            {
                                                m_VendorNameIndex = 0;
                                                dataGridViewRow.Cells[1].Value = null;
                                                dataGridViewRow.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(_DialogResult) == "Ignore")
                                            {
                                                m_VendorNameIndex = 1;
                                                dataGridViewRow.Cells[1].Value = null;

                                            }
                                        }
                                        // The placeholder is cleared whether or not the prompt was
                                        // shown, so "<None>" is never written into the mapping.
                                        dataGridViewRow.Cells[1].Value = null;
                                    }
                                }
                                else if (dataGridViewRow.Cells[2].Value.ToString() != string.Empty)
                                    dataGridViewRow.Cells[1].Value = null;
                                // A row that has both a real column and a non-empty constant
                                // reaches the last else-if, which keeps the constant and drops the
                                // column.
                                break;
                            }
                        // For optional fields, a row with neither value is left alone. A "<None>"
                        // or empty column cell is turned into null so that it is saved as an empty
                        // string and counts as unset.
                        case "APAccountRefFullName":
                            {
                                if (dataGridViewRow.Cells[1].Value == null && dataGridViewRow.Cells[2].Value == null)
                                    break;
                                if (dataGridViewRow.Cells[1].Value != null && (dataGridViewRow.Cells[1].Value.ToString() == "<None>" || dataGridViewRow.Cells[1].Value.ToString() == string.Empty))
                                    dataGridViewRow.Cells[1].Value = null;
                                break;
                            }
                        // TxnDate is optional, but a constant value must parse as a date before it
                        // is accepted.
                        case "TxnDate":
                            {
                                if (dataGridViewRow.Cells[1].Value == null && dataGridViewRow.Cells[2].Value == null)
                                    break;
                                // Only a non-empty constant is checked. A null constant with a
                                // placeholder column falls to the else-if below and is simply
                                // cleared.
                                if (dataGridViewRow.Cells[2].Value != null && dataGridViewRow.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime dateDefault;
                                    // TryParse uses the current culture first. A value it accepts
                                    // is kept without any prompt.
                                    if (!DateTime.TryParse(dataGridViewRow.Cells[2].Value.ToString(), out dateDefault))
                                    {
                                        bool blnFormat = false;
                                        try
                                        {
                                            // As a fallback, the text is tried as day/month/year
                                            // with the invariant culture. A day-first value
                                            // rejected by a month-first current culture is still
                                            // accepted this way. Any exception just marks the
                                            // value as invalid.
                                            DateTime.ParseExact(dataGridViewRow.Cells[2].Value.ToString(),"dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                            blnFormat = true;
                                        }
                                        catch
                                        {
                                            blnFormat = false;
                                        }
                                        
                                        if (!blnFormat)
                                        {
                                            string msg = "This TxnDate constant value (" + dataGridViewRow.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult _DialogResult = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            // Cancel clears both cells and abandons the save.
                                            // Ignore clears only the column cell, so the unparsed
                                            // constant is still saved as the TxnDate constant.
                                            if (Convert.ToString(_DialogResult) == "Cancel")
                                            {
                                                dataGridViewRow.Cells[1].Value = null;
                                                dataGridViewRow.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(_DialogResult) == "Ignore")
                                            {
                                                dataGridViewRow.Cells[1].Value = null;
                                            }
                                        }
                                    }

                                }

                                else if (dataGridViewRow.Cells[2].Value == null && dataGridViewRow.Cells[1].Value != null && (dataGridViewRow.Cells[1].Value.ToString() == "<None>" || dataGridViewRow.Cells[1].Value.ToString() == string.Empty))
                                    dataGridViewRow.Cells[1].Value = null;



                                break;
                            }

                        // RefNumber, Memo, ExchangeRate, PaymentAmount, CreditTxnID, AppliedAmount
                        // and DiscountAmount all share the optional-field pattern described at
                        // APAccountRefFullName.
                        case "RefNumber":
                            {
                                if (dataGridViewRow.Cells[1].Value == null && dataGridViewRow.Cells[2].Value == null)
                                    break;
                                if (dataGridViewRow.Cells[1].Value != null && (dataGridViewRow.Cells[1].Value.ToString() == "<None>" || dataGridViewRow.Cells[1].Value.ToString() == string.Empty))
                                    dataGridViewRow.Cells[1].Value = null;
                                break;
                            }

                        // This required field follows the same prompt rules as
                        // PayeeEntityRefFullName, using m_AccountIndex as its once-ignored flag.
                        case "CreditCardAccountRefFullName":
                            {
                                // Both cells empty while m_AccountIndex is 0 triggers the prompt.
                                // Cancel aborts the whole save, and Ignore sets the flag so later
                                // saves skip the prompt.
                                if (dataGridViewRow.Cells[1].Value == null && dataGridViewRow.Cells[2].Value == null && m_AccountIndex == 0)
                                {
                                    string msg = "This CreditCardAccountRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult _DialogResult = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(_DialogResult) == "Cancel")
                                    {
                                        m_AccountIndex = 0;
                                        dataGridViewRow.Cells[1].Value = null;
                                        dataGridViewRow.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(_DialogResult) == "Ignore")
                                    {
                                        m_AccountIndex = 1;
                                        dataGridViewRow.Cells[1].Value = null;

                                    }
                                }
                             

                                else if (dataGridViewRow.Cells[1].Value == null)
                                {
                                    if (dataGridViewRow.Cells[2].Value != null && dataGridViewRow.Cells[2].Value.ToString() != string.Empty)
                                        dataGridViewRow.Cells[1].Value = null;

                                }
                                else if (dataGridViewRow.Cells[2].Value == null)
                                {
                                    // A placeholder column with no constant is treated as blank.
                                    // It prompts only while m_AccountIndex is 0 and is then always
                                    // cleared to null.
                                    if ((dataGridViewRow.Cells[1].Value.ToString() == "<None>") || (dataGridViewRow.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        if (m_AccountIndex == 0)
                                        {
                                            string msg = "This CreditCardAccountRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult _DialogResult = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(_DialogResult) == "Cancel")
                                            {
                                                m_AccountIndex = 0;
                                                dataGridViewRow.Cells[1].Value = null;
                                                dataGridViewRow.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(_DialogResult) == "Ignore")
                                            {
                                                m_AccountIndex = 1;
                                                dataGridViewRow.Cells[1].Value = null;

                                            }
                                        }
                                        dataGridViewRow.Cells[1].Value = null;
                                    }
                                }
                                else if (dataGridViewRow.Cells[2].Value.ToString() != string.Empty)
                                    dataGridViewRow.Cells[1].Value = null;
                                break;
                            }

                        case "Memo":
                            {
                                if (dataGridViewRow.Cells[1].Value == null && dataGridViewRow.Cells[2].Value == null)
                                    break;
                                if (dataGridViewRow.Cells[1].Value != null && (dataGridViewRow.Cells[1].Value.ToString() == "<None>" || dataGridViewRow.Cells[1].Value.ToString() == string.Empty))
                                    dataGridViewRow.Cells[1].Value = null;
                                break;
                            }
                        case "ExchangeRate":
                            {
                                if (dataGridViewRow.Cells[1].Value == null && dataGridViewRow.Cells[2].Value == null)
                                    break;
                                if (dataGridViewRow.Cells[1].Value != null && (dataGridViewRow.Cells[1].Value.ToString() == "<None>" || dataGridViewRow.Cells[1].Value.ToString() == string.Empty))
                                    dataGridViewRow.Cells[1].Value = null;

                                break;
                            }

                        // This required field follows the same prompt rules again, with
                        // m_TxnIdIndex as its flag.
                        case "AppliedToTxnID":
                            {
                                // Both cells empty while m_TxnIdIndex is 0 prompts the user.
                                // Cancel resets the flag, clears the row and returns without
                                // saving.
                                if (dataGridViewRow.Cells[1].Value == null && dataGridViewRow.Cells[2].Value == null && m_TxnIdIndex == 0)
                                {
                                    string msg = "This AppliedToTxnID mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult _DialogResult = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(_DialogResult) == "Cancel")
                                    {
                                        m_TxnIdIndex = 0;
                                        dataGridViewRow.Cells[1].Value = null;
                                        dataGridViewRow.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(_DialogResult) == "Ignore")
                                    {
                                        // After Ignore, empty AppliedToTxnID rows pass without a
                                        // prompt on later saves while the flag stays 1.
                                        m_TxnIdIndex = 1;
                                        dataGridViewRow.Cells[1].Value = null;

                                    }
                                }
                                

                                else if (dataGridViewRow.Cells[1].Value == null)
                                {
                                    if (dataGridViewRow.Cells[2].Value != null && dataGridViewRow.Cells[2].Value.ToString() != string.Empty)
                                        dataGridViewRow.Cells[1].Value = null;

                                }
                                else if (dataGridViewRow.Cells[2].Value == null)
                                {
                                    // "<None>" or an empty column with a null constant counts as
                                    // blank. The prompt appears only while m_TxnIdIndex is 0, and
                                    // the column cell is cleared either way.
                                    if ((dataGridViewRow.Cells[1].Value.ToString() == "<None>") || (dataGridViewRow.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        if (m_TxnIdIndex == 0)
                                        {
                                            string msg = "This AppliedToTxnID mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult _DialogResult = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(_DialogResult) == "Cancel")
                                            {
                                                m_TxnIdIndex = 0;
                                                dataGridViewRow.Cells[1].Value = null;
                                                dataGridViewRow.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(_DialogResult) == "Ignore")
                                            {
                                                m_TxnIdIndex = 1;
                                                dataGridViewRow.Cells[1].Value = null;

                                            }
                                        }
                                        dataGridViewRow.Cells[1].Value = null;
                                    }
                                }
                                else if (dataGridViewRow.Cells[2].Value.ToString() != string.Empty)
                                    dataGridViewRow.Cells[1].Value = null;
                                break;
                            }


                        case "PaymentAmount":
                            {
                                if (dataGridViewRow.Cells[1].Value == null && dataGridViewRow.Cells[2].Value == null)
                                    break;
                                if (dataGridViewRow.Cells[1].Value != null && (dataGridViewRow.Cells[1].Value.ToString() == "<None>" || dataGridViewRow.Cells[1].Value.ToString() == string.Empty))
                                    dataGridViewRow.Cells[1].Value = null;
                                break;
                            }


                        case "CreditTxnID":
                            {
                                if (dataGridViewRow.Cells[1].Value == null && dataGridViewRow.Cells[2].Value == null)
                                    break;
                                if (dataGridViewRow.Cells[1].Value != null && (dataGridViewRow.Cells[1].Value.ToString() == "<None>" || dataGridViewRow.Cells[1].Value.ToString() == string.Empty))
                                    dataGridViewRow.Cells[1].Value = null;
                                break;
                            }

                        case "AppliedAmount":
                            {
                                if (dataGridViewRow.Cells[1].Value == null && dataGridViewRow.Cells[2].Value == null)
                                    break;
                                if (dataGridViewRow.Cells[1].Value != null && (dataGridViewRow.Cells[1].Value.ToString() == "<None>" || dataGridViewRow.Cells[1].Value.ToString() == string.Empty))
                                    dataGridViewRow.Cells[1].Value = null;
                                break;
                            }

                        case "DiscountAmount":
                            {
                                if (dataGridViewRow.Cells[1].Value == null && dataGridViewRow.Cells[2].Value == null)
                                    break;
                                if (dataGridViewRow.Cells[1].Value != null && (dataGridViewRow.Cells[1].Value.ToString() == "<None>" || dataGridViewRow.Cells[1].Value.ToString() == string.Empty))
                                    dataGridViewRow.Cells[1].Value = null;
                                break;
                            }
                        // Unlike the other optional cases, there is no early exit on both-empty.
                        // Only the column placeholder is cleared.
                        case "DiscountAccountRefFullName":
                            {
                                if (dataGridViewRow.Cells[1].Value != null)
                                {
                                    if (dataGridViewRow.Cells[1].Value.ToString() == "<None>" || dataGridViewRow.Cells[1].Value.ToString() == string.Empty)
                                        dataGridViewRow.Cells[1].Value = null;
                                }
                                break;

                            }

                        default:
                            break;
                    }
                    // This applies to every row, including default ones. Any non-empty constant
                    // wins over a column choice, so a row never saves both.
                    if (dataGridViewRow.Cells[2].Value != null && dataGridViewRow.Cells[2].Value.ToString() != string.Empty)
                    {
                        dataGridViewRow.Cells[1].Value = null;
                    }
                     // A null column cell is stored as an empty string, so every grid row writes a
                     // key into Mappings even when it is unset.
                     objUserMappings.Mappings.Set(dataGridViewRow.Cells[0].Value.ToString(), dataGridViewRow.Cells[1].Value == null ? string.Empty : dataGridViewRow.Cells[1].Value.ToString());

                    //Save Constant Mapping
                    objUserMappings.ConstantMappings.Set(dataGridViewRow.Cells[0].Value.ToString(), dataGridViewRow.Cells[2].Value == null ? string.Empty : dataGridViewRow.Cells[2].Value.ToString());



                    // The function cell's "<None>" placeholder and a null value are both stored as
                    // an empty string.
                    objUserMappings.FunctionMappings.Set(dataGridViewRow.Cells[0].Value.ToString(), dataGridViewRow.Cells[3].Value == null ? string.Empty : dataGridViewRow.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dataGridViewRow.Cells[3].Value.ToString());

                    // Only null cells count as unset here. After the switch, placeholders have
                    // been turned into null, so a row with only "<None>" adds '0'.
                    if (dataGridViewRow.Cells[1].Value == null && dataGridViewRow.Cells[2].Value == null)
                    {
                        strBinValue = strBinValue + "0";
                    }
                    else
                    {
                        strBinValue = strBinValue + "1";
                    }

                }
                // With no row carrying a column or constant, the user gets MSG035 and nothing is
                // saved.
                if (strBinValue.Contains("1"))
                {
                    // If Mappings holds no entries, this block is skipped and the method ends with
                    // no save and no message.
                    if (objUserMappings.Mappings.Count > 0)
                    {
                        // In New mode the visible name box must also hold text, even though the
                        // saved name comes from the dialog.
                        if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                        if (MappingsList != null)
                        {

                            // Names are compared trimmed and lowercased, so " Card Pay" matches
                            // "card pay" and gets MSG026.
                            for (int intCount = 0; intCount < MappingsList.Length; intCount++)
                            {
                                // The scan stops at the first null slot, so names stored after a
                                // null entry are not checked.
                                if (MappingsList[intCount] == null) break;
                                if (MappingsList[intCount].ToString().ToLower().Trim() == mapNameTemp.ToLower().Trim())
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }

                            }
                        }

                        

                        // Appending "" turns the selected import type into its string form, and a
                        // null gives an empty string.
                        objUserMappings.ImType = CommonUtilities.GetInstance().SelectedImportType + "";

                        // The mapping is written with its name, import type, column, constant and
                        // function entries, and the mapping type when one was copied from the
                        // selected mapping.
                        objUserMappings.Save();
                        // The shared flag is set only after a save, not when the method returns
                        // early.
                        flag = true;

                        //Add the new record in the mapping names list.
                        comboBoxMappingNames.Items.Add(objUserMappings.Name);

                        // MSG007 is used as a format string, with the saved mapping's name placed
                        // into it.
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), objUserMappings.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    }

                }
                else
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                #endregion




            }
        }
        #endregion
        #endregion
    }
}

/*
 * Saves the deposit mapping grid as a new named user mapping once the user names it in a
 * MessageMapping dialog. When both a sheet and a selected mapping are available, every mapped
 * column is first checked against the test sheet. Each grid row is then normalized in place:
 * "<None>" or empty column choices become null and a non-empty constant replaces the column
 * choice. TxnDate constants and the Amount, AccountRefFullName and DepositToAccountRefFullName
 * rows may prompt the user. The rows are written into a new UserMappings seeded from the selected
 * mapping, which is saved only if some row has a value and the name is free.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using BriveVel;
using EDI.Constant;
using System.Resources;
using System.Linq;
using System.Collections.ObjectModel;

namespace TransactionImporter
{
    public partial class Mappings
    {
        #region Events

        /// <summary>
        /// Save as deposit mappings
        /// </summary>
        protected void SaveAsDeposit()
        {
            // Collects one character per grid row, "1" when the row ends with a column or constant
            // value and "0" otherwise; later code only asks whether it contains a "1".
            string sArray = string.Empty;
            // With the first combo entry selected and the name textbox hidden, the method stops
            // before any dialog is shown or any cell is changed.
            if (comboBoxMappingNames.SelectedIndex == 0 && textBoxMappingName.Visible == false)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"),
                    "Zed Axis",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            MessageMapping message = new MessageMapping();

            // Only an OK result goes on; any other result leaves the grid and the saved mappings
            // untouched.
            DialogResult dialogResult = message.ShowDialog();

            if (dialogResult == DialogResult.OK)
            {
                string mappingName = message.mapName;

                // The currently selected mapping supplies the base Mappings collection and the
                // MappingType copied into the new mapping below.
                UserMappings objMappings = CommonUtilities.GetInstance().SelectedMapping;

                UserMappings objUserMappings = new UserMappings();
                GetInstance();

                // The test sheet's column names are read so that mapped columns can be checked
                // before anything in the grid is changed.
                Collection<string> sheetColumns = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);

                // If either the sheet columns or the selected mapping is null, the column check is
                // skipped and saving continues.
                if ((sheetColumns != null) && (objMappings != null))
                {
                    bool columnFound = false;
                    // An empty mapping counts as present. The loop stops at the first mapped
                    // column missing from the sheet, so columnFound is false only if some column is
                    // missing.
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        if (GridColumn(i) != string.Empty)
                        {
                            columnFound = sheetColumns.Contains(GridColumn(i));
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
                    // Reached only when a mapped column is absent from the sheet; the method
                    // returns before any grid cell is edited.
                    if (!columnFound)
                    {

                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"),
                                                 "Zed Axis",
                                                 MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        return;
                    }
                }

                // The dialog's name is used here and, through mappingName, again in the
                // duplicate-name check below.
                objUserMappings.Name = message.mapName;
                if (objMappings != null)
                {
                    // A new NameValueCollection is built from the selected mapping's entries, so
                    // the Set calls below change this copy, and keys with no grid row keep their
                    // copied values.
                    objUserMappings.Mappings = new System.Collections.Specialized.NameValueCollection(objMappings.Mappings);
                    objUserMappings.MappingType = objMappings.MappingType;
                }

                // Cell 1 holds the value stored in Mappings, cell 2 the one stored in
                // ConstantMappings and cell 3 the one stored in FunctionMappings. The loop edits
                // these cells in place, so the grid keeps normalized values even if a later row
                // cancels the save.
                foreach (DataGridViewRow dr in this.dataGridViewMapping.Rows)
                {
                    switch (dr.Cells[0].Value.ToString())
                    {
                        // Optional fields like this one only turn "<None>" or an empty string into
                        // null, which becomes an empty entry in Mappings; no prompt is shown.
                        case "ClassRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "PaymentMethodRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // A non-empty constant is validated as a date first; the column value is
                        // only normalized when the constant cell is null.
                        case "TxnDate":
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime dtDate = DateTime.MinValue;
                                        // TryParse uses the current culture; when it fails, the
                                        // exact day-first "dd/MM/yyyy" form is tried with the
                                        // invariant culture, so a day-first value is still
                                        // accepted under a month-first culture.
                                        if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dtDate))
                                        {
                                            bool parsed = false;
                                            try
                                            {
                                                // The parsed value is discarded; only whether
                                                // ParseExact throws decides the outcome.
                                                DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                parsed = true;
                                            }
                                            catch
                                            {
                                                parsed = false;
                                            }

                                            if (!parsed)
                                            {
                                                string strMsg = "This TxnDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";

                                                // Cancel clears both cells of this row and ends the
                                                // method without saving. Ignore clears only the
                                                // column cell and keeps the constant, which is still
                                                // stored in ConstantMappings. Any other answer
                                                // leaves the row as it is.
                                                DialogResult dlgRet = CommonUtilities.ShowMappingMessage(strMsg, MessageBoxIcon.Warning);
                                                if (Convert.ToString(dlgRet) == "Cancel")
                                                {
                                                    dr.Cells[1].Value = null;
                                                    dr.Cells[2].Value = null;
                                                    return;
                                                }
                                                if (Convert.ToString(dlgRet) == "Ignore")
                                                {
                                                    dr.Cells[1].Value = null;
                                                    // This break leaves the switch, not the row loop, so
                                                    // the row is still written to the collections below.
                                                    break;
                                                }
                                            }
                                        }

                                    }
                                }
                                else if (dr.Cells[1].Value != null)
                                {
                                    // Without a constant cell, only "<None>" or an empty string is
                                    // turned into null; any other column value is kept.
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                            }

                            break;
                        // Amount, AccountRefFullName and DepositToAccountRefFullName share one
                        // shape: a non-empty constant wins over the column, and a null, empty or
                        // "<None>" column prompts unless the row's flag field is already 1.
                        case "Amount":
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                // When cell 2 holds an empty string rather than null, neither
                                // inner branch runs, so the column cell is kept and no prompt
                                // appears for this row.
                                if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        // Matches the general rule after the switch that a
                                        // non-empty constant clears the column choice.
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                else if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        // m_AmountIndex stays 0 until the user answers Ignore; it
                                        // then stays 1, so later calls on this form skip the
                                        // prompt. Cancel sets it back to 0 so the next save asks
                                        // again.
                                        if (m_AmountIndex == 0)
                                        {
                                            string strMsg = "This Amount mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";

                                            DialogResult dlgRet = CommonUtilities.ShowMappingMessage(strMsg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(dlgRet) == "Cancel")
                                            {
                                                m_AmountIndex = 0;
                                                dr.Cells[1].Value = null;
                                                // Returning here leaves earlier rows already
                                                // normalized in the grid, with nothing saved.
                                                return;
                                            }
                                            if (Convert.ToString(dlgRet) == "Ignore")
                                            {
                                                m_AmountIndex = 1;
                                                dr.Cells[1].Value = null;
                                                // This break exits the switch only; the row is still
                                                // stored below with an empty column entry.
                                                break;
                                            }
                                        }
                                        // Whatever the answer, a "<None>" or empty column ends up
                                        // null here.
                                        dr.Cells[1].Value = null;
                                    }

                                }
                            }
                            else
                            {
                                // Here both cells are null, so the row has neither a column nor a
                                // constant and the same prompt applies.
                                if (m_AmountIndex == 0)
                                {
                                    string strMsg = "This Amount mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult dlgRet = CommonUtilities.ShowMappingMessage(strMsg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlgRet) == "Cancel")
                                    {
                                        m_AmountIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    if (Convert.ToString(dlgRet) == "Ignore")
                                    {
                                        m_AmountIndex = 1;
                                        dr.Cells[1].Value = null;

                                    }
                                }
                                // Ignore has no break in this branch, but the outcome is the same
                                // because the column cell is cleared anyway.
                                dr.Cells[1].Value = null;
                            }

                            break;
                        // Same rules as Amount, with m_AccountIndex as the flag that remembers an
                        // Ignore answer.
                        case "AccountRefFullName":
                            #region Account Name
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                else if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_AccountIndex == 0)
                                        {
                                            string strMsg = "This Account name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult dlgRet = CommonUtilities.ShowMappingMessage(strMsg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(dlgRet) == "Cancel")
                                            {
                                                m_AccountIndex = 0;
                                                dr.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(dlgRet) == "Ignore")
                                            {
                                                m_AccountIndex = 1;
                                                dr.Cells[1].Value = null;

                                            }
                                        }
                                        // The column cell is cleared regardless of whether the
                                        // prompt was shown.
                                        dr.Cells[1].Value = null;
                                    }

                                }
                            }
                            else
                            {
                                if (m_AccountIndex == 0)
                                {
                                    string strMsg = "This Account name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult dlgRet = CommonUtilities.ShowMappingMessage(strMsg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlgRet) == "Cancel")
                                    {
                                        m_AccountIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    if (Convert.ToString(dlgRet) == "Ignore")
                                    {
                                        m_AccountIndex = 1;
                                        dr.Cells[1].Value = null;

                                    }
                                }
                                dr.Cells[1].Value = null;
                            }
                            #endregion
                            break;
                        case "EntityRefFullName":
                            #region EntityRefFullName
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            #endregion
                            break;
                        // Same rules as Amount, with m_RefNumIndex as the flag that remembers an
                        // Ignore answer for this row.
                        case "DepositToAccountRefFullName":
                            #region DepositToAccountRefFullName
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                else if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_RefNumIndex == 0)
                                        {
                                            string strMsg = "This Deposit account name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult dlgRet = CommonUtilities.ShowMappingMessage(strMsg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(dlgRet) == "Cancel")
                                            {
                                                m_RefNumIndex = 0;
                                                dr.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(dlgRet) == "Ignore")
                                            {
                                                m_RefNumIndex = 1;
                                                dr.Cells[1].Value = null;

                                            }
                                        }
                                        dr.Cells[1].Value = null;
                                    }

                                }
                            }
                            else
                            {
                                if (m_RefNumIndex == 0)
                                {
                                    string strMsg = "This Deposit account name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult dlgRet = CommonUtilities.ShowMappingMessage(strMsg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dlgRet) == "Cancel")
                                    {
                                        m_RefNumIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    if (Convert.ToString(dlgRet) == "Ignore")
                                    {
                                        m_RefNumIndex = 1;
                                        dr.Cells[1].Value = null;

                                    }
                                }
                                // The row carries neither a column nor a constant, so it is stored
                                // with empty entries unless Cancel returned above.
                                dr.Cells[1].Value = null;
                            }
                            #endregion
                            break;
                        case "CheckNumber":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Memo":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "CurrencyRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ExchangeRate":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "DepositLineMemo":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Rows with any other field name are not normalized; a "<None>" column
                        // value in them is stored as it stands.
                        default:
                            break;
                    }

                    // A non-empty constant always wins: the column cell is cleared for every
                    // field, including those that fall to the default case.
                    if ((dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty))
                    {
                        dr.Cells[1].Value = null;
                    }
                    // NameValueCollection.Set replaces any value held for the field name, or adds
                    // it. Null cells are stored as empty strings, and a function of "<None>" is
                    // also stored as empty.
                    objUserMappings.Mappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                    objUserMappings.ConstantMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                    objUserMappings.FunctionMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dr.Cells[3].Value.ToString());
                    // A row marks "1" if either cell is non-null, so a constant cell holding an
                    // empty string still counts. For example, three rows where only the first has
                    // a column give "100", which allows the save, while "000" leads to the MSG035
                    // message.
                    if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                        sArray+="0";
                    else
                        sArray+="1";
                }
                if (sArray.Contains("1"))
                {
                    // In new mode the name textbox must also be filled, even though the saved name
                    // comes from the dialog.
                    if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017") ,
                            "Zed Axis",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    if (MappingsList != null)
                    {
                        // The comparison ignores case and surrounding spaces, so " Deposits"
                        // matches "deposits". The scan stops at the first null entry, so names
                        // after a gap are not compared.
                        for (int MapCount = 0; MapCount < MappingsList.Length; MapCount++)
                        {
                            if (MappingsList[MapCount] == null)
                                break;
                            if (MappingsList[MapCount].ToString().ToLower().Trim() == mappingName.ToLower().Trim())
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), 
                                    "Zed Axis",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }                      

                    }

                    // The currently selected import type is stored with the mapping before it is
                    // saved.
                    objUserMappings.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    objUserMappings.Save();
                    // Set only after Save returns without throwing.
                    flag = true;
                    // The new name is added to the combo box so it can be picked without reloading
                    // the list.
                    comboBoxMappingNames.Items.Add(objUserMappings.Name);
                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"),objUserMappings.Name), 
                        "Zed Axis",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Reached when every row ended with both its column and constant cells null;
                    // nothing is saved.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035") ,
                        "Zed Axis",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
        #endregion

    }
}

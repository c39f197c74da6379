/*
 * Validates the inventory adjustment mapping grid and saves it as a UserMappings. It edits the
 * selected mapping when m_Mode is nonzero and builds a new one when it is zero. Each grid row
 * holds a field name in cell 0, a sheet column in cell 1, a constant in cell 2 and a function in
 * cell 3. Rows are normalized, written into the mapping's three sets, and tallied to test that
 * something is mapped and that the quantity and value fields form an allowed set. The form fields
 * m_AccountIndex and m_RefNumIndex keep an Ignore answer across calls, so those prompts do not
 * repeat.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using BriveVel;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        #region  Save Inventory Adjustment mappings

        /// <summary>
        /// Check the mapping validations and create (m_Mode = 0) or edit (m_Mode = 1) Inventory Adjustment mappings
        /// </summary>
        protected void SaveInventoryAdjustmentMapping()
        {
            // result gathers one character per grid row: "1" when the row ends with a column or
            // constant cell that is not null, and "0" when both are null. Only whether it contains
            // a "1" is read afterwards, so its length and order never matter.
            string result = string.Empty;
            // These four flags record which of QuantityAdjNewQuantity, QuantityDifference,
            // ValueAdjNewQuantity and ValueAdjNewValue ended up mapped. Each is set to 1 by its
            // matching row and never reset inside the method, and the combination test after the
            // loop reads all four together.
            int nflag = 0;
            int nnflag = 0;
            int qflag = 0;
            int qqflag = 0;
            // Editing needs a real selection. With the combo's first entry selected, the method
            // shows an error and returns before the grid or any mapping is touched. Create mode,
            // where m_Mode is 0, skips this test entirely.
            if (m_Mode != 0 && comboBoxMappingNames.SelectedIndex == 0)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (m_Mode != 0)
            {
                #region Edit Mappings

                // um is read from the shared CommonUtilities instance, and in this branch every
                // grid row is written into it rather than into a new object.
                UserMappings um = CommonUtilities.GetInstance().SelectedMapping;
                // When SelectedMapping is null, the whole validation and save block is skipped.
                // Execution then falls to the OK-and-close step at the end of the edit branch,
                // without any prompt or save.
                if (um != null)
                {
                    GetInstance();
                    // The sheet's column names are read once here. When they come back null, the
                    // column existence check below is skipped and the save goes straight on to
                    // per-row processing.
                    Collection<string> excelColNames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                    if (excelColNames != null && um != null)
                    {
                        // Each column chosen in the grid must name a column that exists in the
                        // sheet, while an unmapped row counts as valid. The loop stops at the first
                        // missing column, so result1 reflects that column.
                        bool result1 = false;
                        // With no grid rows the loop never runs, result1 stays
                        // false, and the missing-column message is shown even though nothing is
                        // missing.
                        for (int j = 0; j < dataGridViewMapping.Rows.Count; j++)
                        {
                            // GridColumn(j) is evaluated twice for a non-empty row, once to test
                            // for an empty string and once for the lookup. Collection.Contains
                            // uses default string equality, so the match is exact and
                            // case-sensitive; "qty" does not match a sheet column "Qty".
                            if (GridColumn(j) != string.Empty)
                            {
                                result1 = excelColNames.Contains(GridColumn(j));
                            }
                            else
                            {
                                result1 = true;
                            }
                            if (!result1)
                            {
                                break;
                            }
                        }
                        // The first grid column that is not in the sheet blocks the save, and
                        // nothing in the grid or the mapping has been changed yet.
                        if (!result1)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                    // Rows are processed in grid order, and a Cancel answer to any prompt below
                    // returns at once. Rows already handled keep their cleared cells and have
                    // already been written into um's three sets, while later rows are left exactly
                    // as they were.
                    foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                    {
                        // The switch only normalizes cells 1 and 2 for each field; constant
                        // precedence for every field is applied once more after it. Cell 0 holds
                        // the field name, which selects the case here and also keys the Set calls
                        // further down.
                        switch (dr.Cells[0].Value.ToString())
                        {
                            #region AccountRefFullName

                            // AccountRefFullName is treated as required. A row with neither column
                            // nor constant prompts the user, and so does a column choice of
                            // "<None>" or an empty string when the constant cell is null.
                            case "AccountRefFullName":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null  )
                                {
                                    // The prompt is shown only while m_AccountIndex is 0. After
                                    // the user picks Ignore it becomes 1 and stays 1 for the
                                    // form's lifetime, so later saves on the same form accept a
                                    // blank account silently.
                                    if ( m_AccountIndex == 0)
                                    {
                                        string msg = "This AccountRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult res = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Exclamation);

                                        // Convert.ToString on a DialogResult yields the enum
                                        // member name, so these tests compare against "Cancel" and
                                        // "Ignore". Any other answer falls through with
                                        // m_AccountIndex unchanged, and the row continues as blank
                                        // without returning.
                                        if (Convert.ToString(res) == "Cancel")
                                        {
                                            m_AccountIndex = 0;
                                            dr.Cells[1].Value = null;
                                            // Cancel returns at this row, so nothing is saved and
                                            // the dialog stays open for the user to supply the
                                            // account. Rows earlier in the grid have already been
                                            // normalized and written into um.
                                            return;
                                        }
                                        else if (Convert.ToString(res) == "Ignore")
                                        {
                                            m_AccountIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    // Whatever the answer, a row with nothing mapped ends with a
                                    // null column cell, which the Set calls below store as an
                                    // empty string.
                                    dr.Cells[1].Value = null;
                                }
                                else
                                {
                                    // Reaching here with a null constant means the column cell is
                                    // not null, because the both-null case was taken above, so
                                    // ToString on cell 1 is called on an actual value.
                                    if (dr.Cells[2].Value == null)
                                    {
                                        // Both "<None>" and an empty string count as no column.
                                        // The same pair of tests is used for every field in this
                                        // switch, and the matching cell is turned into null.
                                        if ((dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                        {
                                            if (m_AccountIndex == 0 )
                                            {
                                                string msg = "This AccountRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult res = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Exclamation);

                                                if (Convert.ToString(res) == "Cancel")
                                                {
                                                    m_AccountIndex = 0;
                                                    dr.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(res) == "Ignore")
                                                {
                                                    m_AccountIndex = 1;
                                                    dr.Cells[1].Value = null;
                                                }
                                            }
                                            dr.Cells[1].Value = null;
                                        }
                                        ///Constatnt mapping is empty pick Excel Column value
                                    }
                                    else
                                    {
                                        // A non-empty constant wins over the column, so the column
                                        // cell is cleared here. The general constant check after
                                        // the switch would clear it as well.
                                        if (dr.Cells[2].Value.ToString() != (string.Empty))
                                        {
                                            dr.Cells[1].Value = null;
                                            ///Constatnt mapping is not empty pick constatnt value and remove Excel Cell Column Mapping
                                        }
                                    }
                                }
                                break;

                            #endregion AccountRefFullName

                            #region TxnDate

                            // TxnDate is optional. With nothing mapped the row is left alone, and
                            // a blank or "<None>" column choice is cleared without any prompt.
                            case "TxnDate":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[2].Value == null)
                                    {
                                        if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dr.Cells[1].Value = null;
                                        }
                                        ///Constatnt mapping is empty pick Excel Column value
                                    }
                                    else
                                    {
                                        // Only a non-empty constant is checked. It is accepted if
                                        // DateTime.TryParse reads it under the current culture, or
                                        // failing that if it matches dd/MM/yyyy exactly under the
                                        // invariant culture. For example, a day-first value whose
                                        // day is above 12 fails TryParse in a month-first culture
                                        // but passes the second test.
                                        if (dr.Cells[2].Value.ToString() != (string.Empty))
                                        {
                                            DateTime dtTest = new DateTime();
                                            if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dtTest))
                                            {
                                                bool isvalid = false;
                                                // ParseExact throws on a mismatch, so this try/catch
                                                // turns the outcome into isvalid. The parsed value
                                                // itself is discarded and never stored.
                                                try
                                                {
                                                    DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                    System.Globalization.CultureInfo.InvariantCulture);
                                                    isvalid = true;
                                                }
                                                catch
                                                {
                                                    isvalid = false;
                                                }
                                                if (!isvalid)
                                                {
                                                    // The prompt quotes the rejected constant. Cancel
                                                    // clears both cells of this row and returns. Ignore
                                                    // keeps the constant and clears only the column
                                                    // cell, so the unparsed text is still saved as the
                                                    // TxnDate constant.
                                                    string msg = "This TxnDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                    DialogResult result1 = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Exclamation);

                                                    if (Convert.ToString(result1) == "Cancel")
                                                    {
                                                        dr.Cells[1].Value = null;
                                                        dr.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    else if (Convert.ToString(result1) == "Ignore")
                                                    {
                                                        dr.Cells[1].Value = null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            #endregion TxnDate

                            #region RefNumber

                            // RefNumber follows the same required-field rules as
                            // AccountRefFullName but keeps its own Ignore memory in m_RefNumIndex,
                            // so ignoring one field does not silence the other's prompt.
                            case "RefNumber":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null )
                                {
                                    // As with the account, the prompt appears only while
                                    // m_RefNumIndex is 0. Cancel resets it to 0, clears the column
                                    // cell and returns; Ignore sets it to 1 so the prompt is not
                                    // shown again on this form.
                                    if (m_RefNumIndex == 0 )
                                    {
                                        string msg = "This RefNumber mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result1 = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Exclamation);

                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            m_RefNumIndex = 0;
                                            dr.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result1) == "Ignore")
                                        {
                                            m_RefNumIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    dr.Cells[1].Value = null;
                                }
                                else
                                {
                                    // A null constant here again implies a non-null column cell,
                                    // because the both-null case was handled in the branch above.
                                    if (dr.Cells[2].Value == null)
                                    {
                                        if ((dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                        {
                                            if (m_RefNumIndex == 0 )
                                            {
                                                string msg = "This RefNumber mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult result1 = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Exclamation);

                                                if (Convert.ToString(result1) == "Cancel")
                                                {
                                                    m_RefNumIndex = 0;
                                                    dr.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(result1) == "Ignore")
                                                {
                                                    m_RefNumIndex = 1;
                                                    dr.Cells[1].Value = null;
                                                }
                                            }
                                            dr.Cells[1].Value = null;
                                        }
                                        ///Constatnt mapping is null pick Excel Column value
                                    }
                                    else
                                    {
                                        // A non-empty constant replaces the column mapping for
                                        // RefNumber. An empty-string constant leaves the column
                                        // cell as it is.
                                        if (dr.Cells[2].Value.ToString() != (string.Empty))
                                        {
                                            dr.Cells[1].Value = null;
                                            ///Constatnt mapping is not empty pick constatnt value and remove Excel Cell Column Mapping
                                        }
                                    }
                                }

                                break;

                            #endregion RefNumber

                            #region InventorySiteRefFullName

                            // The remaining named fields are optional and get no prompt. A
                            // "<None>" or empty column choice is turned into null so that it saves
                            // as an empty mapping, and any constant is handled after the switch.
                            case "InventorySiteRefFullName":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    // The negated test gives the same outcome as the other
                                    // optional cases: a real column name is kept, and a
                                    // placeholder is cleared.
                                    if (!(dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        ///Do nothing
                                    }
                                    else
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion InventorySiteRefFullName

                            #region CustomerRefFullName

                            case "CustomerRefFullName":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>"
                                        || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion CustomerRefFullName

                            #region ClassRefFullName

                            case "ClassRefFullName":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion ClassRefFullName

                            #region Memo

                            case "Memo":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion Memo

                            #region ItemRefFullName

                            case "ItemRefFullName":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion ItemRefFullName

                            #region QuantityAdjNewQuantity

                            // The quantity and value adjustment fields get only placeholder
                            // clearing here. Which of them may be mapped together is decided after
                            // the loop from the four flags.
                            case "QuantityAdjNewQuantity":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion QuantityAdjNewQuantity

                            #region QuantityDifference

                            case "QuantityDifference":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion QuantityDifference

                            #region ValueAdjNewQuantity

                            case "ValueAdjNewQuantity":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion ValueAdjNewQuantity

                            #region ValueAdjQuantityDifference

                            case "ValueAdjQuantityDifference":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion ValueAdjQuantityDifference

                            #region ValueAdjuNewValue

                            case "ValueAdjNewValue":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion ValueAdjuNewValue

                            #region ValueAdjuValueDifference

                            case "ValueAdjValueDifference":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion ValueAdjuValueDifference

                            // Any field name not listed above gets the same placeholder clearing
                            // as the optional fields, so new grid rows are stored without extra
                            // rules.
                            default:
                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" ||
                                        dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }
                        // Constant precedence for every row: a non-empty constant clears the
                        // column cell, so at most one source is stored. For example, column "Qty"
                        // with constant "5" saves an empty column mapping and the constant "5".
                        if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty)
                        {
                            dr.Cells[1].Value = null;
                        }

                        // The three Set calls key each value by the field name in cell 0 and store
                        // an empty string for a null cell. Every grid row therefore gets an entry
                        // in all three sets, mapped or not.
                        um.Mappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                        um.ConstantMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                        um.FunctionMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[3].Value == null ? string.Empty : dr.Cells[3].Value.ToString());
                        // The row counts as mapped when either the column cell or the constant
                        // cell is not null after the clearing above. The function cell in column 3
                        // plays no part in this test.
                        if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                        {
                            result += "0";
                        }
                        else
                        {
                            result += "1";
                            // ValueAdjQuantityDifference and ValueAdjValueDifference set no flag,
                            // so a mapping that uses only those two still passes the combination
                            // rule below.
                            switch (dr.Cells[0].Value.ToString())
                            {
                                case "QuantityAdjNewQuantity":
                                    nflag = 1;
                                    break;

                                case "QuantityDifference":
                                    nnflag = 1;
                                    break;

                                case "ValueAdjNewQuantity":
                                    qflag = 1;
                                    break;

                                case "ValueAdjNewValue":
                                    qqflag = 1;
                                    break;
                            }
                        }
                    }
                    // At least one row must be mapped. Otherwise the else branch shows a message
                    // and returns with the dialog still open and nothing saved.
                    if (result.Contains("1"))
                    {
                        // falg starts as valid and the chain marks it invalid. Traced:
                        // QuantityAdjNewQuantity alone passes, but with QuantityDifference it
                        // fails. ValueAdjNewQuantity with ValueAdjNewValue passes, and either
                        // value field without the other fails on qflag != qqflag.
                        // QuantityAdjNewQuantity or QuantityDifference together with
                        // ValueAdjNewQuantity fails.
                        bool falg = true;
                        if (nflag == 1 && nnflag == 1 && qflag == 1 && qqflag == 1)
                        {
                            falg = false;
                        }
                        else if (nflag == 1 && nnflag == 1)
                        {
                            falg = false;
                        }
                        else if (nflag == 1 && qflag == 1 && qflag == 1)
                        {
                            falg = false;
                        }
                        else if (nnflag == 1 && qflag == 1 && qflag == 1)
                        {
                            falg = false;
                        }
                        else if (qflag != qqflag)
                        {
                            falg = false;
                        }
                        // An invalid combination is not a hard stop. The prompt lets the user
                        // Cancel and keep editing, or Ignore and save the mapping as it stands.
                        if (!falg)
                        {
                            string msg = "This InventoryAdjustment mapping contains invalid mapping fields .Please either select QuantityAdjNewQuantity or QuantityAdjQuantityDifference or both (ValueAdjNewQuantity and ValueAdjNewValue).If you have not selected either QuantityAdjNewQuantity or QuantityAdjQuantityDifference then select valueAdjNewQuantity and valueAdjNewValue.If you click Ignore it will proceed without changing mapping.";
                            DialogResult result1 = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Exclamation);

                            // Cancel returns without saving, but the Set calls in the loop have
                            // already written every row of the grid into um.
                            if (Convert.ToString(result1) == "Cancel")
                            {
                                return;
                            }
                            else if (Convert.ToString(result1) == "Ignore")
                            {
                                // um is stored as the shared selected mapping before the name is
                                // checked, so this assignment holds even when a name check below
                                // returns.
                                BriveVel.CommonUtilities.GetInstance().SelectedMapping = um;
                                // A blank or whitespace-only name stops the save with a message
                                // and moves focus to the name box. The trimmed text is what every
                                // name check compares.
                                if (textBoxMappingName.Text.Trim() == string.Empty)
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    textBoxMappingName.Focus();
                                    return;
                                }
                                if (comboBoxMappingNames != null)
                                {
                                    // In edit mode on the Ignore path, a name is rejected if it
                                    // matches any other combo item exactly after trimming. The
                                    // selected item, the edited mapping's own name, is skipped, so
                                    // keeping the same name is allowed. The valid-mapping path below
                                    // has no such check.
                                    for (int alloc = 0; alloc < comboBoxMappingNames.Items.Count; alloc++)
                                    {
                                        if (alloc != comboBoxMappingNames.SelectedIndex && comboBoxMappingNames.Items[alloc].ToString().Trim() == textBoxMappingName.Text.Trim())
                                        {
                                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                            return;
                                        }
                                    }
                                }

                                // Save is called only after the name checks pass. flag is then set
                                // to true, the trimmed name is added to the combo list, and the
                                // confirmation message formats um.Name into its text.
                                um.Save();
                                flag = true;
                                comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                                MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), um.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            // This path runs when the combination is valid. Like the Ignore path,
                            // it stores um as the selected mapping and rejects a blank name before
                            // calling Save.
                            BriveVel.CommonUtilities.GetInstance().SelectedMapping = um;
                            if (textBoxMappingName.Text.Trim() == string.Empty)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                textBoxMappingName.Focus();
                                return;
                            }

                            um.Save();
                            flag = true;
                            comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), um.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        // No row carried a column or a constant, so nothing is saved, and the
                        // return skips the close below so the dialog stays open.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // Reached after a save, when no mapping was selected, or when the
                // invalid-combination prompt returned something other than Cancel or Ignore. In
                // each case the dialog closes with OK.
                DialogResult = DialogResult.OK;
                Close();

                #endregion Edit Mappings
            }
            else
            {
                #region Create Mappings

                ///Create a new User Mapping for the create mapping option
                UserMappings um = new UserMappings();
                if (um != null)
                {
                    // The new mapping takes the trimmed text-box name and the current import type
                    // as a string before any row is read. A blank name is only rejected after the
                    // combination test, just before Save.
                    um.Name = textBoxMappingName.Text.Trim();
                    um.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    // Unlike edit mode, no check is made that grid columns exist in the sheet.
                    // Rows go straight to normalization and are written into the new object.
                    foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                    {
                        switch (dr.Cells[0].Value.ToString())
                        {
                            #region AccountRefFullName

                            // AccountRefFullName uses the same required-field handling as in edit
                            // mode and the same m_AccountIndex field, so an Ignore given during an
                            // earlier save on this form also suppresses the prompt here.
                            case "AccountRefFullName":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null )
                                {
                                    if (m_AccountIndex == 0)
                                    {
                                        string msg = "This AccountRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult res = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Exclamation);

                                        if (Convert.ToString(res) == "Cancel")
                                        {
                                            m_AccountIndex = 0;
                                            dr.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(res) == "Ignore")
                                        {
                                            m_AccountIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    dr.Cells[1].Value = null;
                                }
                                else
                                {
                                    if (dr.Cells[2].Value == null)
                                    {
                                        // The column cell is known not to be null here, because
                                        // the both-null case was taken above. A placeholder value
                                        // triggers the required-field prompt.
                                        if ((dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                        {
                                            if (m_AccountIndex ==  0)
                                            {
                                                string msg = "This AccountRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult res = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Exclamation);

                                                if (Convert.ToString(res) == "Cancel")
                                                {
                                                    m_AccountIndex = 0;
                                                    dr.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(res) == "Ignore")
                                                {
                                                    m_AccountIndex = 1;
                                                    dr.Cells[1].Value = null;
                                                }
                                            }
                                            dr.Cells[1].Value = null;
                                        }
                                        ///Constatnt mapping is empty pick Excel Column value
                                    }
                                    else
                                    {
                                        if (dr.Cells[2].Value.ToString() != (string.Empty))
                                        {
                                            dr.Cells[1].Value = null;
                                            ///Constatnt mapping is not empty pick constatnt value and remove Excel Cell Column Mapping
                                        }
                                    }
                                }
                                break;

                            #endregion AccountRefFullName

                            #region TxnDate

                            // TxnDate constants are checked with the same two parsers as in edit
                            // mode: current-culture TryParse first, then an exact dd/MM/yyyy match
                            // under the invariant culture.
                            case "TxnDate":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[2].Value == null)
                                    {
                                        if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dr.Cells[1].Value = null;
                                        }
                                        ///Constatnt mapping is empty pick Excel Column value
                                    }
                                    else
                                    {
                                        if (dr.Cells[2].Value.ToString() != (string.Empty))
                                        {
                                            DateTime dtTest = new DateTime();
                                            if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dtTest))
                                            {
                                                bool isvalid = false;
                                                try
                                                {
                                                    DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                    System.Globalization.CultureInfo.InvariantCulture);
                                                    isvalid = true;
                                                }
                                                catch
                                                {
                                                    isvalid = false;
                                                }
                                                if (!isvalid)
                                                {
                                                    // Cancel wipes both the column and the constant for
                                                    // this row before returning, so the user must enter
                                                    // the date again. Ignore keeps the constant text and
                                                    // drops only the column cell.
                                                    string msg = "This TxnDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                    DialogResult result1 = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Exclamation);

                                                    if (Convert.ToString(result1) == "Cancel")
                                                    {
                                                        dr.Cells[1].Value = null;
                                                        dr.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    else if (Convert.ToString(result1) == "Ignore")
                                                    {
                                                        dr.Cells[1].Value = null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            #endregion TxnDate

                            #region RefNumber

                            // RefNumber shares m_RefNumIndex with the edit path, so one Ignore
                            // answer covers both modes for the life of the form.
                            case "RefNumber":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null )
                                {
                                    if (m_RefNumIndex == 0 )
                                    {
                                        string msg = "This RefNumber mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result1 = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Exclamation);

                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            m_RefNumIndex = 0;
                                            dr.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result1) == "Ignore")
                                        {
                                            m_RefNumIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    dr.Cells[1].Value = null;
                                }
                                else
                                {
                                    if (dr.Cells[2].Value == null)
                                    {
                                        if ((dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                        {
                                            if (m_RefNumIndex == 0)
                                            {
                                                string msg = "This RefNumber mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult result1 = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Exclamation);

                                                if (Convert.ToString(result1) == "Cancel")
                                                {
                                                    m_RefNumIndex = 0;
                                                    dr.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(result1) == "Ignore")
                                                {
                                                    m_RefNumIndex = 1;
                                                    dr.Cells[1].Value = null;
                                                }
                                            }
                                            dr.Cells[1].Value = null;
                                        }
                                        ///Constatnt mapping is null pick Excel Column value
                                    }
                                    else
                                    {
                                        if (dr.Cells[2].Value.ToString() != (string.Empty))
                                        {
                                            dr.Cells[1].Value = null;
                                            ///Constatnt mapping is not empty pick constatnt value and remove Excel Cell Column Mapping
                                        }
                                    }
                                }

                                break;

                            #endregion RefNumber

                            #region InventorySiteRefFullName

                            // The optional fields again only have a "<None>" or empty column
                            // choice turned into null; none of them shows a prompt.
                            case "InventorySiteRefFullName":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (!(dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        ///Do nothing
                                    }
                                    else
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion InventorySiteRefFullName

                            #region CustomerRefFullName

                            case "CustomerRefFullName":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>"
                                        || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion CustomerRefFullName

                            #region ClassRefFullName

                            case "ClassRefFullName":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>"
                                        || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion ClassRefFullName

                            #region Memo

                            case "Memo":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>"
                                        || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion Memo

                            #region ItemRefFullName

                            case "ItemRefFullName":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>"
                                        || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion ItemRefFullName

                            #region QuantityAdjNewQuantity

                            // These four adjustment fields are the ones the flag switch after the
                            // Set calls watches; here they get only placeholder clearing.
                            case "QuantityAdjNewQuantity":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>"
                                        || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion QuantityAdjNewQuantity

                            #region QuantityDifference

                            case "QuantityDifference":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>"
                                        || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion QuantityDifference

                            #region ValueAdjNewQuantity

                            case "ValueAdjNewQuantity":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>"
                                        || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion ValueAdjNewQuantity

                            #region ValueAdjQuantityDifference

                            case "ValueAdjQuantityDifference":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>"
                                        || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion ValueAdjQuantityDifference

                            #region ValueAdjuNewValue

                            case "ValueAdjNewValue":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>"
                                        || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion ValueAdjuNewValue

                            #region ValueAdjuValueDifference

                            case "ValueAdjValueDifference":
                                if (dr.Cells[1].Value == null)
                                {
                                    ///Do nothing
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>"
                                        || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }

                                break;

                            #endregion ValueAdjuValueDifference

                            // Field names not listed above get placeholder clearing only, the same
                            // as in edit mode.
                            default:
                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" ||
                                        dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }
                        // As in edit mode, a non-empty constant clears the column cell before the
                        // row is stored, so the constant is the only source kept.
                        if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty)
                        {
                            dr.Cells[1].Value = null;
                        }
                        // Each row writes to the new mapping's three sets, with null cells stored
                        // as empty strings and the field name in cell 0 as the key.
                        um.Mappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                        um.ConstantMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                        um.FunctionMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[3].Value == null ? string.Empty : dr.Cells[3].Value.ToString());
                        // Mapped rows add "1" and set the matching adjustment flag. These values
                        // are read only after every row is done.
                        if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                        {
                            result += "0";
                        }
                        else
                        {
                            result += "1";
                            switch (dr.Cells[0].Value.ToString())
                            {
                                case "QuantityAdjNewQuantity":
                                    nflag = 1;
                                    break;

                                case "QuantityDifference":
                                    nnflag = 1;
                                    break;

                                case "ValueAdjNewQuantity":
                                    qflag = 1;
                                    break;

                                case "ValueAdjNewValue":
                                    qqflag = 1;
                                    break;
                            }
                        }
                    }
                    if (result.Contains("1"))
                    {
                        bool falg = true;
                        // The chain is the same as in edit mode. For example, with
                        // QuantityDifference and both value fields mapped, nnflag and qflag are 1,
                        // the first three tests do not match, and the fourth marks the mapping
                        // invalid.
                        if (nflag == 1 && nnflag == 1 && qflag == 1 && qqflag == 1)
                        {
                            falg = false;
                        }
                        else if (nflag == 1 && nnflag == 1)
                        {
                            falg = false;
                        }
                        else if (nflag == 1 && qflag == 1 && qflag == 1)
                        {
                            falg = false;
                        }
                        else if (nnflag == 1 && qflag == 1 && qflag == 1)
                        {
                            falg = false;
                        }
                        else if (qflag != qqflag)
                        {
                            falg = false;
                        }
                        if (!falg)
                        {
                            string msg = "This InventoryAdjustment mapping contains invalid mapping fields .Please either select QuantityAdjNewQuantity or QuantityAdjQuantityDifference or both (ValueAdjNewQuantity and ValueAdjNewValue).If you have not selected either QuantityAdjNewQuantity or QuantityAdjQuantityDifference then select valueAdjNewQuantity and valueAdjNewValue.If you click Ignore it will proceed without changing mapping.";
                            DialogResult result1 = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Exclamation);

                            // Cancel leaves the dialog open. The new object is neither saved nor
                            // stored as the selected mapping.
                            if (Convert.ToString(result1) == "Cancel")
                            {
                                return;
                            }
                            else if (Convert.ToString(result1) == "Ignore")
                            {
                                // um becomes the selected mapping before the blank-name and
                                // duplicate checks, so a rejected name still leaves it selected.
                                BriveVel.CommonUtilities.GetInstance().SelectedMapping = um;
                                if (textBoxMappingName.Text.Trim() == string.Empty)
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    textBoxMappingName.Focus();
                                    return;
                                }
                                // New names are compared with MappingsList after trimming and
                                // lowercasing, unlike the case-sensitive combo check used in edit
                                // mode. The loop stops at the first null entry, so for a list of
                                // "A", null, "B", a new name "b" is never compared with "B".
                                if (MappingsList != null)
                                {
                                    for (int alloc = 0; alloc < MappingsList.Length; alloc++)
                                    {
                                        if (MappingsList[alloc] == null)
                                        {
                                            break;
                                        }
                                        else if (MappingsList[alloc].ToString().ToLower().Trim() == textBoxMappingName.Text.ToLower().Trim())
                                        {
                                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                            return;
                                        }
                                    }
                                }
                                // Save runs only when the name is not blank and not already
                                // listed. The name then joins the combo list, and the confirmation
                                // shows um.Name, which was set from the same trimmed text at the
                                // start.
                                um.Save();
                                flag = true;
                                comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                                MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), um.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            // The valid-combination path in create mode runs the same duplicate
                            // check as its Ignore path, so both create routes reject a name
                            // already in MappingsList.
                            BriveVel.CommonUtilities.GetInstance().SelectedMapping = um;

                            if (textBoxMappingName.Text.Trim() == string.Empty)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                textBoxMappingName.Focus();
                                return;
                            }
                            if (MappingsList != null)
                            {
                                for (int alloc = 0; alloc < MappingsList.Length; alloc++)
                                {
                                    if (MappingsList[alloc] == null)
                                    {
                                        break;
                                    }
                                    else if (MappingsList[alloc].ToString().ToLower().Trim() == textBoxMappingName.Text.ToLower().Trim())
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        return;
                                    }
                                }
                            }

                            um.Save();
                            flag = true;
                            comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), um.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        // A grid with no mapped row gets the information message and the dialog
                        // stays open; the new mapping is never saved.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // As in edit mode, the dialog closes with OK after a save, or when the
                // invalid-combination prompt returned neither Cancel nor Ignore.
                DialogResult = DialogResult.OK;
                Close();

                #endregion Create Mappings
            }
        }

        #endregion
    }
}

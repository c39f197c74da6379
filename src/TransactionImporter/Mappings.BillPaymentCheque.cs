/*
 * Validates the bill payment cheque field-mapping grid and saves it, either into the mapping
 * currently selected in the shared CommonUtilities instance or into a newly built one. Each grid
 * row names a target field in cell 0 and holds a source column in cell 1, a constant in cell 2 and
 * a function in cell 3. The method tidies these cells, prompts when one of three required fields
 * or a TxnDate constant is unusable, and then writes all three cells into the mapping's three
 * collections. It then tallies the mapped rows to require exactly one of RefNumber and
 * IsToBePrinted, and to forbid mapping both AppliedToTxnID and ApplyToBillRef, before calling Save
 * and closing the form. Three index fields keep an Ignore answer across calls, so a prompt that
 * was ignored once stays silent on later saves.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Forms;

using BriveVel;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// Every early return leaves the form open, with grid cells kept as the row pass left them.
        /// Paths that do not return end by setting DialogResult to OK and closing the form. The
        /// edit and new branches run the same row pass and the same combination rules. They differ
        /// in where the mapping object comes from and in when the mapping name is checked.
        /// </summary>
        protected void SaveBillPaymentChequeMapping()
        {
            // These four locals are 0/1 flags. Each is set during the row pass when its field
            // still has a column or a constant after cleanup, and they drive the combination rules
            // after the loop. Being locals, they start at 0 on every call, unlike the m_ index
            // fields.
            int refNumber = 0;
            int isPrinted = 0;
            int appTxnId = 0;
            int applyToBillRef = 0;
            // Gets one character per grid row: '1' when the row keeps a column or a constant, '0'
            // otherwise. A five-row grid with only the second row mapped yields "01000". Later
            // code tests only whether any '1' is present, not where.
            string rowOutput = string.Empty;
            // In edit mode, index 0 of the names combo is taken as no mapping chosen, so the save
            // is refused before anything is read or changed. New mappings skip this test because
            // they are not picked from the combo.
            if (m_Mode != MappingMode.New && comboBoxMappingNames.SelectedIndex == 0)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            // The edit branch changes the object returned as SelectedMapping instead of creating
            // one. Its name, import type and mapping type are left as they were, and only the
            // three per-field collections are rewritten from the grid.
            if (m_Mode != MappingMode.New)
            {
                // When no mapping is selected, every check and the row pass are skipped, and
                // control goes straight to the close with OK at the end of this branch.
                UserMappings userMapping = CommonUtilities.GetInstance().SelectedMapping;
                if (userMapping != null)
                {
                    // The value returned here is discarded, and nothing below reads it.
                    GetInstance();
                    // Every non-empty column name chosen in the grid must still exist in the
                    // test sheet. If colList is null, this check is skipped entirely.
                    Collection<string> colList = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);

                    if (colList != null && userMapping != null)
                    {
                        // Starts false, so a grid with no rows never enters the loop and still
                        // gets the missing-column warning below, which blocks the save.
                        bool bFoundMapping = false;
                        for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                        {
                            // An empty grid column counts as found, so unmapped fields never
                            // fail this check. The loop stops at the first grid column that is
                            // missing from the sheet, and that leaves bFoundMapping false.
                            if (GridColumn(i) != string.Empty)
                                bFoundMapping = colList.Contains(GridColumn(i));
                            else
                                bFoundMapping = true;
                            if (bFoundMapping == false)
                                break;
                        }
                        // Returning here leaves the grid cells and the mapping's collections
                        // untouched, because the row pass has not started yet.
                        if (bFoundMapping == false)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    

                    // Rows are handled in grid order, and each is written into the mapping as soon
                    // as its case finishes. A Cancel partway through therefore leaves earlier rows
                    // already set on the mapping object, while Save is never reached. Every row
                    // needs a non-null field name in cell 0, because that cell is read with
                    // ToString.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {

                        //plese select valid reference otherwise ignore
                        switch (row.Cells[0].Value.ToString())
                        {

                            #region PayeeEntityRefFullName
                            // Payee is one of three fields treated as required, together with
                            // BankAccountRefFullName and AppliedToTxnID. The case handles three
                            // situations: both cells empty; a column cell holding "<None>" or
                            // empty with no constant; and a column plus a non-empty constant,
                            // where the constant wins. A constant with a null column cell needs no
                            // work here.
                            case "PayeeEntityRefFullName":

                                #region Handling Forign Reference

                               
                                // With both cells null, the warning shows only while
                                // m_VendorNameIndex is 0. The field lives outside this method, so
                                // one Ignore silences the warning for every later save that
                                // reaches this point.
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_VendorNameIndex == 0)
                                    {
                                        string strMsg = "This PayeeEntitytRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult dlgRes = CommonUtilities.ShowMappingMessage(strMsg,
                                            MessageBoxIcon.Warning);
                                        // Cancel aborts the whole save at once. It keeps the flag
                                        // at 0, so the same warning appears on the next attempt.
                                        if (Convert.ToString(dlgRes) == "Cancel")
                                        {
                                            m_VendorNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        // Ignore records the choice in the flag, and the field is
                                        // then saved with empty column text. Any other dialog
                                        // result falls through the same way but leaves the flag
                                        // unchanged, so the warning would appear again.
                                        if (Convert.ToString(dlgRes) == "Ignore")
                                        {
                                            m_VendorNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }

                                    }
                                    // Cleared whatever the answer was, so Mappings receives an
                                    // empty string for this field.
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[1].Value != null && row.Cells[2].Value == null)
                                {
                                    // The grid shows "<None>" as its placeholder for no column.
                                    // That value is treated the same as an empty cell, so it
                                    // triggers the same required-field prompt as the both-empty
                                    // case.
                                    if ((row.Cells[1].Value.ToString() == "<None>") ||
                                        row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_VendorNameIndex == 0)
                                        {
                                            string strMsg = "This PayeeEntityRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult dlgRes = CommonUtilities.ShowMappingMessage(strMsg,
                                                MessageBoxIcon.Warning);
                                            if (Convert.ToString(dlgRes) == "Cancel")
                                            {
                                                m_VendorNameIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(dlgRes) == "Ignore")
                                            {
                                                m_VendorNameIndex = 1;
                                                row.Cells[1].Value = null;
                                            }

                                        }
                                        row.Cells[1].Value = null;
                                        // A break inside these nested ifs leaves only the switch,
                                        // not the row loop. The shared steps after the switch
                                        // still run for this row and store it.
                                        break;
                                    }
                                }
                                else if (row.Cells[1].Value != null && row.Cells[2].Value != null)
                                {
                                    // If the constant cell holds an empty string rather than null,
                                    // this test fails. The column cell, even "<None>", is then
                                    // kept and saved as it is, because the override after the
                                    // switch also needs a non-empty constant.
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                #endregion
                                break;
                            #endregion

                            #region APAccountRefFullName
                            // An optional reference. Only the "<None>" or empty placeholder is
                            // turned into null, with no prompt, so a blank value is simply stored
                            // as an empty string.
                            case "APAccountRefFullName":

                                #region Handling Forign Reference

                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region TxnDate
                            // TxnDate raises no prompt for a missing value. The only check is that
                            // a non-empty constant can be read as a date.
                            case "TxnDate":

                                #region Handling Date


                                // Nothing mapped, so both cells are left alone and the row later
                                // counts as '0'.
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    break;
                                }
                                else if (row.Cells[1].Value != null && row.Cells[2].Value == null)
                                {
                                    // A placeholder column with no constant is cleared, which
                                    // leaves the row unmapped.
                                    if ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime outTime = new DateTime();
                                        // TryParse uses the current culture first, and the fixed
                                        // day/month/year pattern with invariant culture is tried
                                        // only when that fails. For example, day 25 of month 3
                                        // written day first fails under a month-first culture,
                                        // since 25 is not a month, but it matches the fallback
                                        // pattern and is accepted without a prompt.
                                        if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out outTime))
                                        {
                                            bool outFormatTime = false;
                                            try
                                            {
                                                // The parsed value is thrown away, so the call
                                                // serves only as a test. A mismatch throws, and the
                                                // catch below turns that into false.
                                                DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

                                                outFormatTime = true;
                                            }
                                            catch
                                            {
                                                outFormatTime = false;
                                            }
                                            if (!outFormatTime)
                                            {
                                                // The rejected constant is placed in the message
                                                // text so the user can see which value failed.
                                                string strDateMsg = "This TxnDate constant value (" + row.Cells[2].Value +
                                                                    ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult dlgRes = CommonUtilities.ShowMappingMessage(strDateMsg,
                                                    MessageBoxIcon.Warning);
                                                // Cancel clears both cells in the grid and aborts
                                                // the save, so the rejected constant disappears from
                                                // the grid. A second save then sees TxnDate as
                                                // unmapped and passes it without a prompt.
                                                if (Convert.ToString(dlgRes) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null;
                                                    row.Cells[2].Value = null;
                                                    return;
                                                }


                                                // Ignore keeps the constant that would not parse.
                                                // Only the column cell is cleared, so the constant
                                                // is stored as typed in ConstantMappings.
                                                if (Convert.ToString(dlgRes) == "Ignore")
                                                {
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            //if parseable
                                            break;
                                        }
                                        break;
                                    }
                                }
                                #endregion
                                break;
                            #endregion

                            #region RefNumber
                            // RefNumber only has its placeholder cleared here. Whether it counts
                            // toward the RefNumber/IsToBePrinted rule is decided after the switch,
                            // from whether either cell is still non-null.
                            case "RefNumber":

                                #region Handling RefNumber
                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region BankAccountRefFullName
                            // Handled like the payee case but with its own flag, m_AccountIndex.
                            // An Ignore given for the payee does not silence this warning, and an
                            // Ignore given here does not silence the payee warning.
                            case "BankAccountRefFullName":


                                #region Handling Forign Reference
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_AccountIndex == 0)
                                    {
                                        string strMsg = "This BankAccountRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult dlgRes = CommonUtilities.ShowMappingMessage(strMsg,
                                            MessageBoxIcon.Warning);
                                        // Returning here skips all later rows. Rows already
                                        // processed stay set on the mapping object, but Save is
                                        // not reached.
                                        if (Convert.ToString(dlgRes) == "Cancel")
                                        {
                                            m_AccountIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        if (Convert.ToString(dlgRes) == "Ignore")
                                        {
                                            // After this, later saves skip the bank account prompt
                                            // entirely, even when the field is blank again.
                                            m_AccountIndex = 1;
                                            row.Cells[1].Value = null;
                                        }

                                    }
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[1].Value != null && row.Cells[2].Value == null)
                                {
                                    if ((row.Cells[1].Value.ToString() == "<None>") ||
                                        row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_AccountIndex == 0)
                                        {
                                            string strMsg = "This BankAccountRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult dlgRes = CommonUtilities.ShowMappingMessage(strMsg,
                                                MessageBoxIcon.Warning);
                                            if (Convert.ToString(dlgRes) == "Cancel")
                                            {
                                                m_AccountIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(dlgRes) == "Ignore")
                                            {
                                                m_AccountIndex = 1;
                                                row.Cells[1].Value = null;
                                            }

                                        }
                                        row.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else if (row.Cells[1].Value != null && row.Cells[2].Value != null)
                                {
                                    // A non-empty constant replaces the chosen bank account
                                    // column. The same clearing also happens for every row after
                                    // the switch.
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                #endregion
                                break;
                            #endregion

                            #region IsToBePrinted
                            // Cleared like the other optional fields. A remaining column or
                            // constant here sets isPrinted later, which conflicts with a mapped
                            // RefNumber.
                            case "IsToBePrinted":

                                #region Handling Boolean Type
                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region Memo
                            // Memo text is optional, and only the placeholder is dropped.
                            case "Memo":

                                #region Handling Memo
                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region ExchangeRate
                            // ExchangeRate gets the same placeholder cleanup, with no check that a
                            // constant is numeric.
                            case "ExchangeRate":

                                #region Handling ExchangeRate
                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region ApplyToBillRef
                            // ApplyToBillRef takes part in the pairing rule with AppliedToTxnID,
                            // yet it has no required prompt. A blank value just leaves
                            // applyToBillRef at 0.
                            case "ApplyToBillRef":

                                #region Handling ApplyToBillRef
                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region AppliedToTxnID
                            // Required like payee and bank account, tracked by m_TxnIdIndex. The
                            // prompt fires whenever this field is blank, so a mapping that uses
                            // ApplyToBillRef instead still sees it until the user picks Ignore.
                            case "AppliedToTxnID":

                                #region Handling AppliedToTxnID
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_TxnIdIndex == 0)
                                    {
                                        string strMsg = "This AppliedToTxnID mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult dlgRes = CommonUtilities.ShowMappingMessage(strMsg,
                                            MessageBoxIcon.Warning);
                                        if (Convert.ToString(dlgRes) == "Cancel")
                                        {
                                            m_TxnIdIndex = 0;
                                            row.Cells[1].Value = null;
                                            // Cancel here returns before the pairing rules run, so
                                            // neither the transaction pair check nor the RefNumber
                                            // check is reached.
                                            return;
                                        }
                                        if (Convert.ToString(dlgRes) == "Ignore")
                                        {
                                            m_TxnIdIndex = 1;
                                            row.Cells[1].Value = null;
                                        }

                                    }
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[1].Value != null && row.Cells[2].Value == null)
                                {
                                    if ((row.Cells[1].Value.ToString() == "<None>") ||
                                        row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_TxnIdIndex == 0)
                                        {
                                            string strMsg = "This AppliedToTxnID mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult dlgRes = CommonUtilities.ShowMappingMessage(strMsg,
                                                MessageBoxIcon.Warning);
                                            if (Convert.ToString(dlgRes) == "Cancel")
                                            {
                                                m_TxnIdIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(dlgRes) == "Ignore")
                                            {
                                                m_TxnIdIndex = 1;
                                                row.Cells[1].Value = null;
                                            }

                                        }
                                        row.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else if (row.Cells[1].Value != null && row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                        break;
                                    }
                                }

                                #endregion
                                break;
                            #endregion

                            #region PaymentAmount
                            // PaymentAmount is optional here. A constant is stored without any
                            // numeric check.
                            case "PaymentAmount":

                                #region Handling PaymentAmount
                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region CreditTxnID
                            // Only the placeholder is cleared, and no prompt is shown.
                            case "CreditTxnID":

                                #region Handling CreditTxnID
                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region AppliedAmount
                            // AppliedAmount gets the same treatment as the other optional amounts.
                            case "AppliedAmount":

                                #region Handling AppliedAmount
                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region DiscountAmount
                            // Only the placeholder is cleared for DiscountAmount.
                            case "DiscountAmount":

                                #region Handling DiscountAmount
                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region DiscountAccountRefFullName
                            // Written as a nested test, but it has the same effect as the one-line
                            // checks used for the other optional fields.
                            case "DiscountAccountRefFullName":

                                #region Handling DiscountAccountRefFullName
                                if (row.Cells[1].Value != null)
                                {
                                    if ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                #endregion
                                break;
                            #endregion
                        }
                        // A non-empty constant overrides a column for every field, including
                        // fields the switch does not name. Those unnamed fields get no placeholder
                        // cleanup, so a "<None>" column with no constant is saved as that literal
                        // text.
                        if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                        {


                            row.Cells[1].Value = null;
                        }
                        // Each row writes three parallel entries keyed by its field name, with
                        // null cells stored as empty strings. Set is called for every row,
                        // including blank ones, so each field gets an entry in all three
                        // collections.
                        userMapping.Mappings.Set(row.Cells[0].Value.ToString(),
                                                 row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());


                        userMapping.ConstantMappings.Set(row.Cells[0].Value.ToString(),
                                                         row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());

                        // The function cell is stored without any checks. It does not count toward
                        // rowOutput, so a row with only a function is treated as unmapped by the
                        // rules below.
                        userMapping.FunctionMappings.Set(row.Cells[0].Value.ToString(),
                                                         row.Cells[3].Value == null ? string.Empty : row.Cells[3].Value.ToString());


                        // A row counts as mapped when either cell is non-null. A constant cell
                        // holding an empty string is still non-null, so it counts as '1' even
                        // though it carries no value.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            rowOutput += "0";
                        }
                        else
                        {
                            rowOutput += "1";
                            // Only these four fields feed the combination rules. Every other
                            // mapped field just adds its '1' to rowOutput.
                            switch (row.Cells[0].Value.ToString())
                            {
                                case "RefNumber":
                                    refNumber = 1;
                                    break;
                                case "IsToBePrinted":
                                    isPrinted = 1;
                                    break;
                                case "AppliedToTxnID":
                                    appTxnId = 1;
                                    break;
                                case "ApplyToBillRef":
                                    applyToBillRef = 1;
                                    break;

                            }
                        }



                    }

                    // With no mapped rows at all, the else branch below refuses to save and keeps
                    // the form open.
                    if (rowOutput.Contains("1"))
                    {

                        // appToBill stays true only when exactly one of RefNumber and
                        // IsToBePrinted is mapped and AppliedToTxnID and ApplyToBillRef are not
                        // both mapped. For example, RefNumber and AppliedToTxnID mapped gives
                        // flags 1,0,1,0 and goes straight to Save. RefNumber plus IsToBePrinted
                        // gives 1,1 and makes appToBill false.
                        bool appToBill = true;
                        bool check = true;
                        if (refNumber == 1 && isPrinted == 1)
                        {
                            appToBill = false;
                        }
                        else if (refNumber == 0 && isPrinted == 0)
                        {
                            appToBill = false;
                            check = false;

                        }
                        // This test runs after the first pair. When neither RefNumber nor
                        // IsToBePrinted is mapped and the transaction pair also clashes, check is
                        // already false, so the user sees only the RefNumber/IsToBePrinted text.
                        if (appTxnId == 1 && applyToBillRef == 1)
                        {
                            appToBill = false;
                        }

                        if (!appToBill)
                        {
                            string strMsg = string.Empty;
                            if (!check)
                            {
                                strMsg =
                                    "IsToBePrinted and RefNumber cannot left Blank.\nPlease either select IsToBePrinted or RefNumber.\n\nClick Ignore to proceed without changing mapping.";

                            }
                            else
                            {
                                strMsg =
                                    "This BillPaymentCheque mapping contains invalid mapping fields .Please either select RefNumber or IsToBePrinted.(Also please either select AppliedToTxnID or ApplyToBillRef) If you click Ignore it will proceed without changing mapping.";
                            }


                            DialogResult dlgRes = CommonUtilities.ShowMappingMessage(strMsg,
                                MessageBoxIcon.Warning);
                            // Cancel returns with the form open and Save not called, and the grid
                            // keeps its cleaned cells.
                            if (Convert.ToString(dlgRes) == "Cancel")
                            {
                                return;
                            }
                            // Ignore saves despite the failed rule. A result other than Cancel or
                            // Ignore saves nothing but still reaches the close with OK at the end
                            // of this branch.
                            if (Convert.ToString(dlgRes) == "Ignore")
                            {
                                // flag is set to true on every path that calls Save.
                                userMapping.Save();
                                flag = true;
                                // The trimmed text box name is appended to the combo's items
                                // without checking whether it is already listed, even though this
                                // branch edited an existing mapping.
                                comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                                MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), userMapping.Name),
            MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            userMapping.Save();
                            flag = true;
                            comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), userMapping.Name),
        MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }




                    }
                    else
                    {
                        // Returning without closing lets the user map at least one field and try
                        // again.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"),
                            MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // Reached after a save, after a validation prompt answered with something other
                // than Cancel or Ignore, or when no mapping was selected. In each case the form
                // reports OK.
                DialogResult = DialogResult.OK;
                Close();

            }
            else
            {
                // The new branch fills a fresh UserMappings object, and only this object is saved.
                // SelectedMapping is changed later, just before the name checks.
                UserMappings userMapping = new UserMappings();
                if (userMapping != null)
                {
                    // The name is read now but checked for being empty or a duplicate only after
                    // all row prompts and rules. An empty name therefore still goes through every
                    // prompt before it is rejected.
                    userMapping.Name = textBoxMappingName.Text.Trim();
                    // The import type comes from the shared CommonUtilities instance as text.
                    userMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    userMapping.MappingType = ConnectedSoft;
                    // This row pass repeats the edit branch row for row, but writes into the new
                    // object. A change to one branch's field handling must be made in both to keep
                    // them consistent.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {

                        //plese select valid reference otherwise ignore
                        switch (row.Cells[0].Value.ToString())
                        {

                            #region PayeeEntityRefFullName
                            case "PayeeEntityRefFullName":

                                #region Handling Forign Reference

                               
                                // The prompt flags are shared with the edit branch. An Ignore
                                // given while editing also suppresses this prompt when creating a
                                // mapping, and the reverse holds too.
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_VendorNameIndex == 0)
                                    {
                                        string strMsg = "This PayeeEntitytRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult dlgRes = CommonUtilities.ShowMappingMessage(strMsg,
                                            MessageBoxIcon.Warning);
                                        if (Convert.ToString(dlgRes) == "Cancel")
                                        {
                                            m_VendorNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            // Cancel here returns before SelectedMapping is
                                            // replaced, so the previously selected mapping stays
                                            // selected.
                                            return;
                                        }
                                        if (Convert.ToString(dlgRes) == "Ignore")
                                        {
                                            m_VendorNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }

                                    }
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[1].Value != null && row.Cells[2].Value == null)
                                {
                                    if ((row.Cells[1].Value.ToString() == "<None>") ||
                                        row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_VendorNameIndex == 0)
                                        {
                                            string strMsg = "This PayeeEntityRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult dlgRes = CommonUtilities.ShowMappingMessage(strMsg,
                                                MessageBoxIcon.Warning);
                                            if (Convert.ToString(dlgRes) == "Cancel")
                                            {
                                                m_VendorNameIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(dlgRes) == "Ignore")
                                            {
                                                m_VendorNameIndex = 1;
                                                row.Cells[1].Value = null;
                                            }

                                        }
                                        row.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else if (row.Cells[1].Value != null && row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                #endregion
                                break;
                            #endregion

                            #region APAccountRefFullName
                            case "APAccountRefFullName":

                                #region Handling Forign Reference

                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region TxnDate
                            // Accepted date formats match the edit branch: current culture first,
                            // then the fixed day/month/year pattern with invariant culture.
                            case "TxnDate":

                                #region Handling Date


                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    break;
                                }
                                else if (row.Cells[1].Value != null && row.Cells[2].Value == null)
                                {
                                    if ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime outTime = new DateTime();
                                        if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out outTime))
                                        {
                                            bool outFormatTime = false;
                                            try
                                            {
                                                DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

                                                outFormatTime = true;
                                            }
                                            catch
                                            {
                                                outFormatTime = false;
                                            }
                                            if (!outFormatTime)
                                            {
                                                string strDateMsg = "This TxnDate constant value (" + row.Cells[2].Value +
                                                                    ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult dlgRes = CommonUtilities.ShowMappingMessage(strDateMsg,
                                                    MessageBoxIcon.Warning);
                                                if (Convert.ToString(dlgRes) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null;
                                                    row.Cells[2].Value = null;
                                                    // Clearing the constant on Cancel means the next
                                                    // attempt treats TxnDate as unmapped and passes it
                                                    // silently.
                                                    return;
                                                }


                                                if (Convert.ToString(dlgRes) == "Ignore")
                                                {
                                                    // The constant that would not parse is kept and
                                                    // stored as typed.
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            //if parseable
                                            break;
                                        }
                                        break;
                                    }
                                }
                                #endregion
                                break;
                            #endregion

                            #region RefNumber
                            case "RefNumber":

                                #region Handling RefNumber
                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region BankAccountRefFullName
                            // The bank account prompt uses m_AccountIndex, the same flag as in the
                            // edit branch.
                            case "BankAccountRefFullName":


                                #region Handling Forign Reference
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_AccountIndex == 0)
                                    {
                                        string strMsg = "This BankAccountRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult dlgRes = CommonUtilities.ShowMappingMessage(strMsg,
                                            MessageBoxIcon.Warning);
                                        if (Convert.ToString(dlgRes) == "Cancel")
                                        {
                                            m_AccountIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        if (Convert.ToString(dlgRes) == "Ignore")
                                        {
                                            m_AccountIndex = 1;
                                            row.Cells[1].Value = null;
                                        }

                                    }
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[1].Value != null && row.Cells[2].Value == null)
                                {
                                    if ((row.Cells[1].Value.ToString() == "<None>") ||
                                        row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_AccountIndex == 0)
                                        {
                                            string strMsg = "This BankAccountRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult dlgRes = CommonUtilities.ShowMappingMessage(strMsg,
                                                MessageBoxIcon.Warning);
                                            if (Convert.ToString(dlgRes) == "Cancel")
                                            {
                                                m_AccountIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(dlgRes) == "Ignore")
                                            {
                                                m_AccountIndex = 1;
                                                row.Cells[1].Value = null;
                                            }

                                        }
                                        row.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else if (row.Cells[1].Value != null && row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                #endregion
                                break;
                            #endregion

                            #region IsToBePrinted
                            case "IsToBePrinted":

                                #region Handling Boolean Type
                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region Memo
                            case "Memo":

                                #region Handling Memo
                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region ExchangeRate
                            case "ExchangeRate":

                                #region Handling ExchangeRate
                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region ApplyToBillRef
                            case "ApplyToBillRef":

                                #region Handling ApplyToBillRef
                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region AppliedToTxnID
                            // The AppliedToTxnID prompt runs even when ApplyToBillRef is mapped
                            // instead, until an Ignore sets m_TxnIdIndex to 1.
                            case "AppliedToTxnID":

                                #region Handling AppliedToTxnID
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_TxnIdIndex == 0)
                                    {
                                        string strMsg = "This AppliedToTxnID mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult dlgRes = CommonUtilities.ShowMappingMessage(strMsg,
                                            MessageBoxIcon.Warning);
                                        if (Convert.ToString(dlgRes) == "Cancel")
                                        {
                                            m_TxnIdIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        if (Convert.ToString(dlgRes) == "Ignore")
                                        {
                                            m_TxnIdIndex = 1;
                                            row.Cells[1].Value = null;
                                        }

                                    }
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[1].Value != null && row.Cells[2].Value == null)
                                {
                                    if ((row.Cells[1].Value.ToString() == "<None>") ||
                                        row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_TxnIdIndex == 0)
                                        {
                                            string strMsg = "This AppliedToTxnID mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult dlgRes = CommonUtilities.ShowMappingMessage(strMsg,
                                                MessageBoxIcon.Warning);
                                            if (Convert.ToString(dlgRes) == "Cancel")
                                            {
                                                m_TxnIdIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(dlgRes) == "Ignore")
                                            {
                                                m_TxnIdIndex = 1;
                                                row.Cells[1].Value = null;
                                            }

                                        }
                                        row.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else if (row.Cells[1].Value != null && row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                        break;
                                    }
                                }

                                #endregion
                                break;
                            #endregion

                            #region PaymentAmount
                            case "PaymentAmount":

                                #region Handling PaymentAmount
                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region CreditTxnID
                            case "CreditTxnID":

                                #region Handling CreditTxnID
                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region AppliedAmount
                            case "AppliedAmount":

                                #region Handling AppliedAmount
                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region DiscountAmount
                            case "DiscountAmount":

                                #region Handling DiscountAmount
                                if (row.Cells[1].Value != null && ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                }
                                #endregion
                                break;
                            #endregion

                            #region DiscountAccountRefFullName
                            case "DiscountAccountRefFullName":

                                #region Handling DiscountAccountRefFullName
                                if (row.Cells[1].Value != null)
                                {
                                    if ((row.Cells[1].Value.ToString() == "<None>") || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                #endregion
                                break;
                            #endregion
                        }
                        // Same override as in the edit branch: a non-empty constant always empties
                        // the column cell before storing.
                        if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                        {


                            row.Cells[1].Value = null;
                        }
                        // Null cells become empty strings, so every field gets an entry in each of
                        // the three collections.
                        userMapping.Mappings.Set(row.Cells[0].Value.ToString(),
                                                 row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());

                        userMapping.ConstantMappings.Set(row.Cells[0].Value.ToString(),
                                                         row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                        userMapping.FunctionMappings.Set(row.Cells[0].Value.ToString(),
                                                         row.Cells[3].Value == null ? string.Empty : row.Cells[3].Value.ToString());

                        // The tally matches the edit branch. A non-null but empty constant still
                        // counts the row as mapped.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            rowOutput += "0";
                        }
                        else
                        {
                            rowOutput += "1";
                            switch (row.Cells[0].Value.ToString())
                            {
                                case "RefNumber":
                                    refNumber = 1;
                                    break;
                                case "IsToBePrinted":
                                    isPrinted = 1;
                                    break;
                                case "AppliedToTxnID":
                                    appTxnId = 1;
                                    break;
                                case "ApplyToBillRef":
                                    applyToBillRef = 1;
                                    break;

                            }
                        }



                    }


                    // No mapped rows means nothing is saved and the form stays open.
                    if (rowOutput.Contains("1"))
                    {

                        bool appToBill = true;
                        bool check = true;
                        // The rules match the edit branch. Both RefNumber and IsToBePrinted, or
                        // neither, fail, and the transaction pair fails only when both are mapped.
                        if (refNumber == 1 && isPrinted == 1)
                        {
                            appToBill = false;
                        }
                        else if (refNumber == 0 && isPrinted == 0)
                        {
                            appToBill = false;
                            check = false;

                        }
                        if (appTxnId == 1 && applyToBillRef == 1)
                        {
                            appToBill = false;
                        }

                        if (!appToBill)
                        {
                            string strMsg = string.Empty;
                            if (!check)
                            {
                                strMsg =
                                    "IsToBePrinted and RefNumber cannot left Blank.\nPlease either select IsToBePrinted or RefNumber.\n\nClick Ignore to proceed without changing mapping.";

                            }
                            else
                            {
                                strMsg =
                                    "This BillPaymentCheque mapping contains invalid mapping fields .Please either select RefNumber or IsToBePrinted.(Also please either select AppliedToTxnID or ApplyToBillRef) If you click Ignore it will proceed without changing mapping.";
                            }


                            DialogResult dlgRes = CommonUtilities.ShowMappingMessage(strMsg,
                                MessageBoxIcon.Warning);
                            // Cancel leaves the new object unsaved and SelectedMapping unchanged.
                            if (Convert.ToString(dlgRes) == "Cancel")
                            {
                                return;
                            }
                            if (Convert.ToString(dlgRes) == "Ignore")
                            {
                                // SelectedMapping is replaced before the name checks. A return for
                                // an empty or duplicate name still leaves this unsaved object as
                                // the selected mapping.
                                CommonUtilities.GetInstance().SelectedMapping = userMapping;

                                // An empty name is only detected here, after every row prompt has
                                // been answered. Focus moves to the text box so the user can type
                                // one.
                                if (textBoxMappingName.Text.Trim() == string.Empty)
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis",
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    textBoxMappingName.Focus();
                                    return;
                                }
                                // Names are compared lower-cased and trimmed on both sides, so a
                                // name differing only in letter case or outer spaces counts as a
                                // duplicate. The scan stops at the first null entry and treats it
                                // as the end of the list, so entries after it are never compared.
                                if (MappingsList != null)
                                {
                                    for (int j = 0; j < MappingsList.Length; j++)
                                    {
                                        if (MappingsList[j] != null)
                                        {
                                            if (MappingsList[j].ToString().ToLower().Trim() ==
                                                textBoxMappingName.Text.ToLower().Trim())
                                            {
                                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }

                                // Saved only after the name passes both checks. The name is then
                                // added to the combo so it can be picked in edit mode.
                                userMapping.Save();
                                flag = true;
                                comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                                MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), userMapping.Name),
            MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            // The rules passed, so the same name checks and save run without any
                            // prompt, in the same order as the Ignore path above.
                            CommonUtilities.GetInstance().SelectedMapping = userMapping;

                            if (textBoxMappingName.Text.Trim() == string.Empty)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                textBoxMappingName.Focus();
                                return;
                            }
                            if (MappingsList != null)
                            {
                                for (int j = 0; j < MappingsList.Length; j++)
                                {
                                    if (MappingsList[j] != null)
                                    {
                                        if (MappingsList[j].ToString().ToLower().Trim() ==
                                            textBoxMappingName.Text.ToLower().Trim())
                                        {
                                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis",
                                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            // A duplicate name returns with the form open, so the
                                            // user can rename the mapping and save again.
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }

                            // flag is set and the combo updated only after Save has been called.
                            userMapping.Save();
                            flag = true;
                            comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), userMapping.Name),
        MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }




                    }
                    else
                    {
                        // Shown when every row is unmapped. Returning keeps the form open and
                        // saves nothing.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"),
                            MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // Every path in the new branch that does not return ends here, closing the form
                // with OK.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

    }
}

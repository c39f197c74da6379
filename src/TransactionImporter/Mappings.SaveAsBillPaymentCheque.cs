/*
 * Builds and saves a named bill payment cheque mapping from the rows of the mapping grid. Each row
 * gives a field name, a column entry, a constant and a function choice. Once a naming dialog
 * returns OK, the chosen columns are checked against the current sheet. Each row is then
 * normalised field by field and written into a new UserMappings object, with prompts for fields
 * that must not be blank and for an unreadable TxnDate constant. The same pass records whether
 * anything is mapped and which of RefNumber, IsToBePrinted, AppliedToTxnID and ApplyToBillRef are
 * set, which decides whether the pairing rules pass or the user must choose Ignore before the
 * mapping is checked for name clashes, saved, added to the combo box and confirmed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using TransactionImporter;
using BriveVel;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        ///  If any combination of Non mandatory fields(must have atleast one mendatory field) to be mapped is selected, Function will
        ///  the mapped SaveAsBillPaymentCheque. 
        /// </summary>
        protected void SaveAsBillPaymentCheque()
        {
            // Gains one character per grid row: "1" when the row ends the pass with cell 1 or cell
            // 2 not null, "0" otherwise. After the loop only the presence of a "1" is read.
            string strMapped = string.Empty;
            // key, key1, key2 and key3 become 1 when RefNumber, IsToBePrinted, AppliedToTxnID and
            // ApplyToBillRef, in that order, end the row pass with a column or constant; they
            // drive the pairing rules after the loop.
            int key = 0;
            int key1 = 0;
            int key2 = 0;
            int key3 = 0;
            // With the first combo entry selected and the name text box hidden, an error is shown
            // and the method ends before any dialog opens or any row is touched.
            if (comboBoxMappingNames.SelectedIndex == 0 && !textBoxMappingName.Visible)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The naming dialog must return OK; any other result ends the method silently with
            // nothing changed.
            MessageMapping dbForm = new MessageMapping();
            DialogResult diareResult = dbForm.ShowDialog();
            if (diareResult == System.Windows.Forms.DialogResult.OK)
            {
                // mapName is the value later compared against MappingsList for duplicates, and
                // Mapping.Name takes the same dialog value below.
                string mapName = dbForm.mapName;
                // Mapping1 may be null; then the column check below is skipped and the new mapping
                // copies nothing from it.
                UserMappings Mapping1 = CommonUtilities.GetInstance().SelectedMapping;
                UserMappings Mapping = new UserMappings();
                GetInstance();
                // When this list is null the column check below is skipped as well.
                Collection<string> excelColumnNames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);

                bool columnFound;
                // Every non-empty column name chosen in the grid must exist in the current
                // sheet; empty entries count as present. The loop stops at the first missing
                // column. With zero grid rows, columnFound stays false and the warning is shown.
                if (excelColumnNames != null && Mapping1 != null)
                {
                    columnFound = false;
                    // Example: with rows naming "Payee", "" and "Amt" and a sheet holding only
                    // Payee, the loop sets true, true, then false on the third row, and the
                    // warning below ends the method.
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        if (GridColumn(i) != string.Empty)
                            columnFound = excelColumnNames.Contains(GridColumn(i));
                        else
                            columnFound = true;
                        if (columnFound == false)
                            break;
                    }
                    if (columnFound == false)
                    {
                        // A missing column stops the save before any row is normalised, so the
                        // grid is left as it was.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                // The new mapping starts from the selected mapping's type and column entries, when
                // one is selected. The grid loop then sets each field's entries row by row.
                Mapping.Name = dbForm.mapName;
                if (Mapping1 != null)
                {
                    // Only column entries and the type are copied; the new mapping's constant and
                    // function entries come from the grid alone, and fields with no grid row keep
                    // the copied column entry.
                    Mapping.Mappings = new System.Collections.Specialized.NameValueCollection(Mapping1.Mappings);
                    Mapping.MappingType = Mapping1.MappingType;
                }


                string str;
                DialogResult result;


                string str1;
                DialogResult result1;
                DateTime dt;
                bool result2;
                String str2;
                DialogResult result3;

                String str3;
                DialogResult result4;

                String str4;
                DialogResult result5;

                String str5;
                DialogResult result6;

                String str6;
                DialogResult result7;
                // Cell 1 of each row feeds Mappings, cell 2 ConstantMappings and cell 3
                // FunctionMappings. The cases below clear cells in the grid itself, so a Cancel
                // partway through leaves earlier rows already changed on screen. Every case that
                // does not return ends at default, which writes the row into Mapping.
                foreach (DataGridViewRow r1 in dataGridViewMapping.Rows)
                {
                    // Every row must carry a field name in cell 0; a null there throws a
                    // NullReferenceException here.
                    switch (r1.Cells[0].Value.ToString())
                    {

                        // PayeeEntityRefFullName must have a column or a constant. If both cells
                        // are null, or cell 1 is "<None>" or empty with no constant, the user is
                        // asked while m_VendorNameIndex is 0: Cancel ends the method without
                        // saving, Ignore continues, and any other answer also continues. In every
                        // case that continues, cell 1 is cleared before default.
                        case "PayeeEntityRefFullName":
                            if (r1.Cells[1].Value == null && r1.Cells[2].Value == null)
                            {
                                // m_VendorNameIndex stays 0 until Ignore is chosen; this method
                                // only sets it back to 0 on Cancel.
                                if (m_VendorNameIndex == 0)
                                {

                                    str = "This PayeeEntitytRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    result = CommonUtilities.ShowMappingMessage(str, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        m_VendorNameIndex = 0;
                                        r1.Cells[1].Value = null;

                                        {

                                            // Returning here discards Mapping and everything built
                                            // so far; nothing is saved and rows already processed
                                            // keep any cells this pass cleared.
                                            return;

                                        }
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        // The Ignore answer is kept in the form field, so a later
                                        // call with this field still blank goes on without asking
                                        // again.
                                        m_VendorNameIndex = 1;
                                        r1.Cells[1].Value = null;
                                    }
                                }
                                r1.Cells[1].Value = null;
                                goto default;
                            }
                            else
                            {


                                // Reaching this branch means cell 1 and cell 2 are not both null,
                                // so with cell 2 null, cell 1 can be read safely.
                                if (r1.Cells[2].Value == null)
                                {

                                    if (r1.Cells[1].Value.ToString() == "<None>" || r1.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_VendorNameIndex == 0)
                                        {

                                            // Same prompt as the both-null case, reached when the
                                            // column cell holds "<None>" or an empty string and
                                            // there is no constant.
                                            str1 = "This PayeeEntityRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            result1 = CommonUtilities.ShowMappingMessage(str1, MessageBoxIcon.Warning);
                                            if (Convert.ToString(result1) == "Cancel")
                                            {
                                                m_VendorNameIndex = 0;
                                                r1.Cells[1].Value = null;

                                                {

                                                    return;

                                                }
                                            }
                                            else if (Convert.ToString(result1) == "Ignore")
                                            {
                                                m_VendorNameIndex = 1;
                                                r1.Cells[1].Value = null;
                                            }
                                        }
                                        r1.Cells[1].Value = null;
                                        goto default;
                                    }

                                }
                                else if (r1.Cells[2].Value.ToString() != string.Empty)
                                {
                                    // A non-empty constant wins over the column: cell 1 is cleared
                                    // so only the constant is stored.
                                    r1.Cells[1].Value = null;
                                    goto default;
                                }
                                // Also reached when the constant is an empty string: then no
                                // prompt is shown, even with cell 1 null, and the row is stored
                                // with empty entries.
                                goto default;
                            }


                        // Optional fields such as APAccountRefFullName only turn a "<None>" or
                        // empty column into null, so it is stored as an empty entry and, without a
                        // constant, counts as unmapped; no prompt is shown.
                        case "APAccountRefFullName":
                            if (r1.Cells[1].Value != null)
                            {
                                if (r1.Cells[1].Value.ToString() == "<None>" || r1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    r1.Cells[1].Value = null;
                                    goto default;
                                }

                            }
                            goto default;


                        // TxnDate is optional, but a constant given for it must read as a date;
                        // both cells null, or a column alone, pass with only the "<None>" cleanup.
                        case "TxnDate":
                            if (r1.Cells[1].Value == null && r1.Cells[2].Value == null)
                            {
                                goto default;  // the user hasnt mapped any valu eto this field .
                            }
                            if (r1.Cells[2].Value == null)
                            {

                                if (r1.Cells[1].Value.ToString() == "<None>" || r1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    r1.Cells[1].Value = null;
                                    goto default;
                                }

                            }
                            else if (r1.Cells[2].Value.ToString() != string.Empty)
                            {
                                dt = new DateTime();
                                // The first try uses the current culture's date formats; any
                                // constant it reads is accepted, and the parsed value in dt is not
                                // kept, so the constant is stored as typed.
                                if (DateTime.TryParse(r1.Cells[2].Value.ToString(), out dt))
                                {
                                    goto default;   // If the user has entered valid DateTime then proceed without asking anything else , 
                                }
                                else
                                {
                                    // The second try accepts day/month/year in the invariant
                                    // culture, so 31/12/2020 passes here even under a culture that
                                    // puts the month first and rejects it above.
                                    result2 = false;
                                    try
                                    {
                                        DateTime.ParseExact(r1.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                        result2 = true;
                                    }
                                    catch
                                    {
                                        result2 = false;
                                    }
                                    if (result2)
                                    {
                                        goto default;
                                    }
                                    else {
                                        // Neither format read the constant. Cancel clears both
                                        // cells and ends the method. Ignore clears only cell 1, so
                                        // the constant is stored as typed, and any other answer
                                        // stores it too.
                                        str2 = "This TxnDate constant value (" + r1.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        result3 = CommonUtilities.ShowMappingMessage(str2, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result3) == "Cancel")
                                        {
                                            r1.Cells[1].Value = null;
                                            r1.Cells[2].Value = null;

                                            {

                                                return;

                                            }
                                        }
                                        else if (Convert.ToString(result3) == "Ignore")
                                        {

                                            r1.Cells[1].Value = null;
                                            goto default;
                                        }
                                    }
                                }
                                goto default;
                            }
                            goto default;


                        case "RefNumber":
                            // RefNumber gets only the "<None>" cleanup here; whether it stays set
                            // is recorded in key for the pairing rule after the loop.
                            if (r1.Cells[1].Value != null)
                            {
                                if (r1.Cells[1].Value.ToString() == "<None>" || r1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    r1.Cells[1].Value = null;
                                    goto default;
                                }
                            }
                            goto default;


                        // BankAccountRefFullName follows the same required-field rules as
                        // PayeeEntityRefFullName, with m_AccountIndex holding the Ignore answer
                        // across calls.
                        case "BankAccountRefFullName":
                            if (r1.Cells[1].Value == null && r1.Cells[2].Value == null)
                            {
                                if (m_AccountIndex == 0)
                                {
                                    str3 = "This BankAccountRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    result4 = CommonUtilities.ShowMappingMessage(str3, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result4) == "Cancel")
                                    {
                                        m_AccountIndex = 0;
                                        r1.Cells[1].Value = null;

                                        {

                                            return;

                                        }
                                    }
                                    else if (Convert.ToString(result4) == "Ignore")
                                    {
                                        m_AccountIndex = 1;
                                        r1.Cells[1].Value = null;
                                    }
                                }
                                r1.Cells[1].Value = null;
                                goto default;
                            }
                            else
                            {
                                if (r1.Cells[2].Value == null)
                                {
                                    if (r1.Cells[1].Value.ToString() == "<None>" || r1.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_AccountIndex == 0)
                                        {
                                            str4 = "This BankAccountRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            result5 = CommonUtilities.ShowMappingMessage(str4, MessageBoxIcon.Warning);
                                            if (Convert.ToString(result5) == "Cancel")
                                            {
                                                m_AccountIndex = 0;
                                                r1.Cells[1].Value = null;

                                                {

                                                    return;

                                                }
                                            }
                                            else if (Convert.ToString(result5) == "Ignore")
                                            {
                                                m_AccountIndex = 1;
                                                r1.Cells[1].Value = null;
                                            }
                                        }
                                        r1.Cells[1].Value = null;
                                        goto default;
                                    }
                                }
                                else if (r1.Cells[2].Value.ToString() != string.Empty)
                                {
                                    r1.Cells[1].Value = null;
                                    goto default;
                                }


                                // Reached with a column and no constant, or with an empty-string
                                // constant; in the latter case no prompt is shown even if cell 1
                                // is null.
                                goto default;
                            }
                        // IsToBePrinted gets only the cleanup here; its being set is recorded in
                        // key1 and checked against RefNumber after the loop.
                        case "IsToBePrinted":
                            if (r1.Cells[1].Value != null)
                            {
                                if (r1.Cells[1].Value.ToString() == "<None>" || r1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    r1.Cells[1].Value = null;
                                    goto default;
                                }
                            }
                            goto default;

                        case "Memo":
                            if (r1.Cells[1].Value != null)
                            {
                                if (r1.Cells[1].Value.ToString() == "<None>" || r1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    r1.Cells[1].Value = null;
                                    goto default;
                                }
                            }
                            goto default;

                        case "ExchangeRate":
                            if (r1.Cells[1].Value != null)
                            {
                                if (r1.Cells[1].Value.ToString() == "<None>" || r1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    r1.Cells[1].Value = null;
                                    goto default;
                                }
                            }
                            goto default;


                        // ApplyToBillRef gets only the cleanup here; if it stays set, key3 records
                        // it for the rule that forbids it together with AppliedToTxnID.
                        case "ApplyToBillRef":
                            if (r1.Cells[1].Value != null)
                            {
                                if (r1.Cells[1].Value.ToString() == "<None>" || r1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    r1.Cells[1].Value = null;
                                    goto default;
                                }
                            }
                            goto default;


                        // AppliedToTxnID is required in the same way as the payee, with its Ignore
                        // answer kept in m_TxnIdIndex; if it stays set, key2 records it for the
                        // check against ApplyToBillRef.
                        case "AppliedToTxnID":
                            if (r1.Cells[1].Value == null && r1.Cells[2].Value == null)
                            {
                                if (m_TxnIdIndex == 0)
                                {
                                    str5 = "This AppliedToTxnID mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    result6 = CommonUtilities.ShowMappingMessage(str5, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result6) == "Cancel")
                                    {
                                        m_TxnIdIndex = 0;
                                        r1.Cells[1].Value = null;

                                        {

                                            return;

                                        }
                                    }
                                    else if (Convert.ToString(result6) == "Ignore")
                                    {
                                        m_TxnIdIndex = 1;
                                        r1.Cells[1].Value = null;
                                    }
                                }
                                r1.Cells[1].Value = null;
                                goto default;
                            }
                            else
                            {

                                if (r1.Cells[2].Value == null)
                                {

                                    if (r1.Cells[1].Value.ToString() == "<None>" || r1.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_TxnIdIndex == 0)
                                        {

                                            str6 = "This AppliedToTxnID mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            result7 = CommonUtilities.ShowMappingMessage(str6, MessageBoxIcon.Warning);
                                            if (Convert.ToString(result7) == "Cancel")
                                            {
                                                m_TxnIdIndex = 0;
                                                r1.Cells[1].Value = null;

                                                {

                                                    return;

                                                }
                                            }
                                            else if (Convert.ToString(result7) == "Ignore")
                                            {
                                                m_TxnIdIndex = 1;
                                                r1.Cells[1].Value = null;
                                            }
                                        }
                                        r1.Cells[1].Value = null;
                                        goto default;
                                    }

                                }
                                else if (r1.Cells[2].Value.ToString() != string.Empty)
                                {
                                    r1.Cells[1].Value = null;
                                    goto default;
                                }
                                goto default;
                            }


                        case "PaymentAmount":
                            // PaymentAmount, CreditTxnID, AppliedAmount and DiscountAmount get
                            // only the "<None>" cleanup; their values are not checked as numbers
                            // here.
                            if (r1.Cells[1].Value != null)
                            {
                                if (r1.Cells[1].Value.ToString() == "<None>" || r1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    r1.Cells[1].Value = null;
                                    goto default;
                                }
                            }
                            goto default;

                        case "CreditTxnID":
                            if (r1.Cells[1].Value != null)
                            {
                                if (r1.Cells[1].Value.ToString() == "<None>" || r1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    r1.Cells[1].Value = null;
                                    goto default;
                                }
                            }
                            goto default;


                        case "AppliedAmount":
                            if (r1.Cells[1].Value != null)
                            {
                                if (r1.Cells[1].Value.ToString() == "<None>" || r1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    r1.Cells[1].Value = null;
                                    goto default;
                                }
                            }
                            goto default;


                        case "DiscountAmount":
                            if (r1.Cells[1].Value != null)
                            {
                                if (r1.Cells[1].Value.ToString() == "<None>" || r1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    r1.Cells[1].Value = null;
                                    goto default;
                                }
                            }
                            goto default;

                        // Unlike the other optional cases there is no jump inside the inner
                        // branch; both paths reach default through the jump below.
                        case "DiscountAccountRefFullName":
                            if (r1.Cells[1].Value != null)
                            {
                                if (r1.Cells[1].Value.ToString() == "<None>" || r1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    r1.Cells[1].Value = null;
                                }
                            }
                            goto default;

                        // Field names not listed above land here directly, and every listed case
                        // that does not return jumps here, so this is the one place a row is
                        // written.
                        default:

                            // A non-empty constant clears the column, so cell 1 and cell 2 never
                            // both carry non-empty values into the mapping.
                            if (r1.Cells[2].Value != null)
                                if (r1.Cells[2].Value.ToString() != string.Empty)
                                    r1.Cells[1].Value = null;

                            // Null cells are written as empty strings and a "<None>" function as
                            // empty too; Set replaces any entry for that field, including one
                            // copied from the selected mapping.
                            Mapping.Mappings.Set(r1.Cells[0].Value.ToString(), r1.Cells[1].Value == null ? string.Empty : r1.Cells[1].Value.ToString());
                            Mapping.ConstantMappings.Set(r1.Cells[0].Value.ToString(), r1.Cells[2].Value == null ? string.Empty : r1.Cells[2].Value.ToString());
                            Mapping.FunctionMappings.Set(r1.Cells[0].Value.ToString(), (r1.Cells[3].Value == null) || (r1.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : r1.Cells[3].Value.ToString());

                            // Only null is tested, so a row left with cell 1 null and cell 2 an
                            // empty string still counts as mapped and adds "1".
                            if (r1.Cells[1].Value == null && r1.Cells[2].Value == null)
                            {
                                strMapped += "0";
                            }
                            else
                            {
                                strMapped += "1";

                                // Only these four fields feed the pairing rules; every other
                                // mapped field just adds its "1".
                                switch (r1.Cells[0].Value.ToString())
                                {

                                    case "RefNumber":
                                        key = 1;
                                        break;

                                    case "IsToBePrinted":
                                        key1 = 1;
                                        break;

                                    case "AppliedToTxnID":
                                        key2 = 1;
                                        break;
                                    case "ApplyToBillRef":
                                        key3 = 1;
                                        break;

                                }
                            }
                            break;






                    }


                }

                // With no row mapped at all, an information message is shown and nothing is saved.
                if (strMapped.Contains("1"))
                {

                    // If Mapping.Mappings holds no entries the method ends here with no message
                    // and no save.
                    if (Mapping.Mappings.Count != 0)
                    {

                        // validatemapping turns false when a pairing rule fails; flag2 turns false
                        // only when neither RefNumber nor IsToBePrinted is set, and it chooses the
                        // message.
                        bool validatemapping = true, flag2 = true;

                        // Exactly one of RefNumber and IsToBePrinted must be set. Example:
                        // RefNumber mapped and IsToBePrinted left "<None>" gives key 1 and key1 0,
                        // which passes; both mapped gives 1 and 1, which fails.
                        if (key == 1 && key1 == 1)
                        {
                            validatemapping = false;
                        }

                        else if (key == 0 && key1 == 0)
                        {
                            validatemapping = false;
                            flag2 = false;
                        }

                        // AppliedToTxnID and ApplyToBillRef may not both be set; having neither
                        // passes this check.
                        if (key2 == 1 && key3 == 1)
                        {
                            validatemapping = false;
                        }
                        if (!validatemapping)
                        {
                            string str7 = string.Empty;

                            // When neither RefNumber nor IsToBePrinted is set, the blank-fields
                            // message is shown even if the AppliedToTxnID rule failed too.
                            if (!flag2)
                            {
                                str7 = "IsToBePrinted and RefNumber cannot left Blank.\nPlease either select IsToBePrinted or RefNumber.\n\nClick Ignore to proceed without changing mapping.";

                            }
                            else
                            {
                                str7 = "This BillPaymentCheque mapping contains invalid mapping fields .Please either select RefNumber or IsToBePrinted.(Also please either select AppliedToTxnID or ApplyToBillRef) If you click Ignore it will proceed without changing mapping.";
                            }


                            // Cancel ends without saving, Ignore saves through the same steps as a
                            // valid mapping, and any other answer ends with no save and no
                            // message.
                            DialogResult result8 = CommonUtilities.ShowMappingMessage(str7, MessageBoxIcon.Warning);
                            if (Convert.ToString(result8) == "Cancel")
                            {
                                return;
                            }
                            else if (Convert.ToString(result8) == "Ignore")
                            {
                                // In new mode the name text box must not be blank, although the
                                // saved name comes from the dialog's mapName.
                                if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                                // Names are compared lower-cased and trimmed, so " Cheques"
                                // matches "cheques"; the scan stops at the first null entry, so
                                // names after it are not compared.
                                if (MappingsList != null)
                                {
                                    for (int i = 0; i < MappingsList.Length; i++)
                                    {
                                        if (MappingsList[i] == null)
                                            break;
                                        if (MappingsList[i].ToString().ToLower().Trim() == mapName.ToLower().Trim())
                                        {
                                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            return;
                                        }
                                    }
                                }

                                // The import type is set just before saving; a blank-name or
                                // duplicate rejection above returns before this, leaving nothing
                                // saved.
                                Mapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                                Mapping.Save();
                                // The combo box and the confirmation follow Save, so if Save
                                // throws, neither of them happens.
                                flag = true;
                                // Update the combo box.
                                comboBoxMappingNames.Items.Add(Mapping.Name);

                                // Show confirmation.
                                MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), Mapping.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            // Same save steps as the Ignore branch above, reached when every
                            // pairing rule passes.
                            if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                            if (MappingsList != null)
                            {
                                for (int i = 0; i < MappingsList.Length; i++)
                                {
                                    if (MappingsList[i] == null)
                                        break;
                                    if (MappingsList[i].ToString().ToLower().Trim() == mapName.ToLower().Trim())
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                            }

                            Mapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                            Mapping.Save();
                            flag = true;
                            // Update the combo box.
                            comboBoxMappingNames.Items.Add(Mapping.Name);

                            // Show confirmation.
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), Mapping.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
                else
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
        }

    }
}

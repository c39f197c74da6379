/*
 * Validates the receive-payment rows of dataGridViewMapping and stores them as a UserMappings
 * record in one of three ways: updating the selected mapping, creating one named from the text
 * box, or copying the grid under a name from a MessageMapping dialog. In each row, cell 0 holds
 * the field name, and cells 1, 2 and 3 feed Mappings, ConstantMappings and FunctionMappings. A
 * non-empty constant clears cell 1 before writing. Blank CustomerRefFullName, RefNumber and
 * TotalAmount rows raise a prompt whose Ignore answer is kept in form fields. At least one row
 * must then be mapped, and the IsAutoApply, AppliedToId and ApplyToInvoiceRef combination is
 * checked before Save, after which flag is set and the name added to comboBoxMappingNames.
 */
using System;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using TransactionImporter;
using BriveVel;
using System.Globalization;

namespace TransactionImporter
{
    /// <summary>
    /// Class for Mapping.
    /// </summary>
    public partial class Mappings : Form
    {
        /// <summary>
        /// Saves the grid according to m_Mode. Outside MappingMode.New it calls Set and Save on the
        /// mapping returned by CommonUtilities.GetInstance().SelectedMapping and then closes the
        /// form. In New mode it builds a fresh UserMappings named from textBoxMappingName. Returns
        /// taken after a message or a Cancel answer leave the form open, and grid cells already
        /// cleared stay cleared, because rows are normalised in place as they are read.
        /// </summary>
        protected void SaveReceivePaymentMapping()
        {
            // Gets one character per processed row: "1" when the row is mapped and "0" when not.
            // Only whether it contains a "1" is tested later, so rows read as unset, set, unset
            // give "010" and pass.
            string PaymentMappingFields = string.Empty;
            // These three locals are 0/1 flags recording whether the IsAutoApply, AppliedToId and
            // ApplyToInvoiceRef rows were mapped. They drive the combination check after the row
            // loop.
            int isAutoApply = 0;
            int appliedToID = 0;
            int applyToInvoiceRef = 0;
            // Outside New mode, index 0 of comboBoxMappingNames is rejected with an error and
            // nothing is changed.
            if (m_Mode != MappingMode.New && comboBoxMappingNames.SelectedIndex == 0)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Every path inside this block ends in a return, so the New-mode code after it only
            // runs when m_Mode is MappingMode.New.
            if (m_Mode != MappingMode.New)
            {
                // The mapping comes from the CommonUtilities singleton, so the Set and Save calls
                // below act on whatever object that instance hands back.
                UserMappings selectedMappings = CommonUtilities.GetInstance().SelectedMapping;
                if (selectedMappings != null)
                {
                    ExcellUtility oUtility = ExcellUtility.GetInstance();
                    // If GetColumnNames returns null, the column check is skipped and the save
                    // goes ahead.
                    Collection<string> oColumnNames = oUtility.GetColumnNames(this.TestSheetName);
                    if ((oColumnNames != null) && (selectedMappings != null))
                    {
                        // The flag starts false. A grid with no rows at all fails this
                        // check, and the warning below is shown.
                        bool columnFound = false;
                        // The loop stops at the first row whose GridColumn value is missing from
                        // the sheet's column names. columnFound is then left false and the save is
                        // refused with a warning.
                        for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                        {
                            // A row with an empty GridColumn value has nothing to look up and
                            // counts as found.
                            if (GridColumn(i) != string.Empty)
                                columnFound = oColumnNames.Contains(GridColumn(i));
                            else
                                columnFound = true;
                            if (columnFound == false)
                                break;
                        }
                        if (columnFound == false)//This mapping file is not valid for selected file
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                }
                // With no selected mapping, the form closes with DialogResult.OK and nothing is
                // saved.
                if (selectedMappings == null)
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    return;
                }
                // Rows are handled in grid order. A Cancel answer partway through returns after
                // earlier rows have already been passed to Set on selectedMappings, although Save
                // is not called.
                foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                {
                    // Field names not listed here fall to default and only go through the
                    // constant-wins step and the three writes after the switch.
                    switch (row.Cells[0].Value.ToString())
                    {
                        default:
                            break;
                        // Required field with three branches: no column and no constant; a column
                        // of "<None>" or empty with no constant; or a non-empty constant, which
                        // simply clears the column.
                        case "CustomerRefFullName":
                            // With both cells null, the prompt runs only while m_CustomerNameIndex
                            // is 0. Once Ignore has set it to 1, later saves on this form skip the
                            // question and leave the field out without asking.
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                if (m_CustomerNameIndex == 0)
                                {
                                    string smessage = "This Customer Name mapping can not left blank or None." +
                                                      "If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(smessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    // The DialogResult is compared by its name text. Cancel stops
                                    // the whole save. An answer other than Cancel or Ignore leaves
                                    // the index at 0 and the loop goes on, so the field is still
                                    // left out and the next save asks again.
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        m_CustomerNameIndex = 1;
                                        row.Cells[1].Value = null;
                                    }
                                }
                                // Cell 1 is cleared in every outcome that continues, so the row is
                                // written with an empty column mapping and counts as "0".
                                row.Cells[1].Value = null;
                            }
                            else if (row.Cells[2].Value == null)
                            {
                                // Cell 1 is non-null here, because the first branch already took
                                // the both-null case. For example, cell 1 "<None>" with cell 2
                                // null prompts exactly like an untouched row.
                                if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string smessage = "This Customer Name mapping can not left blank or None." +
                                                         "If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(smessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                            }
                            else if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                // Reached only with a non-empty constant; the column is dropped
                                // because the constant wins. If the constant is an empty string
                                // rather than null, none of the three branches runs and cell 1
                                // keeps its value, "<None>" included.
                                row.Cells[1].Value = null;
                            }
                            break;
                        // TxnDate is optional, so a blank row is never prompted. Only a non-empty
                        // constant is checked, and it must read as a date.
                        case "TxnDate":
                            // With both cells null there is nothing to do, and the row later
                            // counts as "0".
                            if ((row.Cells[1].Value != null) || (row.Cells[2].Value != null))
                            {
                                if (row.Cells[2].Value == null)
                                {
                                    // Cell 1 is non-null here, because the outer test needs at
                                    // least one cell set and cell 2 is null.
                                    if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime val;
                                    // DateTime.TryParse uses the current culture, so which
                                    // constants pass depends on the machine's regional settings.
                                    if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out val))
                                    {
                                        bool isValidDate = false;
                                        try
                                        {
                                            // Second chance for a day-first value the current
                                            // culture rejects. ParseExact throws on a mismatch,
                                            // which the catch turns into isValidDate = false. For
                                            // instance, a day-first value whose day is above 12
                                            // fails TryParse under a month-first culture but
                                            // passes here.
                                            DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            isValidDate = true;
                                        }
                                        catch
                                        {
                                            isValidDate = false;
                                        }
                                        if (!isValidDate)
                                        {
                                            string smessage = "This TxnDate constant value (" + row.Cells[2].Value +
                                            ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks." +
                                            "If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(smessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                            // Cancel clears both the column and the constant in
                                            // the grid and stops the save. Ignore keeps the
                                            // constant, so the unparsed text is stored in
                                            // ConstantMappings exactly as typed.
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                row.Cells[1].Value = null;
                                                row.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                // Clearing cell 1 here repeats what the
                                                // constant-wins step after the switch does anyway.
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        // Same three-branch rule as CustomerRefFullName, but m_RefNumIndex
                        // remembers this Ignore answer separately, so ignoring the customer prompt
                        // does not silence this one.
                        case "RefNumber":
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                if (m_RefNumIndex == 0)
                                {
                                    string smessage = "This ref number mapping can not left blank or None." +
                                                      "If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(smessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        m_RefNumIndex = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        m_RefNumIndex = 1;
                                        row.Cells[1].Value = null;
                                    }
                                }
                                row.Cells[1].Value = null;
                            }
                            else if (row.Cells[2].Value == null)
                            {
                                if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    if (m_RefNumIndex == 0)
                                    {
                                        string smessage = "This ref number mapping can not left blank or None." +
                                                         "If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(smessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_RefNumIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_RefNumIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                            }
                            else if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        // Same rule again, tracked by m_TotalAmount. The two prompts in this case
                        // word the field differently but act the same.
                        case "TotalAmount":
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                if (m_TotalAmount == 0)
                                {
                                    string smessage = "This Total mapping can not left blank or None." +
                                                      "If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(smessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        m_TotalAmount = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        m_TotalAmount = 1;
                                        row.Cells[1].Value = null;
                                    }
                                }
                                row.Cells[1].Value = null;
                            }
                            else if (row.Cells[2].Value == null)
                            {
                                if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    if (m_TotalAmount == 0)
                                    {
                                        string smessage = "This Total Amount mapping can not left blank or None." +
                                                         "If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(smessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_TotalAmount = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_TotalAmount = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                            }
                            else if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        // From here on, fields are optional and never prompted. A column of
                        // "<None>" or empty is turned into null, so it is stored as an empty
                        // mapping, and the row counts as "0" unless cell 2 is non-null.
                        case "ExchangeRate":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;
                        case "ARAccountRefFullName":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                 (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;
                        case "Memo":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                 (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;

                        case "PaymentMethodRefFullName":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                 (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;
                        case "DepositToAccountRefFullName":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;
                        // Clearing "<None>" here is what keeps a "<None>" choice for IsAutoApply
                        // from counting as mapped and setting isAutoApply below.
                        case "IsAutoApply":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;
                        case "PaymentAmount":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                 (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;
                        // AppliedToId, and next ApplyToInvoiceRef, are normalised the same way;
                        // both take part in the combination check after the loop.
                        case "AppliedToId":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;
                        case "ApplyToInvoiceRef":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;
                        case "DiscountAmount":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;
                        // Same normalisation written as a nested test; a null cell 1 is left
                        // alone.
                        case "DiscountAccountRefFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                            }
                            break;
                    }
                    // Applies to every row, listed or not. A non-empty constant always replaces
                    // the column, so a row with both a column and constant text is stored with an
                    // empty Mappings value and the text in ConstantMappings.
                    if ((row.Cells[2].Value != null) && (row.Cells[2].Value.ToString() != string.Empty))
                    {
                        row.Cells[1].Value = null;
                    }
                    // Null cells are written as empty strings, so each row adds an entry to all
                    // three collections even when nothing is mapped. Cell 3 is written as it
                    // stands, "<None>" included.
                    selectedMappings.Mappings.Set(row.Cells[0].Value.ToString(), ((row.Cells[1].Value == null) ? string.Empty : row.Cells[1].Value.ToString()));
                    selectedMappings.ConstantMappings.Set(row.Cells[0].Value.ToString(), ((row.Cells[2].Value == null) ? string.Empty : row.Cells[2].Value.ToString()));
                    selectedMappings.FunctionMappings.Set(row.Cells[0].Value.ToString(), ((row.Cells[3].Value == null) ? string.Empty : row.Cells[3].Value.ToString()));
                    // A row counts as mapped when either cell is non-null. A constant cell holding
                    // an empty string is not null, so such a row counts as "1" although both
                    // stored values are empty.
                    if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        PaymentMappingFields += "0";
                    else
                    {
                        PaymentMappingFields += "1";
                        // Only the three apply-related fields set flags; every other mapped row
                        // just adds its "1".
                        switch (row.Cells[0].Value.ToString())
                        {
                            case "IsAutoApply":
                                isAutoApply = 1;
                                break;
                            case "AppliedToId":
                                appliedToID = 1;
                                break;
                            case "ApplyToInvoiceRef":
                                applyToInvoiceRef = 1;
                                break;

                        }

                    }
                }
                // At least one row must be mapped; otherwise the message below is shown and the
                // form stays open.
                if (PaymentMappingFields.Contains("1"))
                {
                    bool isValidMapping = true;
                    // Accepted combinations of (IsAutoApply, AppliedToId, ApplyToInvoiceRef) are
                    // AppliedToId alone, or any non-empty mix of the other two. Tracing (1,0,1):
                    // the first test fails, the second fails since 1 differs from 0, and the third
                    // fails since AppliedToId is 0, so it is valid.
                    if ((isAutoApply == 1) && (appliedToID == 1))
                    {
                        isValidMapping = false;
                    }
                    else if ((isAutoApply == appliedToID) && (appliedToID == applyToInvoiceRef))
                    {
                        // The first test already caught (1,1,x), so this branch only matches
                        // (0,0,0), where none of the three is mapped.
                        isValidMapping = false;
                    }
                    // This test sits outside the chain above, so (0,1,1) is also rejected:
                    // AppliedToId cannot be combined with ApplyToInvoiceRef.
                    if ((applyToInvoiceRef == 1) && (appliedToID == 1))
                    {
                        isValidMapping = false;
                    }
                    if (isValidMapping == false)
                    {
                        string MesageToShow = "This RecievePayment mapping contains invalid mapping fields ." +
                                              "Please either select IsAutoApply or AppliedToId.(Also please " +
                                              "either select ApplyToInvoiceRef or AppliedToId)If you click " +
                                          "Ignore it will proceed without changing mapping.";
                        // Cancel returns with the form open and nothing saved. An answer other
                        // than Cancel or Ignore skips both branches and reaches the Close below
                        // without saving.
                        DialogResult result = CommonUtilities.ShowMappingMessage(MesageToShow, System.Windows.Forms.MessageBoxIcon.Warning);
                        if (Convert.ToString(result) == "Cancel")
                        {
                            return;
                        }
                        else if (Convert.ToString(result) == "Ignore")
                        {
                            // Ignore saves the mapping despite the rejected combination.
                            selectedMappings.Save();
                            // flag is set to true after every Save call in this code.
                            flag = true;
                            // The name added to the combo box is the trimmed text box contents,
                            // not selectedMappings.Name, which the message below uses.
                            comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), selectedMappings.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        selectedMappings.Save();
                        flag = true;
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), selectedMappings.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    // No row was mapped, so the form stays open and Save is not called, although
                    // Set was already called for each row.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Reached after a save, and also after a combination prompt answered with neither
                // Cancel nor Ignore.
                this.DialogResult = DialogResult.OK;
                this.Close();
                return;
            }
            // New mode builds a fresh UserMappings from the text box, the selected import type and
            // ConnectedSoft. Unlike the edit path, no sheet-column check runs here.
            UserMappings mappings = new UserMappings();
            if (mappings != null)
            {
                // The name is taken before it is checked. The empty-name and duplicate tests only
                // run after the rows and the combination check pass.
                mappings.Name = textBoxMappingName.Text.Trim();
                mappings.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                mappings.MappingType = this.ConnectedSoft;
                // Row handling below repeats the edit path case for case, writing into mappings
                // instead of selectedMappings.
                foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                {
                    switch (row.Cells[0].Value.ToString())
                    {
                        default:
                            break;
                        // The prompt flags are form fields shared with the edit path and with
                        // SaveAsReceivePayment, so an Ignore given in any of them also suppresses
                        // this prompt.
                        case "CustomerRefFullName":
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                if (m_CustomerNameIndex == 0)
                                {
                                    string smessage = "This Customer Name mapping can not left blank or None." +
                                                      "If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(smessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        m_CustomerNameIndex = 1;
                                        row.Cells[1].Value = null;
                                    }
                                }
                                row.Cells[1].Value = null;
                            }
                            else if (row.Cells[2].Value == null)
                            {
                                // Same "<None>" or empty test as the edit path; cell 1 is non-null
                                // here because the both-null case was taken above.
                                if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string smessage = "This Customer Name mapping can not left blank or None." +
                                                         "If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(smessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                            }
                            else if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        // Same date rule: a constant must parse with the current culture or as
                        // dd/MM/yyyy, or the user is asked.
                        case "TxnDate":
                            if ((row.Cells[1].Value != null) || (row.Cells[2].Value != null))
                            {
                                if (row.Cells[2].Value == null)
                                {
                                    if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime val;
                                    if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out val))
                                    {
                                        bool isValidDate = false;
                                        try
                                        {
                                            DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            isValidDate = true;
                                        }
                                        catch
                                        {
                                            isValidDate = false;
                                        }
                                        if (!isValidDate)
                                        {
                                            string smessage = "This TxnDate constant value (" + row.Cells[2].Value +
                                                           ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks." +
                                                           "If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(smessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                            // Cancel clears the row in the grid and abandons the
                                            // new mapping before anything is saved.
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                row.Cells[1].Value = null;
                                                row.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        // m_RefNumIndex gates this prompt the same way as in the edit path.
                        case "RefNumber":
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                if (m_RefNumIndex == 0)
                                {
                                    string smessage = "This ref number mapping can not left blank or None." +
                                                      "If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(smessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        m_RefNumIndex = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        m_RefNumIndex = 1;
                                        row.Cells[1].Value = null;
                                    }
                                }
                                row.Cells[1].Value = null;
                            }
                            else if (row.Cells[2].Value == null)
                            {
                                if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    if (m_RefNumIndex == 0)
                                    {
                                        string smessage = "This ref number mapping can not left blank or None." +
                                                         "If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(smessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_RefNumIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_RefNumIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                            }
                            else if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        // m_TotalAmount gates this prompt; both messages in this case use the same
                        // wording.
                        case "TotalAmount":
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                if (m_TotalAmount == 0)
                                {
                                    string smessage = "This Total Amount mapping can not left blank or None." +
                                                      "If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(smessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        m_TotalAmount = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        m_TotalAmount = 1;
                                        row.Cells[1].Value = null;
                                    }
                                }
                                row.Cells[1].Value = null;
                            }
                            else if (row.Cells[2].Value == null)
                            {
                                if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    if (m_TotalAmount == 0)
                                    {
                                        string smessage = "This Total Amount mapping can not left blank or None." +
                                                         "If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(smessage, System.Windows.Forms.MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_TotalAmount = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_TotalAmount = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                            }
                            else if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                row.Cells[1].Value = null;
                            }
                            break;
                        // Optional fields only have "<None>" or empty columns turned into null; no
                        // prompt is shown.
                        case "ExchangeRate":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;
                        case "ARAccountRefFullName":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                 (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;
                        case "Memo":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                 (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;

                        case "PaymentMethodRefFullName":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                 (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;
                        case "DepositToAccountRefFullName":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;
                        case "IsAutoApply":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;
                        case "PaymentAmount":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                 (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;
                        case "AppliedToId":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;
                        case "ApplyToInvoiceRef":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;
                        case "DiscountAmount":
                            if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") ||
                                                                (row.Cells[1].Value.ToString() == string.Empty)))
                                row.Cells[1].Value = null;
                            break;

                        case "DiscountAccountRefFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                            }
                            break;
                    }
                    // A non-empty constant replaces the column for every row, as in the edit path.
                    if ((row.Cells[2].Value != null) && (row.Cells[2].Value.ToString() != string.Empty))
                    {
                        row.Cells[1].Value = null;
                    }
                    // Null cells become empty strings in all three collections.
                    mappings.Mappings.Set(row.Cells[0].Value.ToString(),
                                          ((row.Cells[1].Value == null) ? string.Empty : row.Cells[1].Value.ToString()));
                    mappings.ConstantMappings.Set(row.Cells[0].Value.ToString(),
                                                     ((row.Cells[2].Value == null) ? string.Empty : row.Cells[2].Value.ToString()));
                    mappings.FunctionMappings.Set(row.Cells[0].Value.ToString(),
                                              ((row.Cells[3].Value == null) ? string.Empty : row.Cells[3].Value.ToString()));
                    // Same tally as the edit path, so an empty-string constant still counts as
                    // "1".
                    if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        PaymentMappingFields += "0";
                    else
                    {
                        PaymentMappingFields += "1";
                        switch (row.Cells[0].Value.ToString())
                        {
                            case "IsAutoApply":
                                isAutoApply = 1;
                                break;
                            case "AppliedToId":
                                appliedToID = 1;
                                break;
                            case "ApplyToInvoiceRef":
                                applyToInvoiceRef = 1;
                                break;
                        }
                    }
                }
                // At least one mapped row is required before anything is saved.
                if (PaymentMappingFields.Contains("1"))
                {
                    bool isValidMapping = true;
                    // Same accepted combinations as the edit path: AppliedToId alone, or
                    // IsAutoApply and ApplyToInvoiceRef in any non-empty mix without it.
                    if ((isAutoApply == 1) && (appliedToID == 1))
                    {
                        isValidMapping = false;
                    }
                    else if ((isAutoApply == appliedToID) && (appliedToID == applyToInvoiceRef))
                    {
                        isValidMapping = false;
                    }
                    if ((applyToInvoiceRef == 1) && (appliedToID == 1))
                    {
                        isValidMapping = false;
                    }
                    if (isValidMapping == false)
                    {
                        string MesageToShow = "This RecievePayment mapping contains invalid mapping fields ." +
                                              "Please either select IsAutoApply or AppliedToId.(Also please " +
                                              "either select ApplyToInvoiceRef or AppliedToId)If you click " +
                                          "Ignore it will proceed without changing mapping.";
                        // Cancel returns unsaved. Ignore saves once the name checks pass. Any
                        // other answer skips both branches and closes the form without saving.
                        DialogResult result = CommonUtilities.ShowMappingMessage(MesageToShow, System.Windows.Forms.MessageBoxIcon.Warning);
                        if (Convert.ToString(result) == "Cancel")
                        {
                            return;
                        }
                        else if (Convert.ToString(result) == "Ignore")
                        {
                            // SelectedMapping is switched to the new mapping before the name is
                            // checked. An empty or duplicate name therefore returns with the
                            // shared selection already pointing at this unsaved object.
                            CommonUtilities.GetInstance().SelectedMapping = mappings;
                            // Because of Trim, a name made only of spaces is refused too.
                            if (textBoxMappingName.Text.Trim() == string.Empty)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                textBoxMappingName.Focus();
                                return;
                            }
                            if (MappingsList != null)
                            {
                                // MappingsList is scanned until its first null entry, so names
                                // after a null slot are never compared.
                                for (int i = 0; i < MappingsList.Length; i++)
                                {
                                    if (MappingsList[i] == null)
                                        break;
                                    // The comparison ignores case and surrounding spaces, so
                                    // "Sales" and " sales " count as the same name.
                                    if (MappingsList[i].ToString().ToLower().Trim() == textBoxMappingName.Text.ToLower().Trim())
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                            }
                            // Save runs only after both name checks pass.
                            mappings.Save();
                            flag = true;
                            comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mappings.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        // Valid combination: same order as the Ignore branch, with the selection
                        // set first, then the name checks, then Save.
                        CommonUtilities.GetInstance().SelectedMapping = mappings;
                        if (textBoxMappingName.Text.Trim() == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            textBoxMappingName.Focus();
                            return;
                        }
                        if (MappingsList != null)
                        {
                            for (int i = 0; i < MappingsList.Length; i++)
                            {
                                if (MappingsList[i] == null)
                                    break;
                                if (MappingsList[i].ToString().ToLower().Trim() == textBoxMappingName.Text.ToLower().Trim())
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }
                        mappings.Save();
                        flag = true;
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mappings.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    // With no mapped row, nothing is saved or selected and the form stays open.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            // Closing with OK follows a save, and also follows a combination prompt answered with
            // neither Cancel nor Ignore, in which case nothing was saved.
            this.DialogResult = DialogResult.OK;
            this.Close();
            return;
        }

        /// <summary>
        /// Saves the grid as a new receive-payment mapping under a name taken from the
        /// MessageMapping dialog. The rows follow the rules of SaveReceivePaymentMapping: the
        /// customer name, ref number and total prompt once when left blank, a TxnDate constant
        /// must be a date, a constant clears the column, and IsAutoApply, AppliedToId and
        /// ApplyToInvoiceRef must form a valid set.
        /// </summary>
        protected void SaveAsReceivePayment()
        {
            // Index 0 of comboBoxMappingNames is refused only while the name text box is hidden.
            if (comboBoxMappingNames.SelectedIndex == 0 && !textBoxMappingName.Visible)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The new name comes from a MessageMapping dialog. Anything but OK returns before any
            // grid cell is touched.
            MessageMapping messageMapping = new MessageMapping();
            if (messageMapping.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            string mapName = messageMapping.mapName;
            // Every non-empty column of the selected mapping must exist in the current sheet.
            UserMappings selectedMapping = CommonUtilities.GetInstance().SelectedMapping;
            // Runs in any m_Mode, unlike the column check in SaveReceivePaymentMapping, and
            // returns before any mapping is built.
            Collection<string> columnNames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
            if (columnNames != null && selectedMapping != null)
            {
                for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                {
                    if (GridColumn(i) != string.Empty && !columnNames.Contains(GridColumn(i)))
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }
            // The copy always gets a new UserMappings named mapName. The selected mapping is only
            // tested for null here and is never changed or saved.
            UserMappings mappings = new UserMappings();
            mappings.Name = mapName;
            mappings.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
            mappings.MappingType = this.ConnectedSoft;
            string paymentMappingFields = string.Empty;
            int isAutoApply = 0;
            int appliedToID = 0;
            int applyToInvoiceRef = 0;
            // Each row goes through a fixed order of steps: clear a "<None>" column, let a
            // constant clear the column, prompt for a blank required field, check a TxnDate
            // constant, then write and tally. Cancel at any step returns with earlier rows already
            // written into mappings, which is then never saved.
            foreach (DataGridViewRow row in dataGridViewMapping.Rows)
            {
                string field = row.Cells[0].Value.ToString();
                // Applies to every field, not only the listed ones, so "<None>" is never stored as
                // a column here.
                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                {
                    row.Cells[1].Value = null;
                }
                // Only a non-empty string counts as a constant; an empty-string constant leaves
                // the column in place.
                bool hasConstant = row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty;
                if (hasConstant)
                {
                    row.Cells[1].Value = null;
                }
                // Because the constant step ran first, a required field with a constant is never
                // prompted. An empty-string constant is non-null, so that row also skips the
                // prompt.
                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                {
                    // The && short-circuits, so ConfirmBlankRequiredField is only called for the
                    // row whose name matches. It appends the Ignore hint to each message itself.
                    if ((field == "CustomerRefFullName" && !ConfirmBlankRequiredField("This Customer Name mapping can not left blank or None.", ref m_CustomerNameIndex)) ||
                        (field == "RefNumber" && !ConfirmBlankRequiredField("This ref number mapping can not left blank or None.", ref m_RefNumIndex)) ||
                        (field == "TotalAmount" && !ConfirmBlankRequiredField("This Total mapping can not left blank or None.", ref m_TotalAmount)))
                    {
                        return;
                    }
                }
                // Only non-empty TxnDate constants are checked; an empty TxnDate row passes
                // without a question.
                if (field == "TxnDate" && hasConstant)
                {
                    DateTime date;
                    // Accepts what the current culture parses, or else the exact dd/MM/yyyy form
                    // read with the invariant culture. The parsed value in date is not used.
                    if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out date) &&
                        !DateTime.TryParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    {
                        string smessage = "This TxnDate constant value (" + row.Cells[2].Value +
                                          ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks." +
                                          "If Ignore it will proceed.";
                        // Only Cancel stops here. Ignore, or any other answer, keeps the constant
                        // as typed, and it is stored in ConstantMappings.
                        if (Convert.ToString(CommonUtilities.ShowMappingMessage(smessage, System.Windows.Forms.MessageBoxIcon.Warning)) == "Cancel")
                        {
                            // Cell 1 is already null because hasConstant was true, so only the
                            // constant needs clearing.
                            row.Cells[2].Value = null;
                            return;
                        }
                    }
                }
                mappings.Mappings.Set(field, row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                mappings.ConstantMappings.Set(field, row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                // Unlike SaveReceivePaymentMapping, a "<None>" function choice is stored as an
                // empty string.
                mappings.FunctionMappings.Set(field, (row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : row.Cells[3].Value.ToString());
                // The tally uses hasConstant, so an empty-string constant counts as "0" here,
                // unlike in SaveReceivePaymentMapping.
                if (row.Cells[1].Value == null && !hasConstant)
                {
                    paymentMappingFields += "0";
                }
                else
                {
                    paymentMappingFields += "1";
                    if (field == "IsAutoApply")
                        isAutoApply = 1;
                    else if (field == "AppliedToId")
                        appliedToID = 1;
                    else if (field == "ApplyToInvoiceRef")
                        applyToInvoiceRef = 1;
                }
            }
            // With no mapped row, the method returns without saving and the form stays open.
            if (!paymentMappingFields.Contains("1"))
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The valid sets of (IsAutoApply, AppliedToId, ApplyToInvoiceRef) are (1,0,0),
            // (0,1,0), (0,0,1) and (1,0,1), as in SaveReceivePaymentMapping.
            if ((isAutoApply == 1 && appliedToID == 1) || (applyToInvoiceRef == 1 && appliedToID == 1) ||
                (isAutoApply == appliedToID && appliedToID == applyToInvoiceRef))
            {
                // Rejected sets are (0,0,0), any set with both IsAutoApply and AppliedToId at 1,
                // and (0,1,1).
                string mesageToShow = "This RecievePayment mapping contains invalid mapping fields ." +
                                      "Please either select IsAutoApply or AppliedToId.(Also please " +
                                      "either select ApplyToInvoiceRef or AppliedToId)If you click " +
                                      "Ignore it will proceed without changing mapping.";
                // Only an explicit Ignore goes on to save. Cancel or any other answer returns,
                // which is stricter than the edit path in SaveReceivePaymentMapping.
                if (Convert.ToString(CommonUtilities.ShowMappingMessage(mesageToShow, System.Windows.Forms.MessageBoxIcon.Warning)) != "Ignore")
                {
                    return;
                }
            }
            // In New mode, an empty name text box is refused even though the saved name is mapName
            // from the dialog.
            if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (MappingsList != null)
            {
                // The loop condition stops at the first null entry, so later names are not
                // compared.
                for (int i = 0; i < MappingsList.Length && MappingsList[i] != null; i++)
                {
                    // Duplicates are matched against mapName, ignoring case and surrounding
                    // spaces.
                    if (MappingsList[i].ToLower().Trim() == mapName.ToLower().Trim())
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }
            // Save and the combo box update happen without closing the form or changing
            // SelectedMapping.
            mappings.Save();
            flag = true;
            comboBoxMappingNames.Items.Add(mappings.Name);
            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mappings.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Asks once per form whether a blank required field may be left out. Ignore sets
        /// promptIndex to 1 so the question is not asked again; Cancel returns false.
        /// </summary>
        private bool ConfirmBlankRequiredField(string message, ref int promptIndex)
        {
            // A non-zero promptIndex means Ignore was already given on this form, so the method
            // returns true without asking.
            if (promptIndex == 0)
            {
                // Callers pass only the first sentence of the message; the Ignore hint is appended
                // here.
                DialogResult result = CommonUtilities.ShowMappingMessage(message + "If you click Ignore it will proceed without adding this field in mapping.", System.Windows.Forms.MessageBoxIcon.Warning);
                if (Convert.ToString(result) == "Cancel")
                {
                    return false;
                }
                // An answer other than Cancel or Ignore also returns true but leaves promptIndex
                // at 0, so the next blank required row asks again.
                if (Convert.ToString(result) == "Ignore")
                {
                    promptIndex = 1;
                }
            }
            // Returning true lets the caller store the row with an empty column and an empty
            // constant.
            return true;
        }
    }
}

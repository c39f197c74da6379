/*
 * Saves the journal field-to-column mapping shown in the grid as a new named mapping. It asks for
 * a name in a dialog and checks that every column picked in the grid exists on the test sheet. It
 * then walks the grid rows in order, tidies each row's column and constant cells, prompts when a
 * required journal field is empty, and copies both values into the new mapping. Afterwards it
 * rejects a mapping with nothing filled in, warns about a conflicting currency field set, and
 * refuses a name already in the list. Only then does it save and add the name to the mapping combo
 * box. The prompt flags m_RefNumIndex, m_DebitIndex, m_CreditIndex and m_AccountIndex are form
 * state and keep their values between calls.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using BriveVel;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        #region Private Methods

        #region SaveAsJournal
        /// <summary>
        /// This method will save Journal mappings
        /// </summary>
        protected void SaveAsJournal()
        {
            // Gains one character per grid row that reaches the save step: "1" if the row has a
            // column or a constant cell value, "0" if both are null. Only its containing a "1" is
            // read later, at the check for an all-empty mapping.
            string emptyFieldsStatus = string.Empty;
            // These four act as booleans. Each is set to 1 when the row of the same field name has
            // a column or a constant. They feed the currency conflict check after the row loop.
            int homecurrencyadjustment = 0;
            int amountsenteredinhomecurrency = 0;
            int currencyname = 0;
            int exchangerate = 0;
            // Index 0 of the mapping combo, with the name text box hidden, is rejected before any
            // dialog opens. No grid cell is touched on this path.
            if (comboBoxMappingNames.SelectedIndex == 0 && !textBoxMappingName.Visible)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }


            // The new mapping's name comes from this dialog, not from the text box. Closing the
            // dialog with any result other than OK ends the method with nothing changed.
            MessageMapping mess = new MessageMapping();
            DialogResult dresult = mess.ShowDialog();
            if (dresult == DialogResult.OK)
            {
                String mapname = mess.mapName;
                // This is the mapping currently chosen in the application. When it is null, the
                // column check below is skipped and the new mapping is not seeded from it.
                UserMappings userSelectedMapping = CommonUtilities.GetInstance().SelectedMapping;

                UserMappings dealUsersMapping = new UserMappings();

                GetInstance();
                // These are the header names of the test sheet, used only by the column existence
                // check that follows.
                Collection<string> columns = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                // Every column chosen in the grid must exist on the test sheet. An
                // empty entry counts as present. The loop stops at the first missing column, so
                // canload holds the result for that entry. If the column list or the selected
                // mapping is null, this check is skipped.
                if ((columns != null) && (userSelectedMapping != null))
                {
                    bool canload = false;
                    for (int q = 0; q < dataGridViewMapping.Rows.Count; q++)
                    {
                        if (GridColumn(q) != string.Empty)
                            canload = columns.Contains(GridColumn(q));
                        else
                            canload = true;
                        if (!canload)
                            break;
                    }
                    if (!canload)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                // When a mapping is selected, the new mapping starts from its column set and type.
                // The grid loop below then overwrites each row's entry by field name.
                dealUsersMapping.Name = mess.mapName;
                if (userSelectedMapping != null)
                {
                    dealUsersMapping.Mappings = new System.Collections.Specialized.NameValueCollection(userSelectedMapping.Mappings);
                    dealUsersMapping.MappingType = userSelectedMapping.MappingType;
                }
                // Used only as the out target of TryParse; the parsed value itself is never read.
                DateTime dateTime;
                foreach (DataGridViewRow drow in dataGridViewMapping.Rows)
                {
                    // Cell 0 holds the field name, cell 1 the chosen column (or "<None>"), and
                    // cell 2 a constant value. Cell 0 must be non-null here because ToString is
                    // called on it. Every case except a Cancel return ends at the
                    // checkmappingvalue label, so each row is recorded. A Cancel return leaves
                    // rows already processed with their cells changed and saves nothing.
                    switch (drow.Cells[0].Value.ToString())
                    {
                        // TxnDate is optional, but a constant for it must parse as a date. With no
                        // constant, a column of "<None>" or empty is cleared to null. A null or
                        // empty constant skips the date test entirely.
                        case "TxnDate":
                            if (drow.Cells[1].Value != null || drow.Cells[2].Value != null)
                            {
                                if (drow.Cells[2].Value == null)
                                {
                                    if (drow.Cells[1].Value.ToString() == "<None>" || drow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        drow.Cells[1].Value = null;
                                    }
                                }
                                else if (drow.Cells[2].Value.ToString() != string.Empty)
                                {
                                    // A constant is accepted if it parses in the current culture
                                    // or, failing that, exactly as day/month/year with the
                                    // invariant culture. For example, a day-first value with a day
                                    // above 12 fails TryParse under a month-first culture but
                                    // passes ParseExact.
                                    if (!DateTime.TryParse(drow.Cells[2].Value.ToString(), out dateTime))
                                    {
                                        bool isValidDate = false;
                                        try
                                        {
                                            DateTime.ParseExact(drow.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            isValidDate = true;
                                        }
                                        catch
                                        {
                                            isValidDate = false;
                                        }
                                        if (!isValidDate)
                                        {
                                            // Cancel clears both cells of this row and ends the
                                            // method without saving. Ignore clears only the
                                            // column, so the unparsed constant is still stored.
                                            // Any other result leaves both cells as they are.
                                            string message = "This TxnDate constant value (" + drow.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                drow.Cells[1].Value = null;
                                                drow.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                drow.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                            }
                            // Every case after this jumps to the shared label, so the break after
                            // it is never reached.
                            goto checkmappingvalue;
                            break;
                        // RefNumber is required. Three situations are handled: both cells null, a
                        // non-null constant, or a null constant with a column cell. In the first
                        // and third, an empty or "<None>" column triggers the warning. A non-empty
                        // constant always wins over the column, which is cleared.
                        case "RefNumber":
                            if (drow.Cells[1].Value == null && drow.Cells[2].Value == null)
                            {
                                // The warning appears only while the flag is 0. Ignore sets it to
                                // 1, so later saves from this form skip the prompt for this field.
                                // Cancel leaves it at 0 and returns without saving, so the next
                                // save asks again.
                                if (m_RefNumIndex == 0)
                                {
                                    string message = "This Ref Number Mapping can not left blank or None.If Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        m_RefNumIndex = 0;
                                        drow.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        m_RefNumIndex = 1;
                                        drow.Cells[1].Value = null;
                                    }
                                }

                                // On every path that reaches here, the row ends with no column, so
                                // only a constant (if any) can be saved for it.
                                drow.Cells[1].Value = null;
                            }
                            else if (drow.Cells[2].Value != null)
                            {
                                if (drow.Cells[2].Value.ToString() != string.Empty)
                                {
                                    drow.Cells[1].Value = null;
                                }
                            }
                            else if (drow.Cells[2].Value == null)
                            {
                                if (drow.Cells[1].Value.ToString() == "<None>" || drow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    if (m_RefNumIndex == 0)
                                    {
                                        string message = "This Ref Number Mapping can not left blank or None.If Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_RefNumIndex = 0;
                                            drow.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_RefNumIndex = 1;
                                            drow.Cells[1].Value = null;
                                        }
                                    }
                                    drow.Cells[1].Value = null;
                                }
                            }
                            goto checkmappingvalue;
                            break;
                        case "IsAdjustment":
                            if (drow.Cells[1].Value != null && (drow.Cells[1].Value.ToString() == "<None>" || drow.Cells[1].Value.ToString() == string.Empty))
                            {
                                drow.Cells[1].Value = null;
                            }
                            goto checkmappingvalue;
                            break;
                        // Debit follows the same required-field rules as RefNumber. It uses
                        // m_DebitIndex as its prompt flag.
                        case "Debit":
                            if (drow.Cells[1].Value == null && drow.Cells[2].Value == null)
                            {
                                if (m_DebitIndex == 0)
                                {
                                    string message = "This Debit amount Mapping can not left blank or None.If Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        m_DebitIndex = 0;
                                        drow.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        m_DebitIndex = 1;
                                        drow.Cells[1].Value = null;
                                    }
                                }
                                drow.Cells[1].Value = null;
                            }
                            else if (drow.Cells[2].Value != null)
                            {
                                if (drow.Cells[2].Value.ToString() != string.Empty)
                                {
                                    drow.Cells[1].Value = null;
                                }
                            }
                            else if (drow.Cells[2].Value == null)
                            {
                                if (drow.Cells[1].Value.ToString() == "<None>" || drow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    if (m_DebitIndex == 0)
                                    {
                                        string message = "This Debit amount Mapping can not left blank or None.If Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_DebitIndex = 0;
                                            drow.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_DebitIndex = 1;
                                            drow.Cells[1].Value = null;
                                        }
                                    }
                                    drow.Cells[1].Value = null;
                                }
                            }
                            goto checkmappingvalue;
                            break;
                        // Credit follows the same required-field rules, with m_CreditIndex as its
                        // prompt flag.
                        case "Credit":
                            if (drow.Cells[1].Value == null && drow.Cells[2].Value == null)
                            {
                                if (m_CreditIndex == 0)
                                {
                                    string message = "This Credit amount Mapping can not left blank or None.If Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        m_CreditIndex = 0;
                                        drow.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        m_CreditIndex = 1;
                                        drow.Cells[1].Value = null;
                                    }
                                }
                                drow.Cells[1].Value = null;
                            }
                            else if (drow.Cells[2].Value != null)
                            {
                                if (drow.Cells[2].Value.ToString() != string.Empty)
                                {
                                    drow.Cells[1].Value = null;
                                }
                            }
                            else if (drow.Cells[2].Value == null)
                            {
                                if (drow.Cells[1].Value.ToString() == "<None>" || drow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    if (m_CreditIndex == 0)
                                    {
                                        string message = "This Credit amount Mapping can not left blank or None.If Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_CreditIndex = 0;
                                            drow.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_CreditIndex = 1;
                                            drow.Cells[1].Value = null;
                                        }
                                    }
                                    drow.Cells[1].Value = null;
                                }
                            }
                            goto checkmappingvalue;
                            break;
                        // AccountFullName follows the same required-field rules, with
                        // m_AccountIndex as its prompt flag.
                        case "AccountFullName":
                            if (drow.Cells[1].Value == null && drow.Cells[2].Value == null)
                            {
                                if (m_AccountIndex == 0)
                                {
                                    string message = "This Account Name Mapping can not left blank or None.If Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        m_AccountIndex = 0;
                                        drow.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        m_AccountIndex = 1;
                                        drow.Cells[1].Value = null;
                                    }
                                }
                                drow.Cells[1].Value = null;
                            }
                            else if (drow.Cells[2].Value != null)
                            {
                                if (drow.Cells[2].Value.ToString() != string.Empty)
                                {
                                    drow.Cells[1].Value = null;
                                }
                            }
                            else if (drow.Cells[2].Value == null)
                            {
                                if (drow.Cells[1].Value.ToString() == "<None>" || drow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    if (m_AccountIndex == 0)
                                    {
                                        string message = "This Account Name Mapping can not left blank or None.If Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_AccountIndex = 0;
                                            drow.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_AccountIndex = 1;
                                            drow.Cells[1].Value = null;
                                        }
                                    }
                                    drow.Cells[1].Value = null;
                                }
                            }
                            goto checkmappingvalue;
                            break;
                        // Optional fields like this one only have a column of "<None>" or empty
                        // turned into null, so they are stored as empty. They never prompt.
                        case "EntityRefFullName":
                            if (drow.Cells[1].Value != null && (drow.Cells[1].Value.ToString() == "<None>" || drow.Cells[1].Value.ToString() == string.Empty))
                            {
                                drow.Cells[1].Value = null;
                            }
                            goto checkmappingvalue;
                            break;
                        case "Memo":
                            if (drow.Cells[1].Value != null && (drow.Cells[1].Value.ToString() == "<None>" || drow.Cells[1].Value.ToString() == string.Empty))
                            {
                                drow.Cells[1].Value = null;
                            }
                            goto checkmappingvalue;
                            break;
                        case "ClassRefFullName":
                            if (drow.Cells[1].Value != null && (drow.Cells[1].Value.ToString() == "<None>" || drow.Cells[1].Value.ToString() == string.Empty))
                            {
                                drow.Cells[1].Value = null;
                            }
                            goto checkmappingvalue;
                            break;
                        case "ItemSalesTaxRefFullName":
                            if (drow.Cells[1].Value != null && (drow.Cells[1].Value.ToString() == "<None>" || drow.Cells[1].Value.ToString() == string.Empty))
                            {
                                drow.Cells[1].Value = null;
                            }
                            goto checkmappingvalue;
                            break;
                        case "BillableStatus":
                            if (drow.Cells[1].Value != null && (drow.Cells[1].Value.ToString() == "<None>" || drow.Cells[1].Value.ToString() == string.Empty))
                            {
                                drow.Cells[1].Value = null;
                            }
                            goto checkmappingvalue;
                            break;
                        // Field names without their own case go straight to the label. Their
                        // column value is recorded as it stands, with no "<None>" normalization.
                        default:
                            goto checkmappingvalue;
                        // As the last case before the label, IsBillable falls into it directly and
                        // does not need a goto.
                        case "IsBillable":
                            if (drow.Cells[1].Value != null)
                            {
                                if (drow.Cells[1].Value.ToString() == "<None>" || drow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    drow.Cells[1].Value = null;
                                }
                            }

                        // This shared step runs for every row that was not cancelled. A non-empty
                        // constant clears the column here too, so a row never saves both a column
                        // and a constant.
                        checkmappingvalue:
                            if (drow.Cells[2].Value != null)
                            {
                                if (drow.Cells[2].Value.ToString() != string.Empty)
                                {
                                    drow.Cells[1].Value = null;
                                }
                            }
                            // NameValueCollection.Set replaces any value already held for the key.
                            // A row therefore overwrites the entry seeded from the selected
                            // mapping, and a null cell is stored as an empty string.
                            dealUsersMapping.Mappings.Set(drow.Cells[0].Value.ToString(), drow.Cells[1].Value == null ? string.Empty : drow.Cells[1].Value.ToString());
                            dealUsersMapping.ConstantMappings.Set(drow.Cells[0].Value.ToString(), drow.Cells[2].Value == null ? string.Empty : drow.Cells[2].Value.ToString());
                            // For example, three rows where only the second has a column or
                            // constant leave the string as "010". That string contains a "1", so
                            // the save goes ahead.
                            if (drow.Cells[1].Value == null && drow.Cells[2].Value == null)
                            { emptyFieldsStatus = emptyFieldsStatus + "0"; }
                            else
                            {
                                emptyFieldsStatus = emptyFieldsStatus + "1";
                                // Only the four currency related field names are tracked. Other
                                // filled fields only add their "1".
                                switch (drow.Cells[0].Value.ToString())
                                {
                                    case "IsHomeCurrencyAdjustment":
                                        homecurrencyadjustment = 1;
                                        break;
                                    case "IsAmountsEnteredInHomeCurrency":
                                        amountsenteredinhomecurrency = 1;
                                        break;
                                    case "CurrencyFullName":
                                        currencyname = 1;
                                        break;
                                    case "ExchangeRate":
                                        exchangerate = 1;
                                        break;
                                }
                            }
                            break;
                    }
                }
                // If no row had a column or a constant, the message below is shown and nothing is
                // saved.
                if (emptyFieldsStatus.Contains("1"))
                {
                    bool isValid = true;
                    // IsHomeCurrencyAdjustment conflicts with any of
                    // IsAmountsEnteredInHomeCurrency, CurrencyFullName or ExchangeRate. For
                    // example, filling the adjustment and ExchangeRate rows marks the mapping
                    // invalid. Filling only the last three does not.
                    if (homecurrencyadjustment==1)
                    {
                        if (amountsenteredinhomecurrency == 1 || currencyname == 1 || exchangerate == 1)
                        {
                            isValid = false;
                        }
                    }

                    if (!isValid)
                    {
                        string message = "This Journal mapping contains invalid mapping fields.Please either select IsHomeCurrencyAdjustment or (IsAmountsEnteredInHomeCurrency,CurrencyFullName,ExchangeRate).If you click Ignore it will proceed without changing mapping.";
                        DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                        // Cancel ends without saving. Ignore saves the mapping unchanged through
                        // the same steps as a valid mapping. Any other result leaves the method
                        // without saving and without a message.
                        if (Convert.ToString(result) == "Cancel")
                        {
                            return;
                        }
                        else if (Convert.ToString(result) == "Ignore")
                        {
                            // In New mode the name text box must be non-blank, even though the
                            // saved name is taken from the dialog.
                            if (m_Mode == MappingMode.New)
                            {
                                if (textBoxMappingName.Text.Trim() == string.Empty)
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }

                            // Names are compared trimmed and case-insensitively, so " Journal1"
                            // matches "journal1". The scan stops at the first null entry, and
                            // entries after a null are not compared.
                            if (MappingsList != null)
                            {
                                for (int i = 0; i < MappingsList.Length; i++)
                                {
                                    if (MappingsList[i] == null) break;
                                    if (MappingsList[i].ToString().ToLower().Trim() == mapname.ToLower().Trim())
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                            }
                            // The mapping is tagged with the import type selected in the
                            // application before being saved. Its name is then added to the combo
                            // so it can be picked at once.
                            dealUsersMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                            dealUsersMapping.Save();
                            // Set only after a successful Save. No step in this method resets it.
                            flag = true;
                            comboBoxMappingNames.Items.Add(dealUsersMapping.Name);
                            MessageBox.Show(String.Format(MessageCodes.GetValue("Zed Axis MSG007"), dealUsersMapping.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        // A valid mapping goes through the same name checks and save steps as the
                        // Ignore path above.
                        if (m_Mode == MappingMode.New)
                        {
                            if (textBoxMappingName.Text.Trim() == string.Empty)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }

                        if (MappingsList != null)
                        {
                            for (int i = 0; i < MappingsList.Length; i++)
                            {
                                if (MappingsList[i] == null) break;
                                if (MappingsList[i].ToString().ToLower().Trim() == mapname.ToLower().Trim())
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }

                        dealUsersMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                        dealUsersMapping.Save();
                        flag = true;
                        comboBoxMappingNames.Items.Add(dealUsersMapping.Name);
                        MessageBox.Show(String.Format(MessageCodes.GetValue("Zed Axis MSG007"), dealUsersMapping.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    // Reached only when every row had both cells null. No mapping is saved.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
        #endregion

        #endregion
    }
}

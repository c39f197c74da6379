/*
 * Validates the custom-field mapping grid and saves it as a UserMappings record, either updating
 * the mapping held by the CommonUtilities singleton (m_Mode nonzero) or building a new one (m_Mode
 * zero). Each grid row carries a field name in cell 0, a source column in cell 1, a constant in
 * cell 2 and a function in cell 3. The row pass clears the column wherever a non-empty constant is
 * present, then copies all three values into the mapping's keyed collections. A save happens only
 * if at least one row still holds a column or constant; after it, the name is added to
 * comboBoxMappingNames, flag is set and the form closes with DialogResult.OK. Any exception is
 * caught and shown in a message box.
 */
namespace TransactionImporter {
    using System;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Management;
    using System.Net.Mail;
    using System.Resources;
    using System.ServiceProcess;
    using System.Windows.Forms;
    using BriveVel;
    using MySql.Data;

    public partial class Mappings : Form {
        protected void SaveCustomFieldMapping() {
            try {
                // str gets one character per grid row: "1" when the row has a column or constant
                // and "0" when both are null. For example, three rows where only the second is
                // mapped give "010", which contains "1" and allows the save.
                string str = string.Empty;
                // In edit mode, index 0 of comboBoxMappingNames counts as no mapping chosen, so
                // the warning is shown and nothing is saved.
                if ((this.m_Mode != 0) && (this.comboBoxMappingNames.SelectedIndex == 0)) {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else {
                    UserMappings selectedMapping;
                    string str2;
                    DialogResult result;
                    string str3;
                    DialogResult result2;
                    string str4;
                    DialogResult result3;
                    string str5;
                    DialogResult result4;
                    int num17;
                    if (this.m_Mode != 0) {
                        // If the singleton holds no mapping, validation and saving are skipped,
                        // but the form still closes with OK.
                        selectedMapping = CommonUtilities.GetInstance().SelectedMapping;
                        if (selectedMapping != null) {
                            CommonUtilities.GetInstance();
                            // When the test sheet yields no column names (null), the column check
                            // below is skipped entirely.
                            Collection<string> columnNames = ExcellUtility.GetInstance().GetColumnNames(this.TestSheetName);
                            if ((columnNames != null) && (selectedMapping != null)) {
                                // flag2 starts false, so a grid with no rows fails this check and
                                // shows MSG028 without saving.
                                bool flag2 = false;
                                // Every non-empty column name chosen in the grid must exist in
                                // the test sheet; the loop stops at the first one that is missing.
                                // An empty entry means the field is unmapped and passes.
                                for (int i = 0; i < dataGridViewMapping.Rows.Count; i++) {
                                    if (GridColumn(i) != string.Empty) {
                                        flag2 = columnNames.Contains(GridColumn(i));
                                    }
                                    else {
                                        flag2 = true;
                                    }
                                    if (!flag2) {
                                        break;
                                    }
                                }
                                if (!flag2) {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    return;
                                }
                            }
                            foreach (DataGridViewRow row in this.dataGridViewMapping.Rows) {
                                // The four listed fields get extra checks. If both column and
                                // constant are null, the user is prompted, and Cancel aborts the
                                // whole save with m_CustomerNameIndex reset to 0. Any other answer
                                // clears the column and continues. Rows already processed keep the
                                // values already written into the mapping.
                                if ((row.Cells[0].Value.ToString() == "DataExtName") || (row.Cells[0].Value.ToString() == "ListDataExtType") || (row.Cells[0].Value.ToString() == "FullName") || (row.Cells[0].Value.ToString() == "DataExtValue")) {
                                    if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null)) {
                                        str2 = "This " + row.Cells[0].Value.ToString() + " mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        result = CommonUtilities.ShowMappingMessage(str2, MessageBoxIcon.Warning);
                                        if (System.Convert.ToString(result) == "Cancel") {
                                            this.m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        row.Cells[1].Value = null;
                                    }
                                    else if (row.Cells[2].Value == null) {
                                        if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)) {
                                            if (this.m_CustomerNameIndex == 0) {
                                                str3 = "This " + row.Cells[0].Value.ToString() + " mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                result2 = CommonUtilities.ShowMappingMessage(str3, MessageBoxIcon.Warning);
                                                if (System.Convert.ToString(result2) == "Cancel") {
                                                    this.m_CustomerNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                            }
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else if (row.Cells[2].Value.ToString() != string.Empty) {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                // For every row, a non-empty constant overrides the column, so the
                                // stored column becomes empty. A constant that is an empty string
                                // leaves the column in place.
                                if (row.Cells[2].Value != null) {
                                    if (row.Cells[2].Value.ToString() != string.Empty) {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                // Each row's values are stored under its field name in three
                                // parallel collections, with null written as an empty string.
                                selectedMapping.Mappings.Set(row.Cells[0].Value.ToString(), (row.Cells[1].Value == null) ? string.Empty : row.Cells[1].Value.ToString());
                                selectedMapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[2].Value == null) ? string.Empty : row.Cells[2].Value.ToString());
                                selectedMapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[3].Value == null) ? string.Empty : row.Cells[3].Value.ToString());
                                // A column of "<None>" on a row outside the four checked fields is
                                // not cleared, so it is non-null here and counts as mapped.
                                if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null)) {
                                    str = str + 0;
                                }
                                else {
                                    str = str + 1;
                                }
                            }
                            // At least one mapped row is required; otherwise MSG035 is shown and
                            // the return keeps the form open.
                            if (str.Contains("1")) {
                                selectedMapping.Save();
                                this.flag = true;
                                // The combo entry is taken from the trimmed name text box, not
                                // from selectedMapping.Name.
                                this.comboBoxMappingNames.Items.Add(this.textBoxMappingName.Text.Trim().TrimStart(new char[0]).TrimEnd(new char[0]));
                                MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), selectedMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                            else {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }
                        }
                        base.DialogResult = DialogResult.OK;
                        base.Close();
                    }
                    else {
                        // New mode builds a fresh mapping named from the text box, with its import
                        // type from the singleton and its mapping type from ConnectedSoft.
                        UserMappings mappings2 = new UserMappings();
                        if (mappings2 != null) {
                            mappings2.Name = this.textBoxMappingName.Text.Trim().TrimStart(new char[0]).TrimEnd(new char[0]);
                            mappings2.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                            mappings2.MappingType = this.ConnectedSoft;
                        }
                        // Same row normalisation as edit mode, applied to the new mapping; a
                        // Cancel here returns before anything is saved.
                        foreach (DataGridViewRow row2 in this.dataGridViewMapping.Rows) {
                            if ((row2.Cells[0].Value.ToString() == "DataExtName") || (row2.Cells[0].Value.ToString() == "ListDataExtType") || (row2.Cells[0].Value.ToString() == "FullName") || (row2.Cells[0].Value.ToString() == "DataExtValue")) {
                                if ((row2.Cells[1].Value == null) && (row2.Cells[2].Value == null)) {
                                    str4 = "This " + row2.Cells[0].Value.ToString() + " mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    result3 = CommonUtilities.ShowMappingMessage(str4, MessageBoxIcon.Warning);
                                    if (System.Convert.ToString(result3) == "Cancel") {
                                        this.m_CustomerNameIndex = 0;
                                        row2.Cells[1].Value = null;
                                        return;
                                    }
                                    row2.Cells[1].Value = null;
                                }
                                else if (row2.Cells[2].Value == null) {
                                    if ((row2.Cells[1].Value.ToString() == "<None>") || (row2.Cells[1].Value.ToString() == string.Empty)) {
                                        if (this.m_CustomerNameIndex == 0) {
                                            str5 = "This " + row2.Cells[0].Value.ToString() + " mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            result4 = CommonUtilities.ShowMappingMessage(str5, MessageBoxIcon.Warning);
                                            if (System.Convert.ToString(result4) == "Cancel") {
                                                this.m_CustomerNameIndex = 0;
                                                row2.Cells[1].Value = null;
                                                return;
                                            }
                                        }
                                        row2.Cells[1].Value = null;
                                    }
                                }
                                else if (row2.Cells[2].Value.ToString() != string.Empty) {
                                    row2.Cells[1].Value = null;
                                }
                            }
                            if (row2.Cells[2].Value != null) {
                                if (row2.Cells[2].Value.ToString() != string.Empty) {
                                    row2.Cells[1].Value = null;
                                }
                            }
                            mappings2.Mappings.Set(row2.Cells[0].Value.ToString(), (row2.Cells[1].Value == null) ? string.Empty : row2.Cells[1].Value.ToString());
                            mappings2.ConstantMappings.Set(row2.Cells[0].Value.ToString(), (row2.Cells[2].Value == null) ? string.Empty : row2.Cells[2].Value.ToString());
                            mappings2.FunctionMappings.Set(row2.Cells[0].Value.ToString(), (row2.Cells[3].Value == null) ? string.Empty : row2.Cells[3].Value.ToString());
                            if ((row2.Cells[1].Value == null) && (row2.Cells[2].Value == null)) {
                                str = str + 0;
                            }
                            else {
                                str = str + 1;
                            }
                        }
                        if (str.Contains("1")) {
                            // The new mapping becomes the singleton's SelectedMapping before the
                            // name checks, so it stays selected even when an empty or duplicate
                            // name returns below.
                            CommonUtilities.GetInstance().SelectedMapping = mappings2;
                            // An empty trimmed name is rejected with MSG017, and focus moves back
                            // to the name box.
                            if (this.textBoxMappingName.Text.Trim().TrimEnd(new char[0]).TrimStart(new char[0]) == string.Empty) {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                this.textBoxMappingName.Focus();
                                return;
                            }
                            if (this.MappingsList != null) {
                                // Names are compared lower-cased and trimmed, so "Sales " matches
                                // "sales". The scan ends at the first null entry, so entries after
                                // a null are not checked.
                                for (num17 = 0; num17 < this.MappingsList.Length; num17++) {
                                    if (this.MappingsList[num17] == null) {
                                        break;
                                    }
                                    if (this.MappingsList[num17].ToString().ToLower().TrimStart(new char[0]).TrimEnd(new char[0]).Trim() == this.textBoxMappingName.Text.ToLower().Trim().TrimEnd(new char[0]).TrimStart(new char[0])) {
                                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        return;
                                    }
                                }
                            }
                            // Saving happens only after the name has passed both checks; flag and
                            // the combo entry follow it.
                            mappings2.Save();
                            this.flag = true;
                            this.comboBoxMappingNames.Items.Add(this.textBoxMappingName.Text.Trim().TrimEnd(new char[0]).TrimStart(new char[0]));
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mappings2.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                    }
                    // Reached in both modes after a successful save, or in edit mode when no
                    // mapping was selected. Every earlier return leaves the form open.
                    base.DialogResult = DialogResult.OK;
                    base.Close();
                }
            }
            catch (Exception exception) {
                // Any exception, such as a null field name in cell 0 during ToString, is reported
                // only by its message. Values already written into the mapping collections are not
                // undone.
                MessageBox.Show(exception.Message.ToString());
            }
        }
    }
}

/*
 * Builds a new named employee field mapping from the mapping grid and stores it through
 * UserMappings.Save. The steps run in a fixed order: a name dialog, a check that every mapped
 * column exists in the sheet, an in-place cleanup of each grid row with warning prompts for the
 * name and date rows, a check of the earnings rows for conflicting combinations, and finally
 * blank-name and duplicate-name checks before saving. The column mappings start as a copy of the
 * currently selected mapping, and each grid row then overrides its own field in three stores:
 * column, constant and function. Form state is read and written along the way. Grid cells are
 * edited directly, m_CustomerNameIndex can change and keeps its value for later calls, and a
 * successful save sets the flag field and adds the name to comboBoxMappingNames.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Forms;
using BriveVel;
using TransactionImporter;
using System.Windows.Forms.Design;




namespace TransactionImporter
{
	public partial class Mappings : Form
	{
        /// <summary>
        /// Saves the grid's field mapping under a new name taken from a dialog. Rows are cleaned
        /// one by one, and any Cancel in a warning returns with nothing saved. The grid cells
        /// changed before that Cancel stay changed. Saving happens only if at least one row ends up
        /// with a column or a constant, the name checks pass and no duplicate name is found.
        /// </summary>
        protected void SaveAsEmployeeMapping()
        {
            // Gets one character per grid row, in row order: "0" if the row has neither a column
            // nor a constant after cleanup, "1" otherwise. For example, three rows with only the
            // second mapped give "010". Only the presence of a "1" is tested later.
            string ConstantFlag = string.Empty;
            // These four are set to 1 only when the matching earnings row is used. They drive the
            // two conflict checks after the loop.
            int EmployeePayrollClearEarningsFlag = 0;
            int EmployeePayrollEarningsPayrollItemWageFullNameFlag = 0;
            // This one has no Flag suffix but is used exactly like the other three: 0 until its
            // row is used, then 1.
            int EmployeePayrollEarningsRate = 0;
            int EmployeePayrollEarningsRatePercentFlag = 0;
            // Index 0 with the name box hidden is rejected before the name dialog opens.
            if (comboBoxMappingNames.SelectedIndex == 0 && textBoxMappingName.Visible == false)
            {
                // MSG006 is shown as an error. The method then returns before any dialog opens,
                // any grid cell changes or the sheet is read.
                MessageBox.Show(MessageCodes.GetValue("ZaldaBex TIMSG006"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else
            {
                // The dialog's mapName property is read only after the dialog closes with OK. It
                // supplies both the stored name and the value checked for duplicates.
                MessageMapping alertmap = new MessageMapping();
                // Only OK continues. Any other result returns at 956 without saving.
                DialogResult dilaogresult = alertmap.ShowDialog();
                if (dilaogresult == DialogResult.OK)
                {
                    // mname is used only in the lowercased, trimmed duplicate-name comparisons.
                    // The stored name is read again from the same property further down.
                    string mname = alertmap.mapName;
                    // The selected mapping supplies the starting mappings and the mapping type.
                    // The grid rows then overwrite entries by field name.
                    UserMappings excelmapping = CommonUtilities.GetInstance().SelectedMapping;

                    // mappingobj is the object that is filled and saved. Nothing is stored unless
                    // one of the Save calls near the end runs.
                    UserMappings mappingobj = new UserMappings();
                    Mappings mapping = Mappings.GetInstance();
                    // Column names are read from the sheet in TestSheetName and used only for the
                    // existence check below.
                    Collection<string> nameCollection = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                    // If the sheet's column names or the selected mapping is null, the existence
                    // check is skipped entirely.
                    if (nameCollection != null && excelmapping != null)
                    {
                        // Starts false so that a grid with no rows fails the check below instead
                        // of passing it.
                        bool result = false;
                        // Stops at the first non-empty mapped column that the sheet does not
                        // contain. Empty entries count as present. With zero grid rows the
                        // loop never runs, result stays false and the warning below is shown.
                        for (int j = 0; j < dataGridViewMapping.Rows.Count; j++)
                        {
                            // An empty value from GridColumn means the row has no column to look
                            // up. Collection<string>.Contains uses ordinal, case-sensitive string
                            // equality, so a mapped "Name" is not found in a sheet whose header is
                            // "name", and the save is rejected.
                            if (GridColumn(j) != string.Empty)
                                result = nameCollection.Contains(GridColumn(j));
                            else
                                result = true;
                            // The first missing column ends the scan, and rows after it are not
                            // looked at.
                            if (result == false)
                            {
                                break;
                            }

                        }
                        // One missing column rejects the whole save with a warning.
                        if (result == false)
                        {
                            // This return comes before the row cleanup, so no grid cell has been
                            // changed yet when the warning appears.
                            MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG028"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                    }
                    // The name is set only after the column check has passed. It is the same
                    // dialog value that is held in mname.
                    mappingobj.Name = alertmap.mapName;
                    // Without a selected mapping, mappingobj keeps its initial Mappings and
                    // MappingType, and only the grid rows fill its stores.
                    if (excelmapping != null)
                    {
                        // The NameValueCollection copy constructor makes a separate collection.
                        // The Set calls in the row loop therefore change only the new mapping and
                        // leave the selected one as it was.
                        mappingobj.Mappings = new System.Collections.Specialized.NameValueCollection(excelmapping.Mappings);
                        // MappingType is not assigned anywhere else in this method, so the new
                        // mapping keeps the selected mapping's type.
                        mappingobj.MappingType = excelmapping.MappingType;
                    }

                    // Used only as the out target of TryParse. The parsed value is discarded.
                    DateTime tempDateTime;
                    // Rows are visited in grid order, and their cells are edited on the grid
                    // itself. Cell 0 is read with ToString for every row, so each row needs a
                    // field name there. NameValueCollection.Set replaces any existing value. A
                    // field copied from the selected mapping is therefore overwritten when the
                    // grid has a row for it, and a copied field with no grid row keeps its old
                    // column.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        // Cell 0 holds the field name, cell 1 the sheet column, cell 2 a constant
                        // value and cell 3 a function. Names not listed fall straight through to
                        // the common steps after the switch.
                        switch (row.Cells[0].Value.ToString())
                        {
                            // "<None>" and empty strings are turned into null, so the field is
                            // stored as an empty column mapping below.
                            case "IsActive":
                                // A null column needs no cleanup. Only a non-null column is read
                                // as text.
                                if (row.Cells[1].Value != null)
                                {
                                    // For example, a column of "<None>" becomes null while
                                    // "Status" is kept. The constant in cell 2 is not looked at
                                    // here.
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        // After this, the row counts as unmapped unless cell 2
                                        // holds a value.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                // break hands the row to the constant override and to the three
                                // Set calls after the switch.
                                break;
                            // Salutation gets the same column-only cleanup as IsActive.
                            case "Salutation":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // FirstName is the only plain text field whose blank column can
                            // prompt. Three shapes are handled: both cells null, only the constant
                            // null, and a non-empty constant.
                            case "FirstName":
                                // With neither a column nor a constant, the name row may warn. The
                                // warning is shown only while m_CustomerNameIndex is 0.
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    // When the index is not 0, the prompt is skipped and the row
                                    // simply goes on with a null column.
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        // The same warning text is used in both blank-name
                                        // branches.
                                        string msg = "This Employee Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        // The result is compared by its enum name.
                                        // Convert.ToString on DialogResult.Cancel gives "Cancel",
                                        // and DialogResult.Ignore gives "Ignore".
                                        DialogResult result = BriveVel.CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                        // Cancel aborts the save. Ignore sets m_CustomerNameIndex
                                        // to 1, so later saves on this form skip the warning. Any
                                        // other result falls through.
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            // Inside this branch the index is already 0, so it
                                            // stays 0 and the next save prompts again.
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            // Returning here also skips every row below this one,
                                            // so those rows are neither cleaned nor stored.
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            // Only Ignore changes the index. Any other answer that
                                            // is not Cancel leaves it at 0, so the prompt comes
                                            // back on the next save.
                                            m_CustomerNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    // Whatever the answer, the column cell ends up null here.
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[2].Value == null)
                                {
                                    // Reaching this branch means the column cell is non-null,
                                    // because the both-null case was handled above.
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        // Example: a column of "<None>", no constant and an index
                                        // of 0 give the same prompt as the both-null case.
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            string msg = "This Employee Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            // Cancel and Ignore act here exactly as in the
                                            // both-null branch above.
                                            DialogResult result = BriveVel.CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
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
                                        // The column is nulled for every answer that does not
                                        // return, so Mappings stores "" for the name field.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    // A non-empty constant takes precedence over the column for
                                    // the name row.
                                    row.Cells[1].Value = null;
                                }
                                // A null column with a constant of "" passes none of the three
                                // tests above, and both cells stay as they are.
                                break;
                            // MiddleName and LastName get only the plain cleanup, so unlike
                            // FirstName a blank column never prompts for them.
                            case "MiddleName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "LastName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The address fields, from EmployeeAddr1 through EmployeePostalCode,
                            // all use the same column-only cleanup.
                            case "EmployeeAddr1":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "EmployeeAddr2":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "EmployeeCity":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "EmployeeState":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "EmployeePostalCode":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // PrintAs is cleaned like the other plain text fields.
                            case "PrintAs":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The phone, pager and fax fields are plain fields as well. A number
                            // typed as a constant is stored as text by the Set calls after the
                            // switch.
                            case "Phone":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "Mobile":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "Pager":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "PagerPIN":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "AltPhone":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "Fax":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // SSN and Email get the same cleanup. The content of the column or
                            // constant is not checked here.
                            case "SSN":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "Email":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // EmployeeType and Gender get no check that the value is one of a
                            // fixed set. Only the "<None>" and "" cleanup applies.
                            case "EmployeeType":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "Gender":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // A date row with no constant behaves like a plain field. A non-empty
                            // constant is accepted if it parses in the current culture or exactly
                            // as dd/MM/yyyy under the invariant culture. For example, "25/12/2020"
                            // fails the first test under a month-first culture but passes the
                            // second.
                            case "HiredDate":
                                // With both cells null, the row is left untouched and later adds
                                // "0" to ConstantFlag.
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    break;
                                }
                                else if (row.Cells[2].Value == null)
                                {
                                    // With no constant this is the plain cleanup, so a mapped date
                                    // column is never parsed here.
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                    break;
                                }
                                // A constant of "" skips validation and leaves the column as it
                                // is.
                                if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    // A string that parses this way is kept unchanged. The 758
                                    // step then clears the column because the constant is present.
                                    if (DateTime.TryParse(row.Cells[2].Value.ToString(), out tempDateTime))
                                        break;
                                    // flag is local to this block and only records whether the
                                    // exact-format parse succeeded.
                                    bool flag = false;
                                    try
                                    {
                                        // ParseExact throws a FormatException when the text does
                                        // not match, and the catch turns that into false.
                                        // "05/01/2020" matches the exact pattern, while "5/1/2020"
                                        // does not, although it may already have passed TryParse.
                                        DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                            System.Globalization.CultureInfo.InvariantCulture);
                                        flag = true;
                                    }
                                    catch
                                    { flag = false; }
                                    if (flag == true)
                                        break;

                                    // The rejected constant is quoted in the message. For example,
                                    // "2020-13-40" fails both parses and is shown back to the
                                    // user.
                                    string msg = "This HiredDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping." +
                                        "If you press cancel this record will not be added to QuickBooks."
                                        + "If Ignore it will proceed.";
                                    DialogResult result = BriveVel.CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    // Cancel clears both the column and the constant and abandons
                                    // the whole save. Ignore clears only the column and keeps the
                                    // constant.
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        // Clearing cell 2 removes the rejected constant from the
                                        // grid before the save is abandoned.
                                        row.Cells[1].Value = null;
                                        row.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        // Because only the column is cleared, the rejected
                                        // constant is the value stored for this field.
                                        row.Cells[1].Value = null;
                                        break;
                                    }

                                }
                                // This line is also reached when the prompt returns neither Cancel
                                // nor Ignore. Both cells stay, and the step after the switch then
                                // clears the column because the constant is non-empty.
                                break;
                            // ReleasedDate repeats the HiredDate steps with its own warning text.
                            case "ReleasedDate":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    break;
                                }
                                else if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                    break;
                                }
                                if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    // TryParse uses the current culture, so the same constant can
                                    // pass on one machine and fail on another unless it also
                                    // matches dd/MM/yyyy exactly.
                                    if (DateTime.TryParse(row.Cells[2].Value.ToString(), out tempDateTime))
                                        break;
                                    bool flag = false;
                                    try
                                    {
                                        DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                            System.Globalization.CultureInfo.InvariantCulture);
                                        flag = true;
                                    }
                                    catch
                                    { flag = false; }
                                    if (flag == true)
                                        break;

                                    string msg = "This ReleasedDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping." +
                                        "If you press cancel this record will not be added to QuickBooks."
                                        + "If Ignore it will proceed.";
                                    DialogResult result = BriveVel.CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        row.Cells[1].Value = null;
                                        row.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        row.Cells[1].Value = null;
                                        break;
                                    }

                                }
                                break;
                            // BirthDate repeats the same date steps, again with its own warning
                            // text.
                            case "BirthDate":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    break;
                                }
                                else if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                    break;
                                }
                                if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    // Example: under a day-first culture, "31/12/1990" passes here
                                    // and the exact-format test is never reached.
                                    if (DateTime.TryParse(row.Cells[2].Value.ToString(), out tempDateTime))
                                        break;
                                    bool flag = false;
                                    try
                                    {
                                        DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                            System.Globalization.CultureInfo.InvariantCulture);
                                        flag = true;
                                    }
                                    catch
                                    { flag = false; }
                                    if (flag == true)
                                        break;

                                    string msg = "This BirthDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping." +
                                        "If you press cancel this record will not be added to QuickBooks."
                                        + "If Ignore it will proceed.";
                                    DialogResult result = BriveVel.CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        row.Cells[1].Value = null;
                                        row.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        row.Cells[1].Value = null;
                                        break;
                                    }

                                }
                                break;

                            // AccountNumber, Notes and BillingRateFullName are plain fields with
                            // the column-only cleanup.
                            case "AccountNumber":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "Notes":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "BillingRateFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The payroll fields from here on are cleaned the same way. Pay period
                            // and class values are not compared against any list here.
                            case "EmployeePayrollPayPeriod":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "EmployeePayrollClassFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // This cleanup does not set the conflict flag.
                            // EmployeePayrollClearEarningsFlag is set after the Set calls, and
                            // only if a cell is still non-null then.
                            case "EmployeePayrollClearEarnings":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The wage item, rate and rate percent rows each have their own flag
                            // for the conflict checks after the loop.
                            case "EmployeePayrollEarningsPayrollItemWageFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // A rate column of "<None>" is nulled here. Without a constant the
                            // rate then does not count as mapped and cannot cause a conflict.
                            case "EmployeePayrollEarningsRate":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "EmployeePayrollEarningsRatePercent":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The two time-data fields get only the plain cleanup.
                            case "EmployeePayrollIsUsingTimeDataToCreatePaychecks":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "EmployeePayrollUseTimeDataToCreatePaychecks":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The sick-hours fields get the plain cleanup. Only the accrual start
                            // date below has date checks.
                            case "EmployeePayrollSickHoursHoursAvailable":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "EmployeePayrollSickHoursAccrualPeriod":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "EmployeePayrollSickHoursHoursAccrued":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "EmployeePayrollSickHoursMaximumHours":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "EmployeePayrollSickHoursIsResettingHoursEachNewYear":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "EmployeePayrollSickHoursHoursUsed":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Accrual start dates follow the same constant date rules as the hire
                            // date, with their own warning text.
                            case "EmployeePayrollSickHoursAccrualStartDate":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    break;
                                }
                                else if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                    break;
                                }
                                if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    // Example: "2021-01-01" passes TryParse under common cultures,
                                    // so the row keeps it as its constant.
                                    if (DateTime.TryParse(row.Cells[2].Value.ToString(), out tempDateTime))
                                        break;
                                    bool flag = false;
                                    try
                                    {
                                        DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                            System.Globalization.CultureInfo.InvariantCulture);
                                        flag = true;
                                    }
                                    catch
                                    { flag = false; }
                                    if (flag == true)
                                        break;

                                    string msg = "This EmployeePayrollInfo SickHours Accrual StartDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping." +
                                        "If you press cancel this record will not be added to QuickBooks."
                                        + "If Ignore it will proceed.";
                                    DialogResult result = BriveVel.CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        row.Cells[1].Value = null;
                                        row.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        row.Cells[1].Value = null;
                                        break;
                                    }

                                }
                                break;
                            // The vacation-hours fields mirror the sick-hours ones: plain cleanup,
                            // with date checks only for the accrual start date.
                            case "EmployeePayrollVacationHoursHoursAvailable":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "EmployeePayrollVacationHoursAccrualPeriod":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "EmployeePayrollVacationHoursHoursAccrued":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "EmployeePayrollVacationHoursMaximumHours":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "EmployeePayrollVacationHoursIsResettingHoursEachNewYear":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "EmployeePayrollVacationHoursHoursUsed":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The vacation accrual start date uses the same date validation as the
                            // sick-hours accrual date.
                            case "EmployeePayrollVacationHoursAccrualStartDate":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    break;
                                }
                                else if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                    break;
                                }
                                if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    if (DateTime.TryParse(row.Cells[2].Value.ToString(), out tempDateTime))
                                        break;
                                    bool flag = false;
                                    try
                                    {
                                        DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                            System.Globalization.CultureInfo.InvariantCulture);
                                        flag = true;
                                    }
                                    catch
                                    { flag = false; }
                                    if (flag == true)
                                        break;

                                    string msg = "This EmployeePayrollInfo VacationHours Accrual StartDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping." +
                                        "If you press cancel this record will not be added to QuickBooks."
                                        + "If Ignore it will proceed.";
                                    DialogResult result = BriveVel.CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        row.Cells[1].Value = null;
                                        row.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        row.Cells[1].Value = null;
                                        break;
                                    }

                                }
                                break;
                            // ExternalGUID is the last listed field. A field name with no case
                            // skips cleanup entirely, so a column of "<None>" is stored as is for
                            // it unless a constant is present.
                            case "ExternalGUID":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }

                        // For every row, a non-empty constant replaces the column. Only the
                        // constant is stored for that field.
                        if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                        {
                            // Example: a column of "Status" with a constant of "Active" ends with
                            // the column null, Mappings storing "" and ConstantMappings storing
                            // "Active".
                            row.Cells[1].Value = null;
                        }

                        // The column, constant and function stores get an entry for every row.
                        // Null becomes an empty string, and for functions "<None>" does too.
                        mappingobj.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                        // The constant cell is stored as given, so a constant of "" and a null
                        // constant both end up as "".
                        mappingobj.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                        // The function cell plays no part in the used-row test below, so a row
                        // with only a function adds "0".
                        mappingobj.FunctionMappings.Set(row.Cells[0].Value.ToString(), row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : row.Cells[3].Value.ToString());
                        // A row counts as used when either cell is non-null after cleanup. A
                        // constant cell holding an empty string is non-null, so a row whose column
                        // was cleared but whose constant is "" still adds "1" and sets its
                        // earnings flag.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            ConstantFlag = ConstantFlag + "0";
                        }
                        else
                        {
                            ConstantFlag = ConstantFlag + "1";
                            // Only these four field names matter here. Every other used row just
                            // adds its "1".
                            switch (row.Cells[0].Value.ToString())
                            {
                                case "EmployeePayrollClearEarnings":
                                    EmployeePayrollClearEarningsFlag = 1;
                                    break;
                                case "EmployeePayrollEarningsPayrollItemWageFullName":
                                    EmployeePayrollEarningsPayrollItemWageFullNameFlag = 1;
                                    break;
                                case "EmployeePayrollEarningsRate":
                                    EmployeePayrollEarningsRate = 1;
                                    break;
                                case "EmployeePayrollEarningsRatePercent":
                                    EmployeePayrollEarningsRatePercentFlag = 1;
                                    break;

                            }
                        }
                    }
                    // When no row is used, an information message is shown and nothing is saved.
                    if (ConstantFlag.Contains("1"))
                    {
                        // Both start true, meaning no conflict, and each can only be set to false.
                        bool ED = true;
                        bool ER = true;
                        // Clear earnings may not be combined with any of the wage item, rate or
                        // rate percent rows. Mapping clear earnings together with the rate, for
                        // example, sets ED to false.
                        if (EmployeePayrollClearEarningsFlag == 1)
                        {
                            // Example: with ClearEarnings and WageFullName mapped but neither rate
                            // row, ED becomes false and ER stays true, so only the first warning
                            // appears.
                            if (EmployeePayrollEarningsPayrollItemWageFullNameFlag == 1 || EmployeePayrollEarningsRate == 1 || EmployeePayrollEarningsRatePercentFlag == 1)
                            {
                                ED = false;
                            }
                        }
                        // Rate and rate percent together form a second, separate conflict. It is
                        // asked about after the first warning is ignored, or on its own when there
                        // is no clearing conflict.
                        if (EmployeePayrollEarningsRate == 1 && EmployeePayrollEarningsRatePercentFlag == 1)
                        {
                            // Example: with rate and rate percent both mapped and no
                            // ClearEarnings, ED stays true and ER becomes false, which leads to
                            // the else branch and its single prompt.
                            ER = false;
                        }
                        // Any of the four ED and ER combinations can reach a save. Each conflict
                        // that exists must first be answered with Ignore on its own prompt.
                        if (ED == false)
                        {
                            string msg = "This Employee mapping contains invalid mapping fields ." +
                                        "Please either select ClearEarnings or Earnings."
                                        + "If you have not selected ClearEarnings then select Earnings. If you click Ignore it will proceed without changing mapping.";
                            DialogResult result = BriveVel.CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                            // A result other than Cancel or Ignore skips both inner branches. The
                            // method then reaches its end without saving.
                            if (Convert.ToString(result) == "Cancel")
                            {
                                return;
                            }
                            else if (Convert.ToString(result) == "Ignore")
                            {
                                // Ignoring the clearing conflict still leads to the rate conflict
                                // prompt if that conflict also exists. Both must be ignored to
                                // save.
                                if (ER == false)
                                {
                                    string msg1 = "This Employee mapping contains invalid mapping fields ." +
                                        "Please either select EmployeePayrollEarningsRate or EmployeePayrollEarningsRatePercent."
                                        + "If you have not selected EmployeePayrollEarningsRate then select EmployeePayrollEarningsRatePercent. If you click Ignore it will proceed without changing mapping.";
                                    DialogResult result1 = BriveVel.CommonUtilities.ShowMappingMessage(msg1, MessageBoxIcon.Warning);
                                    // Cancel here returns even though the first warning was
                                    // already ignored.
                                    if (Convert.ToString(result1) == "Cancel")
                                    {
                                        return;
                                    }
                                    else if (Convert.ToString(result1) == "Ignore")
                                    {
                                        // In Create mode a blank name text box blocks the save,
                                        // even though the name used comes from the dialog (mname).
                                        if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                                        {
                                            // MSG017 is shown only in New mode. In other modes a
                                            // blank text box does not stop the save.
                                            MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG017"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            return;
                                        }
                                        // A null MappingsList skips the duplicate check, so any
                                        // name is accepted.
                                        if (MappingsList != null)
                                        {
                                            // Duplicate names are compared lowercased and trimmed,
                                            // so "Payroll " matches "payroll". The scan stops at
                                            // the first null entry, and entries after it are not
                                            // compared.
                                            for (int iCounter = 0; iCounter < MappingsList.Length; iCounter++)
                                            {
                                                if (MappingsList[iCounter] == null) break;
                                                // ToLower uses the current culture, so the
                                                // comparison follows that culture's casing rules.
                                                if (MappingsList[iCounter].ToString().ToLower().Trim() == mname.ToLower().Trim())
                                                {
                                                    // A duplicate ends the method before ImType is set
                                                    // or Save is called.
                                                    MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG026"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    return;
                                                }
                                            }
                                        }
                                        // The import type is stamped onto the mapping just before
                                        // it is saved.
                                        mappingobj.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                                        // If Save throws, the flag assignment, the combo box item
                                        // and the success message are all skipped.
                                        mappingobj.Save();
                                        // The flag field is set only after Save has returned.
                                        flag = true;
                                        // The new name is added to the picker so it can be
                                        // selected without reloading.
                                        comboBoxMappingNames.Items.Add(mappingobj.Name);
                                        // The MSG007 text is used as a format string, with the
                                        // saved name as its first argument.
                                        MessageBox.Show(string.Format(MessageCodes.GetValue("ZaldaBex MSG007"), mappingobj.Name), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        return;

                                    }
                                    // Reached when the second prompt returns neither Cancel nor
                                    // Ignore. The method returns and the mapping is not saved.
                                    return;
                                }
                                // This save path is reached when the clearing conflict is ignored
                                // and there is no rate conflict. It runs the same name checks as
                                // the other paths.
                                if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                                {
                                    // This is the same New-mode blank-name rule as on the other
                                    // save paths.
                                    MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG017"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                                // Example: with MappingsList holding "A", null, "B" and a dialog
                                // name of "b", the scan stops at the null and the save goes ahead.
                                if (MappingsList != null)
                                {
                                    for (int iCounter = 0; iCounter < MappingsList.Length; iCounter++)
                                    {
                                        if (MappingsList[iCounter] == null) break;
                                        if (MappingsList[iCounter].ToString().ToLower().Trim() == mname.ToLower().Trim())
                                        {
                                            MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG026"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            return;
                                        }
                                    }
                                }
                                // ImType holds the ToString text of the selected import type as it
                                // is when the save happens.
                                mappingobj.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                                mappingobj.Save();
                                flag = true;
                                comboBoxMappingNames.Items.Add(mappingobj.Name);
                                MessageBox.Show(string.Format(MessageCodes.GetValue("ZaldaBex MSG007"), mappingobj.Name), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                        }
                        else
                        {
                            // There is no clearing conflict on this path, but the rate conflict is
                            // still asked about before saving.
                            if (ER == false)
                            {
                                string msg1 = "This Employee mapping contains invalid mapping fields ." +
                                    "Please either select EmployeePayrollEarningsRate or EmployeePayrollEarningsRatePercent."
                                    + "If you have not selected EmployeePayrollEarningsRate then select EmployeePayrollEarningsRatePercent. If you click Ignore it will proceed without changing mapping.";
                                DialogResult result1 = BriveVel.CommonUtilities.ShowMappingMessage(msg1, MessageBoxIcon.Warning);
                                // Only Cancel returns at once. Ignore goes on to the name checks
                                // and the save.
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    return;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG017"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                    if (MappingsList != null)
                                    {
                                        for (int iCounter = 0; iCounter < MappingsList.Length; iCounter++)
                                        {
                                            if (MappingsList[iCounter] == null) break;
                                            if (MappingsList[iCounter].ToString().ToLower().Trim() == mname.ToLower().Trim())
                                            {
                                                // A duplicate found here also ends the method with
                                                // nothing saved, even though the rate prompt was
                                                // ignored.
                                                MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG026"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                return;
                                            }
                                        }
                                    }
                                    mappingobj.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                                    // Save on this path runs only after the rate prompt was
                                    // answered with Ignore.
                                    mappingobj.Save();
                                    flag = true;
                                    comboBoxMappingNames.Items.Add(mappingobj.Name);
                                    MessageBox.Show(string.Format(MessageCodes.GetValue("ZaldaBex MSG007"), mappingobj.Name), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }
                                // Any prompt result other than Cancel or Ignore ends here without
                                // saving.
                                return;
                            }
                            // There is no conflict at all on this path. Only the blank-name and
                            // duplicate checks remain before saving.
                            if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                            {
                                MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG017"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                            if (MappingsList != null)
                            {
                                for (int iCounter = 0; iCounter < MappingsList.Length; iCounter++)
                                {
                                    if (MappingsList[iCounter] == null) break;
                                    if (MappingsList[iCounter].ToString().ToLower().Trim() == mname.ToLower().Trim())
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG026"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                            }
                            mappingobj.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                            // Every return above this point leaves the method without calling
                            // Save.
                            mappingobj.Save();
                            flag = true;
                            comboBoxMappingNames.Items.Add(mappingobj.Name);
                            MessageBox.Show(string.Format(MessageCodes.GetValue("ZaldaBex MSG007"), mappingobj.Name), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }

                    }
                    else
                    {
                        // Every row was empty, so there is nothing to store.
                        MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG035"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Reached when every row added "0". This includes an empty grid when the
                        // column check was skipped. The message is informational, and mappingobj
                        // is dropped.
                        return;
                    }
                }
                else
                {
                    // Reached for any name-dialog result other than OK. No grid cell has been
                    // changed at this point.
                    return;
                }
            }
        }
	}
}

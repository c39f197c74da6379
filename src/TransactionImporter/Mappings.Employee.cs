/*
 * Checks the field-mapping grid of the mapping form for employee records and saves it as a named
 * user mapping. In new mode it saves a freshly built mapping; otherwise it rewrites the mapping
 * held in the shared CommonUtilities instance. Each grid row is one target field. The method turns
 * '<None>' and blank entries into null, lets a non-empty constant override a chosen column, checks
 * date constants, and writes column, constant and function into the mapping's three collections.
 * Prompts answered with Cancel return at once and leave the form open, while Ignore continues.
 * After the loop it rejects an all-empty grid and warns about conflicting earnings fields. New
 * mode also checks the name and looks for duplicates before Save, and the form then closes with
 * DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using BriveVel;
using System.Data;
using Microsoft.Win32;
#region USINGBLOCKS
#endregion
namespace TransactionImporter
{
    public partial class Mappings : System.Windows.Forms.Form
    {

        /// <summary>
        /// The method expects the grid to be filled already. It returns without closing the form
        /// after any Cancel answer, any failed check or an all-empty grid. Every other path reaches
        /// the DialogResult.OK and Close at the end. That includes edit mode with no selected
        /// mapping, which closes without saving anything. State is shared with the rest of the form
        /// through m_Mode, m_CustomerNameIndex, MappingsList, flag and the CommonUtilities
        /// singleton.
        /// </summary>
        protected void SaveEmployeeMapping()
        {
            // check gains one character per grid row: '1' when the row ends up with a column or a
            // constant, and '0' when both cells are null. Only whether it contains a '1' is used
            // afterwards. For example, three rows where only the second is filled give "010",
            // which passes. An empty grid leaves check as the empty string, which fails.
            string check = string.Empty;
            // earning and the three variables below act as 0/1 flags. They record whether the
            // ClearEarnings, wage item, Rate and RatePercent rows are filled, and they feed the
            // conflict checks after the row loop.
            int earning = 0;
            int payloenWages = 0;
            int Rate = 0;
            int ratepercent = 0;
            // Edit mode needs an entry chosen in the names box. Index 0 is rejected with the
            // TIMSG006 error before any grid cell is touched, and the form stays open.
            if (m_Mode != MappingMode.New && comboBoxMappingNames.SelectedIndex == 0)
            {
                MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis TIMSG006"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // New mode builds a fresh UserMappings from the grid. The else branch further down
            // instead rewrites the mapping object already stored as SelectedMapping.
            if (m_Mode == MappingMode.New)
            {
                UserMappings newMapping = new UserMappings();
                if (newMapping != null)
                {
                    // Trim already strips both ends, so '  Weekly  ' becomes 'Weekly'. The same
                    // trimmed text from the box is later used for the empty-name check, the
                    // duplicate scan and the entry added to the names box.
                    newMapping.Name = textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                    // The import type is stored as the ToString text of the type currently
                    // selected in the shared CommonUtilities instance.
                    newMapping.ImType = BriveVel.CommonUtilities.GetInstance().SelectedImportType.ToString();
                    newMapping.MappingType = ConnectedSoft;

                    // Cell 0 of each row holds the field name, cell 1 the chosen source column,
                    // cell 2 a constant and cell 3 a function. Cell 0 is read with ToString, so
                    // every row needs a non-null name or the loop throws.
                    foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                    {
                        // The switch only normalizes the cells of this row in place. Field names
                        // not listed skip it and go straight to the constant override and the
                        // three Set calls below.
                        switch (dr.Cells[0].Value.ToString())
                        {
                            case "IsActive":
                            case "Salutation":
                                // '<None>' and an empty string both mean no column. Nulling the
                                // cell makes the Set below store an empty string, and the row
                                // counts as empty in check unless a constant is present.
                                if (dr.Cells[1].Value != null &&
                                                (dr.Cells[1].Value.ToString() == "<None>" ||
                                                dr.Cells[1].Value.ToString() == string.Empty)
                                            )
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;
                            #region FirstName
                            // FirstName is the only field whose absence is questioned.
                            // m_CustomerNameIndex is a form field that outlives this call. After
                            // an Ignore answer it becomes 1 and later saves in the same form skip
                            // the prompt. Cancel sets it to 0, so the next attempt asks again.
                            case "FirstName":

                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {
                                    // Neither a column nor a constant is set. The user is asked
                                    // only while the prompt has not yet been ignored; otherwise
                                    // the row is just left empty.
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string message = "This Employee Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                        // Cancel returns before anything is saved and before the
                                        // form closes, so the user can fix the grid. Rows handled
                                        // earlier in this loop keep the cell values they were
                                        // normalized to, and their Set calls have already run on
                                        // the new object.
                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dr.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result1) == "Ignore")
                                        {
                                            // Ignore records the answer and carries on with
                                            // FirstName unmapped. The row then counts as '0' in
                                            // check.
                                            m_CustomerNameIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        // Reached when the prompt was already ignored earlier, so
                                        // the row is stored as unmapped without asking.
                                        dr.Cells[1].Value = null;
                                    }

                                }
                                else
                                {
                                    // Cell 1 is non-null here because the case where both cells
                                    // are null was handled above, so ToString on it cannot throw.
                                    if (dr.Cells[2].Value == null)
                                    {
                                        // A '<None>' or blank column with no constant is treated
                                        // like an empty row and raises the same prompt under the
                                        // same m_CustomerNameIndex rule.
                                        if (dr.Cells[1].Value.ToString() == "<None>" ||
                                                            dr.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_CustomerNameIndex == 0)
                                            {
                                                string message = "This Employee Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                                if (Convert.ToString(result1) == "Cancel")
                                                {
                                                    m_CustomerNameIndex = 0;
                                                    dr.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(result1) == "Ignore")
                                                {
                                                    m_CustomerNameIndex = 1;
                                                    dr.Cells[1].Value = null;
                                                }
                                            }
                                            // This runs whatever the answer, so a '<None>' or
                                            // blank column is always stored as unmapped even when
                                            // the prompt is skipped.
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    else if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != String.Empty)
                                    {
                                        // A non-empty constant wins over a chosen column, so the
                                        // column is dropped. An empty-string constant leaves the
                                        // column as it was.
                                        dr.Cells[1].Value = null;
                                    }
                                }



                                break;
                            #endregion
                            // These fields get no check beyond turning '<None>' or blank into
                            // null. A null cell is left alone, and a real column name passes
                            // through unchanged.
                            case "MiddleName":
                            case "LastName":
                            case "EmployeeAddr1":
                            case "EmployeeAddr2":
                            case "EmployeeCity":
                            case "EmployeeState":
                            case "EmployeePostalCode":
                            case "PrintAs":
                            case "Phone":
                            case "Mobile":
                            case "Pager":
                            case "PagerPIN":
                            case "AltPhone":
                            case "Fax":
                            case "SSN":
                            case "Email":
                            case "EmployeeType":
                            case "Gender":
                                if (dr.Cells[1].Value != null &&
                                        (dr.Cells[1].Value.ToString() == "<None>" ||
                                        dr.Cells[1].Value.ToString() == string.Empty)
                                    )
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;
                            #region Dates
                            // A date field may take a column or a constant. A constant must parse
                            // as a date: first through TryParse with the current culture's rules,
                            // then as exact dd/MM/yyyy with the invariant culture.
                            case "HiredDate":

                                // With no column and no constant the row simply stays empty.
                                // Unlike FirstName, no prompt is shown.
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {

                                }
                                else
                                {
                                    // With only a column set, '<None>' or blank becomes null. The
                                    // column's contents are not examined.
                                    if (dr.Cells[2].Value == null)
                                    {
                                        if (dr.Cells[1].Value.ToString() == "<None>" ||
                                                            dr.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        // An empty-string constant skips the parse. It is also
                                        // skipped by the override after the switch, which only
                                        // fires for non-empty constants.
                                        if (dr.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dt = new DateTime();
                                            // Worked case: under a month-first culture, a value
                                            // whose first part is 25 fails TryParse because 25 is
                                            // no month, but ParseExact reads it as day 25 and it
                                            // is accepted. The parsed values are discarded; only
                                            // success matters, and the constant text is stored
                                            // unchanged.
                                            if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool isProperFormat = false;
                                                // ParseExact throws on a mismatch, so the try/catch
                                                // turns the result into the isProperFormat flag
                                                // instead of letting the exception escape.
                                                try
                                                {
                                                    DateTime dt1 = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    isProperFormat = true;
                                                }
                                                catch
                                                {
                                                    isProperFormat = false;
                                                }

                                                // The user is warned only when both parsers reject
                                                // the text, and the message shows the rejected
                                                // value.
                                                if (!isProperFormat)
                                                {
                                                    string message = "This HiredDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping."
                                             + "If you press cancel this record will not be added to QuickBooks."
                                             + "If Ignore it will proceed.";
                                                    System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                                    // Cancel clears both the column and the constant of
                                                    // this row in the grid, then leaves the method.
                                                    // Nothing is saved, and the form stays open with the
                                                    // bad constant removed.
                                                    if (Convert.ToString(result1) == "Cancel")
                                                    {
                                                        dr.Cells[1].Value = null;
                                                        dr.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    else if (Convert.ToString(result1) == "Ignore")
                                                    {
                                                        // Ignore clears only the column. The rejected
                                                        // constant stays in cell 2 and is saved exactly as
                                                        // typed by the ConstantMappings call below.
                                                        dr.Cells[1].Value = null;
                                                    }
                                                }
                                            }



                                        }
                                    }
                                }

                                break;
                            // ReleasedDate follows the HiredDate rules: no prompt when empty,
                            // column normalization, and the two-step parse for a constant.
                            case "ReleasedDate":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {

                                }
                                else
                                {
                                    if (dr.Cells[2].Value == null)
                                    {
                                        if (dr.Cells[1].Value.ToString() == "<None>" ||
                                                            dr.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (dr.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            // The initial value of dt is overwritten by TryParse.
                                            // Only the returned success flag is read.
                                            DateTime dt = new DateTime();
                                            if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool isProperFormat = false;
                                                try
                                                {
                                                    DateTime dt1 = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    isProperFormat = true;
                                                }
                                                catch
                                                {
                                                    isProperFormat = false;
                                                }

                                                if (!isProperFormat)
                                                {
                                                    // The warning names the field so the user can tell
                                                    // which date constant failed when several are set.
                                                    string message = "This ReleasedDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping."
                                             + "If you press cancel this record will not be added to QuickBooks."
                                             + "If Ignore it will proceed.";
                                                    System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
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
                            // BirthDate uses the same two-step parse and the same Cancel and
                            // Ignore handling as HiredDate.
                            case "BirthDate":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {

                                }
                                else
                                {
                                    if (dr.Cells[2].Value == null)
                                    {
                                        if (dr.Cells[1].Value.ToString() == "<None>" ||
                                                            dr.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (dr.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dt = new DateTime();
                                            if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool isProperFormat = false;
                                                try
                                                {
                                                    DateTime dt1 = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    isProperFormat = true;
                                                }
                                                catch
                                                {
                                                    isProperFormat = false;
                                                }

                                                if (!isProperFormat)
                                                {
                                                    string message = "This BirthDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping."
                                             + "If you press cancel this record will not be added to QuickBooks."
                                             + "If Ignore it will proceed.";
                                                    System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                                    if (Convert.ToString(result1) == "Cancel")
                                                    {
                                                        dr.Cells[1].Value = null;
                                                        dr.Cells[2].Value = null;
                                                        // A Cancel here ends the whole save, even when later
                                                        // rows would have been valid.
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
                            #endregion

                            // These payroll fields, including the four tracked for the earnings
                            // conflict, only get '<None>' and blank normalization here. The
                            // conflict between them is judged after every row has been read.
                            case "AccountNumber":
                            case "Notes":
                            case "BillingRateFullName":
                            case "EmployeePayrollPayPeriod":
                            case "EmployeePayrollClassFullName":
                            case "EmployeePayrollClearEarnings":
                            case "EmployeePayrollEarningsPayrollItemWageFullName":
                            case "EmployeePayrollEarningsRate":
                            case "EmployeePayrollEarningsRatePercent":
                            case "EmployeePayrollIsUsingTimeDataToCreatePaychecks":
                            case "EmployeePayrollUseTimeDataToCreatePaychecks":
                            case "EmployeePayrollSickHoursHoursAvailable":
                            case "EmployeePayrollSickHoursAccrualPeriod":
                            case "EmployeePayrollSickHoursHoursAccrued":
                            case "EmployeePayrollSickHoursMaximumHours":
                            case "EmployeePayrollSickHoursIsResettingHoursEachNewYear":
                            case "EmployeePayrollSickHoursHoursUsed":
                                if (dr.Cells[1].Value != null &&
                                        (dr.Cells[1].Value.ToString() == "<None>" ||
                                        dr.Cells[1].Value.ToString() == string.Empty)
                                    )
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;

                            #region Date
                            // The sick-hours accrual start date is checked like HiredDate. Its
                            // warning spells out the field name in words.
                            case "EmployeePayrollSickHoursAccrualStartDate":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {

                                }
                                else
                                {
                                    if (dr.Cells[2].Value == null)
                                    {
                                        if (dr.Cells[1].Value.ToString() == "<None>" ||
                                                            dr.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (dr.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dt = new DateTime();
                                            // TryParse depends on the current thread culture, so
                                            // the same constant can pass on one machine and fail
                                            // on another. The dd/MM/yyyy retry does not depend on
                                            // culture.
                                            if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool isProperFormat = false;
                                                try
                                                {
                                                    DateTime dt1 = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    isProperFormat = true;
                                                }
                                                catch
                                                {
                                                    isProperFormat = false;
                                                }

                                                if (!isProperFormat)
                                                {
                                                    string message = "This EmployeePayrollInfo SickHours Accrual StartDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping."
                                             + "If you press cancel this record will not be added to QuickBooks."
                                             + "If Ignore it will proceed.";
                                                    System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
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
                            #endregion
                            // The vacation-hours fields mirror the sick-hours group and get
                            // normalization only.
                            case "EmployeePayrollVacationHoursHoursAvailable":
                            case "EmployeePayrollVacationHoursAccrualPeriod":
                            case "EmployeePayrollVacationHoursHoursAccrued":
                            case "EmployeePayrollVacationHoursMaximumHours":
                            case "EmployeePayrollVacationHoursIsResettingHoursEachNewYear":
                            case "EmployeePayrollVacationHoursHoursUsed":
                                if (dr.Cells[1].Value != null &&
                                        (dr.Cells[1].Value.ToString() == "<None>" ||
                                        dr.Cells[1].Value.ToString() == string.Empty)
                                    )
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;
                            #region Dates Section
                            // The vacation accrual start date uses the same two-step parse and the
                            // same Cancel and Ignore handling as the other date fields.
                            case "EmployeePayrollVacationHoursAccrualStartDate":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {

                                }
                                else
                                {
                                    if (dr.Cells[2].Value == null)
                                    {
                                        if (dr.Cells[1].Value.ToString() == "<None>" ||
                                                            dr.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (dr.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dt = new DateTime();
                                            if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool isProperFormat = false;
                                                try
                                                {
                                                    DateTime dt1 = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    isProperFormat = true;
                                                }
                                                catch
                                                {
                                                    isProperFormat = false;
                                                }

                                                if (!isProperFormat)
                                                {
                                                    string message = "This EmployeePayrollInfo VacationHours Accrual StartDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping."
                                             + "If you press cancel this record will not be added to QuickBooks."
                                             + "If Ignore it will proceed.";
                                                    System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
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
                            #endregion

                            // ExternalGUID tests for null before normalizing, so the effect
                            // matches the other plain fields. The text is not checked as a GUID.
                            case "ExternalGUID":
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
                        // This runs for every row, including names the switch does not list. A
                        // non-empty constant nulls cell 1, so Mappings stores an empty column and
                        // ConstantMappings stores the constant. For example, column 'Phone' with
                        // constant 'X' ends as column '' and constant 'X'.
                        if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty)
                        {
                            dr.Cells[1].Value = null;
                        }
                        // Every row writes its field name as the key into all three collections,
                        // with null turned into an empty string. So even a row with nothing set
                        // gets empty entries.
                        newMapping.Mappings.Set(
                        dr.Cells[0].Value.ToString(),
                        dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString()
                        );

                        newMapping.ConstantMappings.Set(
                            dr.Cells[0].Value.ToString(),
                            dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString()
                            );

                        // The function cell uses '<None>' as its unselected value, so that text is
                        // stored as empty too.
                        newMapping.FunctionMappings.Set(
                                                     dr.Cells[0].Value.ToString(),
                                                     dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dr.Cells[3].Value.ToString()
                                                    );
                        // A row counts as filled when either cell is non-null after normalization.
                        // An empty-string constant is non-null, so it still counts as filled.
                        if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                        {
                            check = check + "0";
                        }
                        else
                        {
                            check = check + "1";
                            // Only filled rows reach this switch, so a ClearEarnings row left at
                            // '<None>' or blank does not set earning.
                            switch (dr.Cells[0].Value.ToString())
                            {

                                case "EmployeePayrollClearEarnings":
                                    earning = 1;
                                    break;
                                case "EmployeePayrollEarningsPayrollItemWageFullName":
                                    payloenWages = 1;
                                    break;
                                case "EmployeePayrollEarningsRate":
                                    Rate = 1;
                                    break;
                                case "EmployeePayrollEarningsRatePercent":
                                    ratepercent = 1;
                                    break;


                            }

                        }
                    }
                    // If no row is filled, the MSG035 message appears and the method returns
                    // without saving or closing. An empty grid ends here too, because check stays
                    // empty.
                    if (check.Contains("1"))
                    {
                        // isclearearning becomes false when ClearEarnings is filled together with
                        // any of the wage item, Rate or RatePercent. israte becomes false when
                        // Rate and RatePercent are both filled. Example: ClearEarnings plus Rate
                        // gives isclearearning false and israte true. Rate plus RatePercent alone
                        // gives the reverse.
                        bool isclearearning = true;
                        bool israte = true;
                        if (earning == 1)
                        {
                            if (payloenWages == 1 || Rate == 1 || ratepercent == 1)
                            {
                                isclearearning = false;
                            }
                        }
                        if (Rate == 1 && ratepercent == 1)
                        {
                            israte = false;
                        }
                        // When both conflicts are present, the ClearEarnings warning comes first
                        // and the Rate warning only after Ignore, so saving takes two Ignore
                        // answers. Cancel at either prompt returns without saving.
                        if (isclearearning == false)
                        {
                            string message = "This Employee mapping contains invalid mapping fields .Please either select ClearEarnings or Earnings."
                                             + "If you have not selected ClearEarnings then select Earnings. If you click Ignore it will proceed without changing mapping.";
                            System.Windows.Forms.DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                            if (Convert.ToString(result) == "Cancel")
                            {
                                return;
                            }
                            else if (Convert.ToString(result) == "Ignore")
                            {
                                // The Rate conflict is raised only after the ClearEarnings
                                // conflict was ignored. Without it, the else branch saves
                                // directly.
                                if (israte == false)
                                {
                                    message = "This Employee mapping contains invalid mapping fields .Please either select EmployeePayrollEarningsRate or EmployeePayrollEarningsRatePercent."
                                                     + "If you have not selected EmployeePayrollEarningsRate then select EmployeePayrollEarningsRatePercent. If you click Ignore it will proceed without changing mapping.";
                                    result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        // SelectedMapping is pointed at the new object before the
                                        // name and duplicate checks, so it stays set even when one
                                        // of those checks returns without saving.
                                        BriveVel.CommonUtilities.GetInstance().SelectedMapping = newMapping;

                                        // An empty or all-whitespace name stops the save with the
                                        // MSG017 warning and moves focus to the name box. The form
                                        // stays open so the user can type a name.
                                        if (textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                                        {
                                            System.Windows.Forms.MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG017"),
                                                "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            textBoxMappingName.Focus();
                                            return;
                                        }


                                        // MappingsList is scanned from index 0, and the scan stops
                                        // at the first null entry. Names stored after a null slot
                                        // are not compared.
                                        if (MappingsList != null)
                                        {
                                            for (int mappingsList = 0; mappingsList < MappingsList.Length; mappingsList++)
                                            {
                                                if (MappingsList[mappingsList] == null)
                                                    break;

                                                // The result of a name clash depends on the del
                                                // control. When it is disabled, the clash is refused
                                                // with MSG026. When it is enabled, the match leads
                                                // to newMapping.Remove(), the scan goes on, and Save
                                                // still runs.
                                                if (del.Enabled == false)
                                                {
                                                    // Both sides are lower-cased and trimmed, so '
                                                    // Weekly ' and 'weekly' match. Spaces inside the
                                                    // name still count, so 'Week ly' differs from
                                                    // 'Weekly'.
                                                    if (MappingsList[mappingsList].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                                    {
                                                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG026"),
                                                            "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                        return;
                                                    }
                                                }
                                                else
                                                {
                                                    // This branch also compares lower-cased, trimmed
                                                    // text, so it finds the same clashes. Remove is
                                                    // called on the new mapping object, not on the list
                                                    // entry.
                                                    if (MappingsList[mappingsList].ToString().ToLower().Trim() == textBoxMappingName.Text.ToLower().Trim())
                                                    {
                                                        newMapping.Remove();
                                                    }
                                                }

                                            }
                                        }

                                        // Only this call persists the mapping. Afterwards flag is
                                        // set to true for the form, the trimmed name is added to
                                        // the names box, and MSG007 is formatted with the saved
                                        // Name.
                                        newMapping.Save();
                                        flag = true;
                                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                                        System.Windows.Forms.MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG007"),
                                        newMapping.Name), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);


                                    }
                                }
                                else
                                {
                                    // Only the ClearEarnings conflict was present and the user
                                    // ignored it. The save sequence below matches the one in the
                                    // branch above.
                                    BriveVel.CommonUtilities.GetInstance().SelectedMapping = newMapping;


                                    if (textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                                    {
                                        System.Windows.Forms.MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG017"),
                                            "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        textBoxMappingName.Focus();
                                        return;
                                    }


                                    if (MappingsList != null)
                                    {
                                        for (int mappingsList = 0; mappingsList < MappingsList.Length; mappingsList++)
                                        {
                                            if (MappingsList[mappingsList] == null)
                                                break;

                                            // The duplicate handling here depends on the del
                                            // control in the same way as the double-Ignore path.
                                            if (del.Enabled == false)
                                            {
                                                if (MappingsList[mappingsList].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                                {
                                                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG026"),
                                                        "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    return;
                                                }
                                            }
                                            else
                                            {
                                                if (MappingsList[mappingsList].ToString().ToLower().Trim() == textBoxMappingName.Text.ToLower().Trim())
                                                {
                                                    newMapping.Remove();
                                                }
                                            }

                                        }
                                    }

                                    newMapping.Save();
                                    flag = true;
                                    comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                                    System.Windows.Forms.MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG007"),
                                    newMapping.Name), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }


                            }

                        }
                        else if (israte == false)
                        {
                            // Only the Rate conflict is present, so one Ignore answer is enough to
                            // reach the save.
                            string message = "This Employee mapping contains invalid mapping fields .Please either select EmployeePayrollEarningsRate or EmployeePayrollEarningsRatePercent."
                                             + "If you have not selected EmployeePayrollEarningsRate then select EmployeePayrollEarningsRatePercent. If you click Ignore it will proceed without changing mapping.";
                            System.Windows.Forms.DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                            if (Convert.ToString(result) == "Cancel")
                            {
                                return;
                            }
                            else if (Convert.ToString(result) == "Ignore")
                            {
                                // As in the other paths, SelectedMapping takes the new object
                                // before the name check can return.
                                BriveVel.CommonUtilities.GetInstance().SelectedMapping = newMapping;


                                if (textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                                {
                                    System.Windows.Forms.MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG017"),
                                        "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    textBoxMappingName.Focus();
                                    return;
                                }


                                if (MappingsList != null)
                                {
                                    // In this path a name clash is always refused with MSG026,
                                    // whatever the state of the del control. No Remove call takes
                                    // place.
                                    for (int mappingsList = 0; mappingsList < MappingsList.Length; mappingsList++)
                                    {
                                        if (MappingsList[mappingsList] == null)
                                            break;

                                        if (MappingsList[mappingsList].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                        {
                                            MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG026"),
                                                "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            return;
                                        }
                                    }
                                }

                                newMapping.Save();
                                flag = true;
                                comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                                System.Windows.Forms.MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG007"),
                                newMapping.Name), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);


                            }
                        }
                        else
                        {
                            // No conflict was found. The usual save path runs, and any existing
                            // name is refused regardless of case.
                            BriveVel.CommonUtilities.GetInstance().SelectedMapping = newMapping;

                            if (textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                            {
                                System.Windows.Forms.MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG017"),
                                    "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                textBoxMappingName.Focus();
                                return;
                            }


                            if (MappingsList != null)
                            {
                                // Here too the scan ends at the first null slot of MappingsList.
                                for (int mappingsList = 0; mappingsList < MappingsList.Length; mappingsList++)
                                {
                                    if (MappingsList[mappingsList] == null)
                                        break;

                                    if (MappingsList[mappingsList].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                    {
                                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG026"),
                                            "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                            }

                            // Save comes first, then the flag, the names box entry and the MSG007
                            // message, in the same order as the other new-mode paths.
                            newMapping.Save();
                            flag = true;
                            comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                            System.Windows.Forms.MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG007"),
                            newMapping.Name), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                        }
                    }
                    else
                    {
                        // Reached when check holds only '0' characters, or is empty because the
                        // grid has no rows.
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG035"),
                                BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                }

            }
            else
            {
                // Edit mode works on the mapping object held by the shared CommonUtilities
                // instance. If that is null, all of the work below is skipped and the method falls
                // through to close the form with DialogResult.OK without saving.
                UserMappings newMapping = BriveVel.CommonUtilities.GetInstance().SelectedMapping;
                if (newMapping != null)
                {
                    GetInstance();
                    // The source columns chosen in the grid, which this run writes into the
                    // mapping, are checked against the column names of TestSheetName. When no
                    // column names come back, the check is skipped.
                    System.Collections.ObjectModel.Collection<string> columnNames = BriveVel.ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                    if (columnNames != null && newMapping != null)
                    {
                        bool isColumnFound = false;
                        // The loop stops at the first non-empty source column missing from the
                        // sheet. Contains compares exact strings, so case matters. Example: grid
                        // columns "Name" and "Phone" against a sheet with only "Name" fail at
                        // "Phone". An unmapped row always passes. A grid with no rows leaves
                        // isColumnFound false and is rejected as well.
                        for (int index = 0; index < dataGridViewMapping.Rows.Count; index++)
                        {
                            // GridColumn is called once for the emptiness test and again for the
                            // lookup, so both calls must return the same text for a row.
                            if (GridColumn(index) != string.Empty)
                            {
                                isColumnFound = columnNames.Contains(GridColumn(index));
                            }
                            else
                            {
                                isColumnFound = true;
                            }
                            if (!isColumnFound)
                                break;
                        }
                        if (!isColumnFound)
                        {
                            // The MSG028 message ends the save before any grid cell is rewritten,
                            // so the grid stays exactly as the user left it.
                            MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG028"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }

                    // From here the row handling repeats the new-mode loop: the same
                    // normalization, prompts and override. The three Set calls are made on the
                    // selected mapping instead of a fresh object.
                    foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                    {


                        // As in new mode, cell 0 must be non-null on every row.
                        switch (dr.Cells[0].Value.ToString())
                        {
                            case "IsActive":
                            case "Salutation":
                                if (dr.Cells[1].Value != null &&
                                                (dr.Cells[1].Value.ToString() == "<None>" ||
                                                dr.Cells[1].Value.ToString() == string.Empty)
                                            )
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;
                            #region FirstName
                            case "FirstName":

                                // m_CustomerNameIndex is shared with the new-mode path. An Ignore
                                // given while creating a mapping also silences this prompt when
                                // editing later in the same form instance.
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string message = "This Employee Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dr.Cells[1].Value = null;
                                            // A Cancel here returns after the Set calls for
                                            // earlier rows have already run on the selected
                                            // mapping, though Save is not called.
                                            return;
                                        }
                                        else if (Convert.ToString(result1) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        dr.Cells[1].Value = null;
                                    }

                                }
                                else
                                {
                                    if (dr.Cells[2].Value == null)
                                    {
                                        if (dr.Cells[1].Value.ToString() == "<None>" ||
                                                            dr.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_CustomerNameIndex == 0)
                                            {
                                                string message = "This Employee Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                                if (Convert.ToString(result1) == "Cancel")
                                                {
                                                    m_CustomerNameIndex = 0;
                                                    dr.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(result1) == "Ignore")
                                                {
                                                    m_CustomerNameIndex = 1;
                                                    dr.Cells[1].Value = null;
                                                }
                                            }
                                            // As in new mode, the column is cleared whatever the
                                            // answer, so a '<None>' FirstName is always stored
                                            // empty.
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    else if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != String.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }



                                break;
                            #endregion
                            case "MiddleName":
                            case "LastName":
                            case "EmployeeAddr1":
                            case "EmployeeAddr2":
                            case "EmployeeCity":
                            case "EmployeeState":
                            case "EmployeePostalCode":
                            case "PrintAs":
                            case "Phone":
                            case "Mobile":
                            case "Pager":
                            case "PagerPIN":
                            case "AltPhone":
                            case "Fax":
                            case "SSN":
                            case "Email":
                            case "EmployeeType":
                            case "Gender":
                                // Plain edit-mode fields: '<None>' or blank becomes null, and
                                // anything else passes through unchanged.
                                if (dr.Cells[1].Value != null &&
                                        (dr.Cells[1].Value.ToString() == "<None>" ||
                                        dr.Cells[1].Value.ToString() == string.Empty)
                                    )
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;
                            #region Dates
                            // Date constants in edit mode get the same current-culture check
                            // followed by the dd/MM/yyyy fallback.
                            case "HiredDate":

                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {

                                }
                                else
                                {
                                    if (dr.Cells[2].Value == null)
                                    {
                                        if (dr.Cells[1].Value.ToString() == "<None>" ||
                                                            dr.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (dr.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dt = new DateTime();
                                            // Parsing depends on the culture the application runs
                                            // under. A constant that passes TryParse is stored as
                                            // typed, not reformatted.
                                            if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool isProperFormat = false;
                                                try
                                                {
                                                    DateTime dt1 = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    isProperFormat = true;
                                                }
                                                catch
                                                {
                                                    isProperFormat = false;
                                                }

                                                if (!isProperFormat)
                                                {
                                                    string message = "This HiredDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping."
                                             + "If you press cancel this record will not be added to QuickBooks."
                                             + "If Ignore it will proceed.";
                                                    System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                                    if (Convert.ToString(result1) == "Cancel")
                                                    {
                                                        // Cancel removes the constant from the grid row. A
                                                        // second save attempt then treats the field as empty
                                                        // unless the user types a new value.
                                                        dr.Cells[1].Value = null;
                                                        dr.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    else if (Convert.ToString(result1) == "Ignore")
                                                    {
                                                        // Ignore keeps the rejected constant, which is then
                                                        // written to ConstantMappings as typed.
                                                        dr.Cells[1].Value = null;
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }

                                break;
                            // ReleasedDate in edit mode is handled the same way as in new mode.
                            case "ReleasedDate":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {

                                }
                                else
                                {
                                    if (dr.Cells[2].Value == null)
                                    {
                                        if (dr.Cells[1].Value.ToString() == "<None>" ||
                                                            dr.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (dr.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dt = new DateTime();
                                            if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool isProperFormat = false;
                                                try
                                                {
                                                    DateTime dt1 = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    isProperFormat = true;
                                                }
                                                catch
                                                {
                                                    isProperFormat = false;
                                                }

                                                if (!isProperFormat)
                                                {
                                                    string message = "This ReleasedDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping."
                                             + "If you press cancel this record will not be added to QuickBooks."
                                             + "If Ignore it will proceed.";
                                                    System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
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
                            // BirthDate in edit mode: same parse order, prompt and answers.
                            case "BirthDate":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {

                                }
                                else
                                {
                                    if (dr.Cells[2].Value == null)
                                    {
                                        if (dr.Cells[1].Value.ToString() == "<None>" ||
                                                            dr.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (dr.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dt = new DateTime();
                                            if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool isProperFormat = false;
                                                try
                                                {
                                                    DateTime dt1 = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    isProperFormat = true;
                                                }
                                                catch
                                                {
                                                    isProperFormat = false;
                                                }

                                                if (!isProperFormat)
                                                {
                                                    string message = "This BirthDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping."
                                             + "If you press cancel this record will not be added to QuickBooks."
                                             + "If Ignore it will proceed.";
                                                    System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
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
                            #endregion

                            // The edit-mode payroll fields get normalization only. The earnings
                            // conflict is judged after the loop.
                            case "AccountNumber":
                            case "Notes":
                            case "BillingRateFullName":
                            case "EmployeePayrollPayPeriod":
                            case "EmployeePayrollClassFullName":
                            case "EmployeePayrollClearEarnings":
                            case "EmployeePayrollEarningsPayrollItemWageFullName":
                            case "EmployeePayrollEarningsRate":
                            case "EmployeePayrollEarningsRatePercent":
                            case "EmployeePayrollIsUsingTimeDataToCreatePaychecks":
                            case "EmployeePayrollUseTimeDataToCreatePaychecks":
                            case "EmployeePayrollSickHoursHoursAvailable":
                            case "EmployeePayrollSickHoursAccrualPeriod":
                            case "EmployeePayrollSickHoursHoursAccrued":
                            case "EmployeePayrollSickHoursMaximumHours":
                            case "EmployeePayrollSickHoursIsResettingHoursEachNewYear":
                            case "EmployeePayrollSickHoursHoursUsed":
                                if (dr.Cells[1].Value != null &&
                                        (dr.Cells[1].Value.ToString() == "<None>" ||
                                        dr.Cells[1].Value.ToString() == string.Empty)
                                    )
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;

                            #region Date
                            // The edit-mode sick-hours accrual start date uses the shared date
                            // rules.
                            case "EmployeePayrollSickHoursAccrualStartDate":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {

                                }
                                else
                                {
                                    if (dr.Cells[2].Value == null)
                                    {
                                        if (dr.Cells[1].Value.ToString() == "<None>" ||
                                                            dr.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (dr.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dt = new DateTime();
                                            if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool isProperFormat = false;
                                                try
                                                {
                                                    DateTime dt1 = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    isProperFormat = true;
                                                }
                                                catch
                                                {
                                                    isProperFormat = false;
                                                }

                                                if (!isProperFormat)
                                                {
                                                    string message = "This EmployeePayrollInfo SickHours Accrual StartDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping."
                                             + "If you press cancel this record will not be added to QuickBooks."
                                             + "If Ignore it will proceed.";
                                                    System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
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
                            #endregion
                            // The edit-mode vacation-hours fields get normalization only.
                            case "EmployeePayrollVacationHoursHoursAvailable":
                            case "EmployeePayrollVacationHoursAccrualPeriod":
                            case "EmployeePayrollVacationHoursHoursAccrued":
                            case "EmployeePayrollVacationHoursMaximumHours":
                            case "EmployeePayrollVacationHoursIsResettingHoursEachNewYear":
                            case "EmployeePayrollVacationHoursHoursUsed":
                                if (dr.Cells[1].Value != null &&
                                        (dr.Cells[1].Value.ToString() == "<None>" ||
                                        dr.Cells[1].Value.ToString() == string.Empty)
                                    )
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;
                            #region Dates Section
                            // The edit-mode vacation accrual start date uses the shared date
                            // rules.
                            case "EmployeePayrollVacationHoursAccrualStartDate":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {

                                }
                                else
                                {
                                    if (dr.Cells[2].Value == null)
                                    {
                                        if (dr.Cells[1].Value.ToString() == "<None>" ||
                                                            dr.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (dr.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dt = new DateTime();
                                            if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool isProperFormat = false;
                                                try
                                                {
                                                    DateTime dt1 = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    isProperFormat = true;
                                                }
                                                catch
                                                {
                                                    isProperFormat = false;
                                                }

                                                if (!isProperFormat)
                                                {
                                                    string message = "This EmployeePayrollInfo VacationHours Accrual StartDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping."
                                             + "If you press cancel this record will not be added to QuickBooks."
                                             + "If Ignore it will proceed.";
                                                    System.Windows.Forms.DialogResult result1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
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
                            #endregion

                            // Edit-mode ExternalGUID: null is left as it is, and '<None>' or blank
                            // becomes null.
                            case "ExternalGUID":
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
                        // The constant override runs again for every field name, so a non-empty
                        // constant clears the column in edit mode too.
                        if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty)
                        {
                            dr.Cells[1].Value = null;
                        }
                        // The same null-to-empty rule as in new mode, with the field name as the
                        // key in each of the three collections.
                        newMapping.Mappings.Set(
                        dr.Cells[0].Value.ToString(),
                        dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString()
                        );

                        newMapping.ConstantMappings.Set(
                            dr.Cells[0].Value.ToString(),
                            dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString()
                            );
                        newMapping.FunctionMappings.Set(
                                                     dr.Cells[0].Value.ToString(),
                                                     dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dr.Cells[3].Value.ToString()
                                                    );
                        // check and the earnings flags are filled the same way as in new mode.
                        if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                        {
                            check = check + "0";
                        }
                        else
                        {
                            check = check + "1";
                            switch (dr.Cells[0].Value.ToString())
                            {

                                case "EmployeePayrollClearEarnings":
                                    earning = 1;
                                    break;
                                case "EmployeePayrollEarningsPayrollItemWageFullName":
                                    payloenWages = 1;
                                    break;
                                case "EmployeePayrollEarningsRate":
                                    Rate = 1;
                                    break;
                                case "EmployeePayrollEarningsRatePercent":
                                    ratepercent = 1;
                                    break;


                            }

                        }
                    }
                    // An edit that leaves every row empty is refused with MSG035 rather than
                    // saved.
                    if (check.Contains("1"))
                    {
                        bool isclearearning = true;
                        bool israte = true;
                        if (earning == 1)
                        {
                            if (payloenWages == 1 || Rate == 1 || ratepercent == 1)
                            {
                                isclearearning = false;
                            }
                        }
                        if (Rate == 1 && ratepercent == 1)
                        {
                            israte = false;
                        }
                        // Edit mode shows the same conflict prompts but saves without a name check
                        // or duplicate scan. The mapping keeps the Name it already had.
                        if (isclearearning == false)
                        {
                            string message = "This Employee mapping contains invalid mapping fields .Please either select ClearEarnings or Earnings."
                                             + "If you have not selected ClearEarnings then select Earnings. If you click Ignore it will proceed without changing mapping.";
                            System.Windows.Forms.DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                            if (Convert.ToString(result) == "Cancel")
                            {
                                return;
                            }
                            else if (Convert.ToString(result) == "Ignore")
                            {
                                if (israte == false)
                                {
                                    message = "This Employee mapping contains invalid mapping fields .Please either select EmployeePayrollEarningsRate or EmployeePayrollEarningsRatePercent."
                                                     + "If you have not selected EmployeePayrollEarningsRate then select EmployeePayrollEarningsRatePercent. If you click Ignore it will proceed without changing mapping.";
                                    result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        // After two Ignore answers the existing mapping is saved.
                                        // The text box's trimmed content is added to the names
                                        // box, and MSG007 shows newMapping.Name.
                                        newMapping.Save();
                                        flag = true;
                                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                                        System.Windows.Forms.MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG007"),
                                        newMapping.Name), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }
                                }
                                else
                                {
                                    // Only the ClearEarnings conflict was ignored, so the mapping
                                    // is saved directly.
                                    newMapping.Save();
                                    flag = true;
                                    comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                                    System.Windows.Forms.MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG007"),
                                    newMapping.Name), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }


                            }

                        }
                        else if (israte == false)
                        {
                            string message = "This Employee mapping contains invalid mapping fields .Please either select EmployeePayrollEarningsRate or EmployeePayrollEarningsRatePercent."
                                             + "If you have not selected EmployeePayrollEarningsRate then select EmployeePayrollEarningsRatePercent. If you click Ignore it will proceed without changing mapping.";
                            System.Windows.Forms.DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                            if (Convert.ToString(result) == "Cancel")
                            {
                                return;
                            }
                            else if (Convert.ToString(result) == "Ignore")
                            {
                                // Only the Rate conflict was present and ignored, so the mapping
                                // is saved.
                                newMapping.Save();
                                flag = true;
                                comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                                System.Windows.Forms.MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG007"),
                                newMapping.Name), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            // No conflict was found, so the mapping is saved straight away.
                            newMapping.Save();
                            flag = true;
                            comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                            System.Windows.Forms.MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG007"),
                                newMapping.Name), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                        }
                    }
                    else
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG035"),
                                BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                }

            }
            // Reached after every save path, and also when edit mode had no selected mapping. Any
            // return above skips it and leaves the form open. Setting DialogResult on a form shown
            // with ShowDialog already ends the dialog, and Close also closes a form that was shown
            // without ShowDialog.
            this.DialogResult = DialogResult.OK;
            Close();
        }
    }
}

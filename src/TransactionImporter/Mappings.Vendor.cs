/*
 * Turns the rows of the mapping grid into a saved field mapping. It either updates the mapping
 * already held as the shared selection or builds and names a new one. Each grid row carries a
 * field name, a source column, a constant and a function choice in cells 0 to 3. The code blanks
 * placeholder entries, lets a non-empty constant override the column, and writes the three values
 * into the mapping's Mappings, ConstantMappings and FunctionMappings collections. Warnings with
 * Cancel and Ignore choices can stop the save part way through, and a per-row flag string decides
 * whether anything was mapped before Save is called. The method returns nothing; success shows as
 * DialogResult.OK, the flag field set to true and the name added to the combo box.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Forms;
using TransactionImporter;
using BriveVel;
using EDI.Constant;
using System.Data.OleDb;
using System.Globalization;

namespace TransactionImporter
{
    public partial class Mappings : System.Windows.Forms.Form
    { 
        /// <summary>
        /// Runs one of two branches chosen by m_Mode. Any mode other than New edits the mapping in
        /// CommonUtilities.GetInstance().SelectedMapping, while New builds a fresh UserMappings.
        /// Both branches apply the same per-row cleanup and finish the same way. Only the edit
        /// branch checks grid columns against the sheet headers, and only the New branch checks the
        /// mapping name. Early returns other than the missing-selection case leave the form open,
        /// and grid cells already cleared for earlier rows stay cleared, because the cleanup edits
        /// the grid cells in place.
        /// </summary>
        protected void SaveVendorMapping()
        {


            ////function written for validations
            string checkFlags = string.Empty;

            #region space for validations

            // This test and the branch below check the same condition separately, so the
            // first-entry rejection happens before the selected mapping is read or any header is
            // fetched.
            if (m_Mode != MappingMode.New)
            {
                // Outside New mode the first combo entry cannot be saved. The user must pick a later
                // entry.
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    // The text comes from MessageCodes by key, so the wording is not in this file.
                    // The method returns before touching the grid or any mapping.
                    System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // Edit path. Values are written into the mapping object that is already selected, and
            // its name is neither asked for nor checked for duplicates here.
            if (m_Mode != MappingMode.New)
            {
                // Reads the shared selection once, so every Set call in the loop below goes to
                // this same instance and the Save at the end persists it.
                UserMappings selectedMapping = CommonUtilities.GetInstance().SelectedMapping;
                if (selectedMapping == null)
                {
                    // With nothing selected there is nothing to update, so the form closes as if
                    // it had succeeded: the dialog result is OK even though no mapping was saved.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    return;
                }
                GetInstance();
                // Fetches the header names of the sheet named by TestSheetName through the Excel
                // utility singleton. The grid's column choices are checked against this list
                // before any row is processed.
                Collection<string> colHeader = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                bool isFound;
                // When the header list is null, the column test is skipped and the save continues
                // with the grid column names untested.
                if (colHeader != null && selectedMapping != null)
                {
                    // Reset before the scan. The loop overwrites it on every row, so after the
                    // loop it holds the result for the row where the scan stopped, or for the last
                    // row.
                    isFound = false;
                    // If the grid has no rows, isFound stays false and the missing-column
                    // warning is shown.
                    for (int index = 0; index < dataGridViewMapping.Rows.Count; index++)
                    {
                        // A row whose grid column text is empty has no source column to check, so
                        // it counts as found and the scan moves on.
                        if (GridColumn(index) != string.Empty)
                        {
                            // Collection<string>.Contains uses the default string equality, an
                            // exact, case-sensitive match, so a column picked as Amount does not
                            // match a header spelled amount.
                            isFound = colHeader.Contains(GridColumn(index));
                        }
                        else
                        {
                            isFound = true;
                        }
                        // Stops at the first column that is not found. With headers A and B and
                        // grid columns A, empty and Z, rows 0 and 1 leave isFound true, row 2 sets
                        // it false, and the warning below is shown.
                        if (!isFound)
                            break;
                    }
                    if (!isFound)
                    {
                        // Warns and returns before any row is cleaned or written, so the selected
                        // mapping and the grid keep their current values.
                        System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                // Walks every grid row in display order. Cell 0 holds the field name used as the
                // key, cell 1 the source column, cell 2 the constant and cell 3 the function
                // choice. Cells 1 and 2 are cleaned in place before the row is copied into the
                // three collections of the selected mapping.
                foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                {
                    #region space for mapping validations
                    /////This space written for the validations on Mapping Row items values//////
                    switch (row.Cells[0].Value.ToString())
                    {
                        // Name is the only field here whose absence triggers a prompt. The three
                        // branches cover: nothing mapped at all, a column set to the placeholder
                        // or to empty text with no constant, and a constant that is present.
                        case "Name":
                            // Both the column and the constant are null, so without this branch
                            // the field would be saved as unmapped.
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                // m_CustomerNameIndex lives on the form rather than in this
                                // method. Once the user chooses Ignore it becomes 1 and later
                                // saves on the same form skip this prompt. Within this method it
                                // is only reset to 0 after a Cancel, which can only happen when
                                // the prompt was shown, that is, while it was already 0.
                                if (m_CustomerNameIndex == 0)
                                {
                                    string strCustomerValidationMessage = "This Vendor Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    // ShowMappingMessage returns a DialogResult, which is compared
                                    // through its enum name as text. A result other than Cancel or
                                    // Ignore matches neither branch, and the row continues with
                                    // its column cleared.
                                    DialogResult drResultCustomerValidationMsg = CommonUtilities.ShowMappingMessage(strCustomerValidationMessage, MessageBoxIcon.Warning);
                                    if (Convert.ToString(drResultCustomerValidationMsg) == "Cancel")
                                    {
                                        // Cancel stops the whole save. Rows before this one have
                                        // already gone through Set on the selected mapping, but
                                        // Save has not been called and the form stays open.
                                        // Keeping the index at 0 means the prompt appears again on
                                        // the next attempt.
                                        m_CustomerNameIndex = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(drResultCustomerValidationMsg) == "Ignore")
                                    {
                                        // Ignore records the choice so that the prompt is not
                                        // repeated, then lets this row be stored with an empty
                                        // column mapping.
                                        m_CustomerNameIndex = 1;
                                        row.Cells[1].Value = null;
                                    }
                                }
                                // Runs for every outcome that does not return, so the Name column
                                // is always null when this branch ends.
                                row.Cells[1].Value = null;
                            }
                            else if ((row.Cells[2].Value == null) && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                            {
                                if (m_CustomerNameIndex == 0)
                                {
                                    // Same once-per-form prompt flow as the both-null case, with
                                    // its own wording. Cancel, Ignore and other results behave
                                    // exactly as above.
                                    string strCustomerValidationMessage = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult drResultCustomerValidationMsg = CommonUtilities.ShowMappingMessage(strCustomerValidationMessage, MessageBoxIcon.Warning);
                                    if (Convert.ToString(drResultCustomerValidationMsg) == "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(drResultCustomerValidationMsg) == "Ignore")
                                    {
                                        m_CustomerNameIndex = 1;
                                        row.Cells[1].Value = null;
                                    }
                                }
                                row.Cells[1].Value = null;
                            }
                            else if (row.Cells[2].Value != null)
                            {
                                // A constant that is an empty string does not clear the column, so
                                // a row with an empty constant and a real column keeps the column.
                                if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    // A non-empty constant takes precedence over the column. The
                                    // shared step after the switch does the same for every field.
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // IsActive and the fields after it, up to OpenBalanceDate, share one rule:
                        // a column set to the placeholder or to empty text becomes null, any other
                        // text is kept unchecked, and a null column is left alone.
                        case "IsActive":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Unlike Name, no prompt is shown when this field is left unmapped. The
                        // row simply adds a '0' to checkFlags.
                        case "CompanyName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Salutation":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "FirstName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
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
                        // The five address lines are handled independently. Leaving any of them
                        // blank neither affects the others nor stops the save.
                        case "VendorAddr1":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "VendorAddr2":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "VendorAddr3":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "VendorAddr4":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "VendorAddr5":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;

                        // City, state, postal code and country get no format or lookup test. Only
                        // the placeholder and empty text are recognised as no column.
                        case "VendorCity":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "VendorState":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "VendorPostalCode":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "VendorCountry":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "VendorNote":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Phone, alternate phone, fax and email text is not checked for format.
                        // Whatever column name was picked is stored as it stands.
                        case "Phone":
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
                        case "Email":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Contact rows follow the plain rule. A constant typed for them is still
                        // cleared of its column by the shared override after the switch.
                        case "Contact":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "AltContact":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "NameOnCheck":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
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
                        case "VendorTypeFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "TermsFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Numeric fields get no number test here. A constant such as abc for
                        // CreditLimit is stored as typed, unlike the date test that
                        // OpenBalanceDate applies to its constant.
                        case "CreditLimit":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "VendorTaxIdent":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Flag-like fields are treated as text as well. No true or false value is
                        // enforced on either the column or the constant.
                        case "IsVendorEligibleFor1099":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "OpenBalance":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Apart from Name, this is the only field whose constant is inspected. A
                        // constant that fails both date parses brings up a Cancel or Ignore
                        // prompt.
                        case "OpenBalanceDate":
                            // When both cells are null nothing happens, and the row later flags
                            // '0'.
                            if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                            {
                                // With no constant, the outer test guarantees the column is not
                                // null, so the ToString calls below only see a real value.
                                if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime testDate;
                                    // First tries the current culture's date rules. Text accepted
                                    // here needs no further test and the row goes on unchanged.
                                    if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out testDate))
                                    {
                                        // Holds whether the fallback parse succeeded. It starts
                                        // false, so any exception leaves it false.
                                        bool checker = false;
                                        try
                                        {
                                            // Fallback for day-first text: a two-digit day,
                                            // two-digit month and four-digit year separated by
                                            // slashes, accepted whatever the machine's culture is.
                                            // A value with a one-digit day is rejected by this
                                            // pattern.
                                            DateTime testExact = DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            checker = true;
                                        }
                                        catch { checker = false; }

                                        // Reached only when neither parse accepted the constant.
                                        if (!checker)
                                        {
                                            string msg = "This OpenBalanceDate constant value (" +
                                                         row.Cells[2].Value +
                                                         ") is not valid for this mapping." +
                                                         "If you press cancel this record will not be added to QuickBooks." +
                                                         "If Ignore it will proceed.";

                                            // The message includes the rejected constant text, so
                                            // the user sees which value failed.
                                            DialogResult drRes = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(drRes) == "Cancel")
                                            {
                                                // Cancel clears both cells of this row before
                                                // returning, so the grid no longer shows the
                                                // rejected constant and nothing is saved.
                                                row.Cells[1].Value = null;
                                                row.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(drRes) == "Ignore")
                                            {
                                                // Ignore keeps the rejected constant in cell 2. Only
                                                // the column is cleared, and the constant is still
                                                // written to ConstantMappings below.
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                            }
                            // Any other dialog result keeps both cells as they are and moves on to
                            // the next step for this row.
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
                        case "ExternalGUID":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // The sales tax fields through CurrencyFullName use the same placeholder
                        // rule. None of them depends on another field's value.
                        case "SalesTaxCodeFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesTaxCountry":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "IsSalesTaxAgency":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesTaxReturnFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "TaxRegistrationNumber":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ReportingPeriod":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // The paired tracked-on flags and account names are not checked against
                        // each other. Either one can be mapped without the other.
                        case "IsTaxTrackedOnPurchases":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "TaxOnPurchasesAccountFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "IsTaxTrackedOnSales":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "TaxOnSalesAccountFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "IsTaxOnTax":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "PrefillAccountFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "CurrencyFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Any field name not listed above still gets the placeholder cleanup. The
                        // listed plain fields behave exactly as this branch does.
                        default:
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                    }
                    #endregion
                    // Shared override after the switch: any non-empty constant clears the column.
                    // This also covers fields whose case never looked at cell 2.
                    if (row.Cells[2].Value != null)
                    {
                        if (row.Cells[2].Value.ToString() != string.Empty)
                        {
                            row.Cells[1].Value = null;
                        }
                    }
                    // The field name from cell 0 is the key in all three collections. A null
                    // column is stored as an empty string.
                    selectedMapping.Mappings.Set(row.Cells[0].Value.ToString(), (row.Cells[1].Value == null) ? string.Empty : row.Cells[1].Value.ToString());
                    // The constant is stored as text, including an empty string that was typed but
                    // never cleared.
                    selectedMapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[2].Value == null) ? string.Empty : row.Cells[2].Value.ToString());
                    // A function choice of the placeholder, or a null cell, is stored as empty
                    // text. Any other choice is kept whether or not the column or constant was
                    // set.
                    selectedMapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : row.Cells[3].Value.ToString());

                    // The flag is decided after all clearing, so a row whose only entry was the
                    // placeholder counts as '0'. A constant that is an empty string but not null
                    // counts as '1'.
                    if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                    {
                        checkFlags += "0";
                    }
                    else
                    {
                        checkFlags += "1";
                    }

                }

                // Save runs only when at least one row flagged '1'. A grid in which every row
                // ended empty goes to the message branch instead.
                if (checkFlags.Contains("1"))
                {
                    // Persists the selected mapping together with every Set made in the loop.
                    selectedMapping.Save();
                    // Form-level flag, set to true only after a successful save in either branch.
                    flag = true;
                    // The combo box gets the trimmed text of the name box, not
                    // selectedMapping.Name.
                    comboBoxMappingNames.Items.Add(this.textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                    // The message text is a format string whose first placeholder receives the
                    // mapping name. The caption also comes from MessageCodes.
                    System.Windows.Forms.MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), selectedMapping.Name), MessageCodes.GetValue("ProductName"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {

                    // Nothing was mapped. The user is told, and the form stays open with the
                    // cleaned grid.
                    System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"),
                       MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Only reached after a successful save, so OK here always means a mapping was
                // persisted.
                this.DialogResult = DialogResult.OK;
                this.Close();

            }
            else
            {
                // New path. A fresh mapping object is filled from the grid and, when the name
                // checks pass, saved and made the shared selection.
                UserMappings newMapping = new UserMappings();
                if (newMapping != null)
                {
                    // The name is taken from the text box with surrounding white space removed. It
                    // is checked for being empty only after the grid has been processed.
                    newMapping.Name = textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                    // Records the import type chosen elsewhere, as the text of the
                    // SelectedImportType value.
                    newMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    newMapping.MappingType = ConnectedSoft;

                    // Same per-row cleanup as the edit branch, but the values go into newMapping,
                    // which is only made the shared selection once the flags show that something
                    // was mapped.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        #region space for mapping validations

                        /////This space written for the validations on Mapping Row items values//////
                        switch (row.Cells[0].Value.ToString())
                        {
                            // Same Name rules as the edit branch, written with a nested test: the
                            // middle branch clears the column only when it is the placeholder or
                            // empty.
                            case "Name":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        // The prompt state in m_CustomerNameIndex is shared with
                                        // the edit branch, so an Ignore chosen in either mode
                                        // silences this prompt in both.
                                        string strCustomerValidationMessage = "This Vendor Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult drResultCustomerValidationMsg = CommonUtilities.ShowMappingMessage(strCustomerValidationMessage, MessageBoxIcon.Warning);

                                        if (Convert.ToString(drResultCustomerValidationMsg) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            // Cancel returns before newMapping is stored anywhere,
                                            // so the partly filled object is discarded. Grid cells
                                            // cleared for earlier rows stay cleared.
                                            return;
                                        }
                                        else if (Convert.ToString(drResultCustomerValidationMsg) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            // Shown for a column set to the placeholder or to
                                            // empty text. The choices have the same effect as the
                                            // prompt for the both-null case.
                                            string strCustomerValidationMessage = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult drResultCustomerValidationMsg = CommonUtilities.ShowMappingMessage(strCustomerValidationMessage, MessageBoxIcon.Warning);
                                            if (Convert.ToString(drResultCustomerValidationMsg) == "Cancel")
                                            {
                                                m_CustomerNameIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(drResultCustomerValidationMsg) == "Ignore")
                                            {
                                                m_CustomerNameIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }

                                        // Runs for every result that does not return, so the Name
                                        // column leaves this branch as null.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else if (row.Cells[2].Value != null)
                                {
                                    // As in the edit branch, an empty-string constant leaves the
                                    // column in place.
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // From here to OpenBalanceDate the plain rule applies as in the edit
                            // branch. Any change to one branch's field handling has a matching
                            // copy here.
                            case "IsActive":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "CompanyName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "Salutation":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "FirstName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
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
                            // Address lines in a new mapping are treated the same as in the edit
                            // path, with no prompt when they are unmapped.
                            case "VendorAddr1":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "VendorAddr2":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "VendorAddr3":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "VendorAddr4":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "VendorAddr5":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            case "VendorCity":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "VendorState":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "VendorPostalCode":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "VendorCountry":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "VendorNote":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "Phone":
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
                            case "Email":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "Contact":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "AltContact":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "NameOnCheck":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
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
                            case "VendorTypeFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "TermsFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // No numeric test on credit limit or balance constants, matching the
                            // edit branch.
                            case "CreditLimit":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "VendorTaxIdent":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "IsVendorEligibleFor1099":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "OpenBalance":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The same constant date test as the edit branch: the culture-based
                            // parse first, then the fixed day-first pattern, then a prompt.
                            case "OpenBalanceDate":
                                if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        // Reached with a non-null column, because the outer test
                                        // needs one of the two cells to be set and the constant is
                                        // null here.
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime testDate;
                                        // A constant accepted by the current culture passes
                                        // without a prompt.
                                        if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out testDate))
                                        {
                                            bool checker = false;
                                            try
                                            {
                                                // The invariant-culture pattern means the fallback
                                                // does not depend on regional settings. Text in any
                                                // other layout fails here.
                                                DateTime testExact = DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                checker = true;
                                            }
                                            catch { checker = false; }

                                            if (!checker)
                                            {
                                                string msg = "This OpenBalanceDate constant value (" +
                                                             row.Cells[2].Value +
                                                             ") is not valid for this mapping." +
                                                             "If you press cancel this record will not be added to QuickBooks." +
                                                             "If Ignore it will proceed.";

                                                // Cancel or Ignore decides whether the new mapping
                                                // is abandoned or keeps the unparsed constant.
                                                DialogResult drRes = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                                if (Convert.ToString(drRes) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null;
                                                    row.Cells[2].Value = null;
                                                    // Cancel here also leaves newMapping unsaved and not
                                                    // shared.
                                                    return;
                                                }
                                                else if (Convert.ToString(drRes) == "Ignore")
                                                {
                                                    // Ignore keeps the constant, which the override
                                                    // below would clear the column for anyway.
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                        }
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
                            case "ExternalGUID":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "SalesTaxCodeFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "SalesTaxCountry":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "IsSalesTaxAgency":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "SalesTaxReturnFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "TaxRegistrationNumber":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "ReportingPeriod":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "IsTaxTrackedOnPurchases":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "TaxOnPurchasesAccountFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "IsTaxTrackedOnSales":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "TaxOnSalesAccountFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "IsTaxOnTax":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "PrefillAccountFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "CurrencyFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Unlisted fields in a new mapping get the placeholder cleanup too.
                            default:
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }
                        #endregion

                        // A non-empty constant clears the column, as in the edit branch.
                        if (row.Cells[2].Value != null)
                        {
                            if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                row.Cells[1].Value = null;
                            }
                        }
                        // Fills newMapping's column collection keyed by field name, with empty
                        // text for a null column.
                        newMapping.Mappings.Set(row.Cells[0].Value.ToString(), (row.Cells[1].Value == null) ? string.Empty : row.Cells[1].Value.ToString());
                        newMapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[2].Value == null) ? string.Empty : row.Cells[2].Value.ToString());

                        // The function placeholder becomes empty text, as in the edit branch.
                        newMapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : row.Cells[3].Value.ToString());

                        // Same flag rule as the edit branch, so the two modes agree on what counts
                        // as mapped.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            checkFlags += "0";
                        }
                        else
                        {
                            checkFlags += "1";
                        }

                    }
                    // Without any '1' flag the mapping is neither shared nor saved and the method
                    // returns after its message.
                    if (checkFlags.Contains("1"))
                    {
                        // The new mapping becomes the shared selection before the name checks
                        // below, so after a blank-name or duplicate-name return the singleton
                        // still refers to this unsaved object.
                        CommonUtilities.GetInstance().SelectedMapping = newMapping;
                        // The name is checked only here, after the grid prompts, so the user may
                        // answer the Name and date prompts and then be stopped for a blank name.
                        if (this.textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                        {
                            System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // Focus moves to the name box so that the user can type a name and
                            // press save again.
                            textBoxMappingName.Focus();
                            return;
                        }
                        // Its entries are compared as text with the typed name. A null array skips
                        // the duplicate test entirely.
                        if (MappingsList != null)
                        {
                            for (int j = 0; j < MappingsList.Length; j++)
                            {
                                // The scan stops at the first null slot, so entries after a gap
                                // are never compared.
                                if (MappingsList[j] == null)
                                    break;

                                // The comparison ignores case and surrounding white space on both
                                // sides: an entry Vendors matches a typed name of " vendors ".
                                if (MappingsList[j].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                {
                                    System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    // A duplicate name stops the save. newMapping keeps the grid
                                    // values but is not written.
                                    return;
                                }
                            }
                        }
                        // Persists the new mapping only after the flag, blank-name and duplicate
                        // tests have all passed.
                        newMapping.Save();
                        flag = true;
                        // Adds the trimmed name to the combo box so that the new mapping can be
                        // chosen later without reloading the list.
                        comboBoxMappingNames.Items.Add(this.textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                        // Confirms the save with the mapping's stored name, which is the same
                        // trimmed text.
                        System.Windows.Forms.MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), newMapping.Name), MessageCodes.GetValue("ProductName"),
                            MessageBoxButtons.OK, MessageBoxIcon.Information);

                    }
                    else
                    {
                        // Nothing was mapped in the new grid, so no mapping object is kept and the
                        // form stays open.
                        System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"),
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }

                // Reached after a successful save in New mode. The form closes with OK just as in
                // the edit branch.
                this.DialogResult = DialogResult.OK;
                this.Close();

                return;
            }
        }
        #endregion
    }
}

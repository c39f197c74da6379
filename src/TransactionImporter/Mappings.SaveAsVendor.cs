/*
 * Saves the field mapping shown in the grid as a new named vendor mapping, after asking for its
 * name in a MessageMapping dialog. Each grid row names a field in its first cell, a sheet column
 * in the second, a constant in the third and a function in the fourth. Rows are cleaned in place:
 * "<None>" and blank columns become null, and a non-empty constant clears the column. Each cleaned
 * row is then written into the new mapping's three collections under its field name. The save
 * happens only when at least one row keeps a column or a constant, the name is not already in
 * MappingsList, and, in New mode, the name text box is filled. Prompts along the way can end the
 * method early; no mapping is saved then, but rows already processed stay changed in the grid.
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
        #region Private Methods

        /// <summary>
        /// Saves a Vendor mapping
        /// </summary>
        protected void SaveAsVendorMapping()
        {
            // Collects one character per grid row: "1" when the row still has a column or a
            // constant after cleaning, and "0" otherwise. For example, three rows where only the
            // second is mapped build "010". The final check only asks whether any "1" is present,
            // so the order and length matter only for that test.
            string SimpleTransaction = string.Empty;
            #region Validations

            // With the first entry of the mapping combo box selected and the name text box hidden,
            // the method stops with an error before any dialog is shown or any cell is touched.
            // Any other selection, or a visible text box, goes on to the save.
            if (comboBoxMappingNames.SelectedIndex == 0)
            {
                if (!textBoxMappingName.Visible)
                {
                    MessageBox.Show(
                        MessageCodes.GetValue("Zed Axis TIMSG006"),
                        "Zed Axis",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                        );
                    return;
                }
            }

            #endregion

            #region Regular Save

            // The MessageMapping dialog supplies the new mapping's name through mapName. Any
            // result other than OK ends the method with nothing changed.
            MessageMapping mb1 = new MessageMapping();
            DialogResult dr = mb1.ShowDialog();

            if (dr == DialogResult.OK)
            {
                // The dialog's name is kept in temp for the duplicate-name check near the end; the
                // same value is also given to the new mapping below.
                string temp = mb1.mapName;
                // The selected mapping is the source copied into the new one. When it is null, the
                // column check below is skipped as well.
                UserMappings mapping = CommonUtilities.GetInstance().SelectedMapping;
                // The new mapping starts as a fresh UserMappings. Its ConstantMappings and
                // FunctionMappings are written from the grid rows below, and its Mappings are too,
                // on top of the copy taken from the selected mapping.
                UserMappings newmapping = new UserMappings();
                GetInstance();
                
                // Column headers of the test sheet. Every non-empty column chosen in the grid
                // must appear here, or the save stops with a warning.
                Collection<string> avalilablecols = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);

                // The column check runs only when both the sheet's headers and a selected mapping
                // are available. If either is null, the grid is saved without comparing its
                // columns to the sheet.
                if ((avalilablecols != null) && (mapping != null))
                {
                    Boolean IsFoundCol = false;
                    // Stops at the first grid column that is missing from the sheet. Empty
                    // entries count as found, so unmapped fields never block the check.
                    for (int j = 0; j < dataGridViewMapping.Rows.Count; j++)
                    {
                        if (GridColumn(j) != string.Empty)
                        {
                            IsFoundCol = avalilablecols.Contains(GridColumn(j));
                        }
                        else
                        {
                            IsFoundCol = true;
                        }
                        if (!IsFoundCol)
                        {
                            break;
                        }
                    }
                    // An empty grid leaves IsFoundCol false, so the save is refused
                    // with the missing-column warning.
                    if (!IsFoundCol)
                    {
                        // The MSG028 warning ends the save before any grid cell has been changed,
                        // so the user can fix the columns and try again.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                // The selected mapping's values are carried over only when one is selected;
                // otherwise the new mapping keeps its own defaults.
                newmapping.Name = mb1.mapName;
                // The new mapping takes a copy of the selected one's Mappings, so the Set calls
                // in the loop below leave the selected mapping's column values as they were.
                if (mapping != null)
                {
                    newmapping.Mappings = new System.Collections.Specialized.NameValueCollection(mapping.Mappings);
                    newmapping.MappingType = mapping.MappingType;
                }
                string messageboxstr;

                // Every row is cleaned in place before its values are copied. The grid keeps the
                // cleaned values afterwards, even if a later prompt cancels the save. The first
                // cell is read with ToString, so each row needs a field name there.
                foreach (DataGridViewRow dr1 in dataGridViewMapping.Rows)
                {
                    // The switch picks a rule by field name. Only Name and OpenBalanceDate can
                    // prompt the user; every other field, listed or not, gets the same clean-up of
                    // "<None>" to null as the default case.
                    switch (dr1.Cells[0].Value.ToString())
                    {
                        #region Vendor
                        case "Name":

                            // Name with neither a column nor a constant is the first of two blank
                            // cases. The other is a column set to "<None>" or empty with no
                            // constant, handled further down.
                            if (dr1.Cells[1].Value == null && dr1.Cells[2].Value == null)
                            {
                                // m_CustomerNameIndex at 0 means the user has not yet chosen
                                // Ignore, so the warning is shown. Once it is 1, the prompt is
                                // skipped here and in the later blank-column branch. As a form
                                // field, it stays 1 for later saves on this form too.
                                if (m_CustomerNameIndex == 0)
                                {
                                    messageboxstr = "This Vendor Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult rbox = CommonUtilities.ShowMappingMessage(messageboxstr, MessageBoxIcon.Warning);

                                    // The dialog result is compared by its name as text. Cancel
                                    // ends the whole save and puts the index back to 0, so the
                                    // warning appears next time. Ignore sets it to 1. Any other
                                    // result falls through, and the field is saved blank as well.
                                    if (Convert.ToString(rbox) == "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        dr1.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(rbox) == "Ignore")
                                    {
                                        m_CustomerNameIndex = 1;
                                        dr1.Cells[1].Value = null;
                                    }
                                }
                                // Whatever the user chose, the column is nulled, so the Name row
                                // writes an empty string into Mappings.
                                dr1.Cells[1].Value = null;
                            }
                            else if (dr1.Cells[2].Value != null)
                            {
                                // A non-empty constant for Name replaces the column, the same as
                                // the general rule applied after the switch for every field.
                                if (dr1.Cells[2].Value.ToString() != string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }
                            else if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                            {
                                // Same prompt as the branch above, reached when the column holds
                                // "<None>" or an empty string and there is no constant. The column
                                // is nulled afterwards in every outcome that does not return.
                                if (m_CustomerNameIndex == 0)
                                {
                                    messageboxstr = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult rbox = CommonUtilities.ShowMappingMessage(messageboxstr, MessageBoxIcon.Warning);

                                    if (Convert.ToString(rbox) == "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        dr1.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(rbox) == "Ignore")
                                    {
                                        m_CustomerNameIndex = 1;
                                        dr1.Cells[1].Value = null;
                                    }
                                }
                                dr1.Cells[1].Value = null;
                            }
                            break;
                        // IsActive and every case after it down to CurrencyFullName, except
                        // OpenBalanceDate, follow one rule. A null column stays null, and a column
                        // of "<None>" or an empty string becomes null. That row is then saved as
                        // an empty string and counts as unmapped unless it has a constant.
                        case "IsActive":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "CompanyName":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "Salutation":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "FirstName":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "MiddleName":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "LastName":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "VendorAddr1":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "VendorAddr2":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "VendorAddr3":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "VendorAddr4":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "VendorAddr5":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "VendorCity":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;

                      case "VendorState":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "VendorPostalCode":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "VendorCountry":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "VendorNote":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "Phone":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "AltPhone":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "Fax":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "Email":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "Contact":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "AltContact":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "NameOnCheck":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "AccountNumber":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "Notes":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "VendorTypeFullName":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "TermsFullName":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "CreditLimit":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "VendorTaxIdent":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "IsVendorEligibleFor1099":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "OpenBalance":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "OpenBalanceDate":
                            // OpenBalanceDate has three paths. With neither cell set, nothing
                            // changes. With only a column, it gets the usual "<None>" clean-up.
                            // With a constant, a non-empty value is checked as a date.
                            if (dr1.Cells[1].Value == null && dr1.Cells[2].Value == null)
                            {
                            }
                            else if (dr1.Cells[2].Value == null)
                            {
                                // Reached only when the column is non-null, because the both-null
                                // case was taken first, so ToString here always has a value to
                                // read.
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }
                            }
                            else
                            {
                                // An empty-string constant skips both the date check and the
                                // prompt; it stays in the cell and is written as an empty
                                // constant.
                                if (dr1.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime TempDateTime;
                                    try
                                    {
                                        // DateTime.TryParse uses the current culture. A string it
                                        // accepts ends the case at once through break, which
                                        // leaves the switch and goes on to the
                                        // constant-over-column rule below.
                                        if (DateTime.TryParse(dr1.Cells[2].Value.ToString(), out TempDateTime))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            // A value the current culture rejects gets a second
                                            // chance in the fixed dd/MM/yyyy form under the
                                            // invariant culture. ParseExact throws on any
                                            // mismatch, and the catch turns that into IsValid
                                            // being false.
                                            bool IsValid = false;
                                            try
                                            {
                                                DateTime.ParseExact(dr1.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                IsValid = true;
                                            }
                                            catch
                                            {
                                                IsValid = false;
                                            }

                                            // A value accepted by the exact form leaves the switch
                                            // through break, just like a TryParse success, so the
                                            // prompt below is skipped.
                                            if (IsValid)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }

                                    // Only a non-empty constant that neither parse accepts reaches
                                    // this prompt, and the rejected value is shown inside the
                                    // message.
                                    messageboxstr = "This OpenBalanceDate constant value (" + dr1.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult rbox = CommonUtilities.ShowMappingMessage(messageboxstr, MessageBoxIcon.Warning);

                                    // Cancel clears both the column and the constant of this row
                                    // and ends the save. Ignore clears only the column, so the
                                    // rejected constant is still written to ConstantMappings. Any
                                    // other result changes neither cell here.
                                    if (Convert.ToString(rbox) == "Cancel")
                                    {
                                        dr1.Cells[1].Value = null;
                                        dr1.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(rbox) == "Ignore")
                                    {
                                        dr1.Cells[1].Value = null;

                                    }
                                }
                            }
                            break;
                        case "BillingRateFullName":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "ExternalGUID":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "SalesTaxCodeFullName":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "SalesTaxCountry":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "IsSalesTaxAgency":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "SalesTaxReturnFullName":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "TaxRegistrationNumber":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "ReportingPeriod":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "IsTaxTrackedOnPurchases":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "TaxOnPurchasesAccountFullName":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "IsTaxTrackedOnSales":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "TaxOnSalesAccountFullName":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "IsTaxOnTax":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "PrefillAccountFullName":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        case "CurrencyFullName":

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                        #endregion
                        // Rows whose field name matches no case still get the clean-up of "<None>"
                        // to null, so new grid fields are saved without a case of their own.
                        default:

                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }

                            }

                            break;
                    }


                    // A non-empty constant always wins over a column. For example, a row with
                    // column "ColA" and constant "X" saves "" in Mappings and "X" in
                    // ConstantMappings.
                    if (dr1.Cells[2].Value != null && dr1.Cells[2].Value.ToString() != string.Empty)
                    {
                        dr1.Cells[1].Value = null;

                    }

                    // The three Set calls use the field name as key, so each row replaces any
                    // value copied from the selected mapping. A repeated field name keeps only the
                    // last row's values. Null cells are written as empty strings, and a function
                    // of "<None>" is also written as empty.
                    newmapping.Mappings.Set(dr1.Cells[0].Value.ToString(), dr1.Cells[1].Value == null ? string.Empty : dr1.Cells[1].Value.ToString());
                    newmapping.ConstantMappings.Set(dr1.Cells[0].Value.ToString(), dr1.Cells[2].Value == null ? string.Empty : dr1.Cells[2].Value.ToString());
                    newmapping.FunctionMappings.Set(dr1.Cells[0].Value.ToString(), dr1.Cells[3].Value == null || dr1.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dr1.Cells[3].Value.ToString());
                    // The row counts as mapped when its column or its constant is non-null after
                    // cleaning. A function alone does not count, so a row with only a function
                    // adds "0".
                    if (dr1.Cells[1].Value == null & dr1.Cells[2].Value == null)
                    {
                        SimpleTransaction = SimpleTransaction + "0";
                    }
                    else
                    {
                        SimpleTransaction = SimpleTransaction + "1";
                    }
                }
                // If no row counts as mapped, nothing is saved and the informational MSG035
                // message is shown instead.
                if (SimpleTransaction.Contains("1"))
                {
                    // In New mode the name text box must also be non-blank after trimming, even
                    // though the saved name comes from the dialog. A blank box stops the save with
                    // MSG017.
                    if (m_Mode == MappingMode.New)
                    {
                        if (textBoxMappingName.Text.Trim() == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    // When MappingsList is null, no duplicate-name check is made and the save goes
                    // ahead.
                    if (MappingsList != null)
                    {
                        for (int i = 0; i < MappingsList.Length; i++)
                        {

                            // The scan stops at the first null entry, so any names after a null in
                            // the array are not compared.
                            if (MappingsList[i] == null)
                            {
                                break;
                            }
                            // Existing names are compared with the dialog's name ignoring case and
                            // surrounding spaces, so " Vendor List " matches "vendor list". A
                            // match stops the save with MSG026 before anything is written.
                            if (MappingsList[i].ToString().ToLower().Trim() == temp.ToLower().Trim())
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                           
                        }
                    }

                    // ImType records the import type selected at the moment of saving, taken from
                    // the shared CommonUtilities instance.
                    newmapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();

                    // Save is called only after every check has passed. The flag field is set
                    // right after, so the rest of the form can see that a mapping was saved.
                    newmapping.Save();
                    flag = true;
                    // The new name is appended to the combo box items. The confirmation then
                    // inserts that name into the MSG007 format string.
                    comboBoxMappingNames.Items.Add(newmapping.Name);
                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), newmapping.Name),
                                    "Zed Axis",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information
                                    );
                }
                else
                {
                    // Reached when every row has neither a column nor a constant after cleaning.
                    // This includes an empty grid when the column check above was skipped.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            #endregion
        }
        #endregion
    }
}

///<summary>
///Class for showing Mappings,connecting to myob and then populating MYOB fields .
///</summary>
#region NameSpaces

using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Serialization;
using CommonUtilities = BriveVel.CommonUtilities;

using System.Collections.ObjectModel;
using BriveVel;

#endregion //namespaces

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// Saves the grid on this form as a user mapping for the MYOB quote import. Outside New
        /// mode it writes into the mapping held in CommonUtilities.SelectedMapping, after checking
        /// the grid's columns against the test sheet. In New mode it builds a fresh UserMappings
        /// and checks its name instead. Both branches walk the grid rows the same way: tidy the
        /// column cell (index 1), validate some constant cells (index 2), write column, constant
        /// and function (index 3) under the field name in index 0, then save only if at least one
        /// row counts as used.
        /// </summary>
        protected void SaveMYOBQuoteMapping()
        {
            // Collects one character per grid row, '0' for an unused row and '1' for a used one,
            // in row order. It is local, so each call starts empty. The save decision near the end
            // of each branch only asks whether it contains a '1'.
            string zeroOneCombination = string.Empty;
            // Outside New mode, having the first entry of the names combo box selected stops the
            // method at once. Only the message is shown: no grid cell is changed and no mapping is
            // touched. In New mode this selection is not looked at.
            if (m_Mode != MappingMode.New && comboBoxMappingNames.SelectedIndex == 0)
            {
                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis TIMSG006"),
                                                "Zed Axis",
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Hand);
                return;
            }
            // This is the edit path, which changes the mapping that is already selected. The else
            // branch at the bottom creates a new mapping instead and has its own name checks.
            if (m_Mode != MappingMode.New)
            {
                // The shared CommonUtilities instance supplies the mapping currently selected. The
                // Set calls further down write into the object it returns, and its Save call
                // persists those values.
                CommonUtilities GetUsrMapSettings = CommonUtilities.GetInstance();
                BriveVel.UserMappings usrMappings = GetUsrMapSettings.SelectedMapping;

                // When no mapping is selected, this whole block is skipped. Control then reaches
                // the DialogResult.OK and Close at the end of the edit path, so the form closes
                // without anything being saved.
                if (usrMappings != null)
                {
                    GetInstance();
                    ExcellUtility GetColumns = ExcellUtility.GetInstance();
                    // These are the column headers of the test sheet. Every column chosen in the
                    // grid must still be among them.
                    Collection<string> strColumns = GetColumns.GetColumnNames(TestSheetName);
                    // Assigned and read only inside the check below, so it needs no start value
                    // out here.
                    bool columnsMatch;
                    // If the sheet's column list comes back null, the whole column check is
                    // skipped and the save goes on to the row loop.
                    if (strColumns != null && usrMappings != null)
                    {
                        columnsMatch = false;
                        // The loop stops at the first grid column that the sheet does not have.
                        // Unmapped rows count as matching. With no grid rows at all, the flag
                        // keeps its false start value and the save is refused.
                        for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                        {
                            // GridColumn(i) is called twice for a row that has a column, once for
                            // the empty test and once for the lookup. Contains on a
                            // Collection<string> is an exact, case-sensitive match, so a sheet
                            // header "Date" does not match a grid value "date" and would block the
                            // save.
                            if (GridColumn(i) != string.Empty)
                            {
                                columnsMatch = strColumns.Contains(GridColumn(i));
                            }
                            else
                            {
                                columnsMatch = true;
                            }
                            if (!columnsMatch)
                            {
                                break;
                            }
                        }
                        // One grid column that the sheet lacks blocks the whole save.
                        if (!columnsMatch)
                        {
                            MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG028"),
                                         "Zed Axis",
                                         MessageBoxButtons.OK,
                                         MessageBoxIcon.Exclamation);
                            return;
                        }
                    }

                    // Rows are handled in grid order. A Cancel in any prompt below returns partway
                    // through. By then, earlier rows have already been written into usrMappings by
                    // the Set calls, but Save has not been called and the form stays open.
                    foreach (DataGridViewRow drmappings in dataGridViewMapping.Rows)
                    {
                        // The field name in Cells[0] picks the rules for the row. Cells[1] is the
                        // chosen sheet column, Cells[2] a constant and Cells[3] a function. A name
                        // not listed falls to default and gets no per-field treatment, but the
                        // shared steps after the switch still apply to it.
                        switch (drmappings.Cells[0].Value.ToString())
                        {
                            // Most fields follow this one rule. A column cell of "<None>" or the
                            // empty string becomes null, so it is stored as an empty mapping and
                            // does not by itself mark the row as used. A null cell stays null, and
                            // any other text is kept as the column name.
                            case "CoLastName":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "FirstName":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "AddressLine1":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "AddressLine2":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "AddressLine3":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "AddressLine4":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;

                            // Phone fields first tidy the column cell like the plain fields. They
                            // then check the constant on its own, so both steps run for the same
                            // row.
                            case "Phone1":
                                if (drmappings.Cells[1].Value != null)
                                {
                                    if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                        drmappings.Cells[1].Value = null;
                                }
                                // The prompt fires only for a constant longer than 21 characters.
                                // A 22-character constant shows it, while a constant of exactly 21
                                // characters passes silently. A null or empty constant never
                                // reaches the length test.
                                if (drmappings.Cells[2].Value != null && drmappings.Cells[2].Value.ToString() != string.Empty && drmappings.Cells[2].Value.ToString().Length > 21)
                                {
                                    // The constant itself is quoted in the text so the user can
                                    // see which value is too long.
                                    string strcontactInfoMsg = "This Phone1 constant value (" + drmappings.Cells[2].Value + ") exceeds the maximum length." + "If you press cancel this record will not be added to MYOB." + "If Ignore it will proceed.";
                                    // ShowMappingMessage returns a DialogResult. Converting an
                                    // enum to a string yields the member name, so the comparisons
                                    // below match the names "Cancel" and "Ignore" exactly.
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMappingMessage(strcontactInfoMsg, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        // Cancel clears both the column and the constant of this
                                        // row in the grid, then leaves the method. Nothing is
                                        // saved, the form stays open, and the user sees the
                                        // emptied cells.
                                        drmappings.Cells[1].Value = null;
                                        drmappings.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        // Ignore clears only the column. The over-long constant
                                        // stays and is stored in ConstantMappings below. Any other
                                        // dialog result matches neither branch and reaches the
                                        // break with both cells unchanged. The shared step after
                                        // the switch then clears the column anyway, because the
                                        // constant is non-empty.
                                        drmappings.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                break;

                            // Phone2 repeats the Phone1 steps with the same 21-character limit.
                            // Only the field name in the message differs.
                            case "Phone2":
                                if (drmappings.Cells[1].Value != null)
                                {
                                    if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                        drmappings.Cells[1].Value = null;
                                }
                                if (drmappings.Cells[2].Value != null && drmappings.Cells[2].Value.ToString() != string.Empty && drmappings.Cells[2].Value.ToString().Length > 21)
                                {
                                    string strcontactInfoMsg = "This Phone2 constant value (" + drmappings.Cells[2].Value + ") exceeds the maximum length." + "If you press cancel this record will not be added to MYOB." + "If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMappingMessage(strcontactInfoMsg, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        drmappings.Cells[1].Value = null;
                                        drmappings.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        drmappings.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                break;
                            // Phone3 is a third copy of the same steps. A change to the limit or
                            // the prompt has to be made in each phone case, in both branches of
                            // this method.
                            case "Phone3":
                                if (drmappings.Cells[1].Value != null)
                                {
                                    if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                        drmappings.Cells[1].Value = null;
                                }
                                if (drmappings.Cells[2].Value != null && drmappings.Cells[2].Value.ToString() != string.Empty && drmappings.Cells[2].Value.ToString().Length > 21)
                                {
                                    string strcontactInfoMsg = "This Phone3 constant value (" + drmappings.Cells[2].Value + ") exceeds the maximum length." + "If you press cancel this record will not be added to MYOB." + "If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMappingMessage(strcontactInfoMsg, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        drmappings.Cells[1].Value = null;
                                        drmappings.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        drmappings.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                break;
                            // Fax uses the same 21-character limit and the same Cancel and Ignore
                            // handling as the phone fields.
                            case "Fax":
                                if (drmappings.Cells[1].Value != null)
                                {
                                    if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                        drmappings.Cells[1].Value = null;
                                }
                                if (drmappings.Cells[2].Value != null && drmappings.Cells[2].Value.ToString() != string.Empty && drmappings.Cells[2].Value.ToString().Length > 21)
                                {
                                    string strFaxMsg = "This Fax constant value (" + drmappings.Cells[2].Value + ") exceeds the maximum length." + "If you press cancel this record will not be added to MYOB." + "If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMappingMessage(strFaxMsg, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        drmappings.Cells[1].Value = null;
                                        drmappings.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        drmappings.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                break;
                            // Email follows the phone pattern but with a larger limit.
                            case "Email":
                                if (drmappings.Cells[1].Value != null)
                                {
                                    if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                        drmappings.Cells[1].Value = null;
                                }
                                // The prompt appears only past 255 characters, so a constant of
                                // exactly 255 characters is accepted without a message.
                                if (drmappings.Cells[2].Value != null && drmappings.Cells[2].Value.ToString() != string.Empty && drmappings.Cells[2].Value.ToString().Length > 255)
                                {
                                    string strEmailMsg = "This Email constant value (" + drmappings.Cells[2].Value + ") exceeds the maximum length." + "If you press cancel this record will not be added to MYOB." + "If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMappingMessage(strEmailMsg, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        drmappings.Cells[1].Value = null;
                                        drmappings.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        drmappings.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                break;
                            case "Inclusive":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "InvoiceNumber":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            // Date fields check whether the constant is a valid date rather than
                            // its length. When both the column and the constant are null, the case
                            // does nothing.
                            case "SaleDate":
                                // If the constant is null, the column cell must be the non-null
                                // one to get past this test. So the else-if on Cells[1] at the end
                                // of this block can call ToString on it, and it tidies "<None>" or
                                // empty to null there.
                                if (drmappings.Cells[1].Value != null || drmappings.Cells[2].Value != null)
                                {
                                    if (drmappings.Cells[2].Value != null)
                                    {
                                        if (drmappings.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime sidate = new DateTime();
                                            // The first attempt parses with the current culture's
                                            // rules. Success leaves the switch at once; the parsed
                                            // value in sidate is discarded, since only validity
                                            // matters.
                                            if (DateTime.TryParse(drmappings.Cells[2].Value.ToString(), out sidate))
                                                break;
                                            else
                                            {
                                                bool result = false;
                                                try
                                                {
                                                    // The fallback uses a fixed day/month/year layout
                                                    // with the invariant culture, so it needs two-digit
                                                    // day and month and a four-digit year. Example:
                                                    // under a month-first culture, "25/12/2021" fails
                                                    // TryParse, because 25 is not a month, but passes
                                                    // here.
                                                    DateTime.ParseExact(drmappings.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    result = true;
                                                }
                                                catch
                                                {
                                                    result = false;
                                                }
                                                if (result)
                                                    break;
                                                // Reached only when both parses fail, for example
                                                // for "2021-13-40", where neither rule accepts month
                                                // 13.
                                                string strsiMsg = "This SaleDate constant value (" + drmappings.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to MYOB." + "If Ignore it will proceed.";
                                                System.Windows.Forms.DialogResult resulti = CommonUtilities.ShowMappingMessage(strsiMsg, MessageBoxIcon.Exclamation);
                                                // The answer is handled as for the length prompts.
                                                // Cancel clears both cells and returns without
                                                // saving. Ignore clears the column and keeps the
                                                // unparseable constant, which is then stored as it
                                                // is.
                                                if (Convert.ToString(resulti) == "Cancel")
                                                {
                                                    drmappings.Cells[1].Value = null;
                                                    drmappings.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(resulti) == "Ignore")
                                                {
                                                    drmappings.Cells[1].Value = null;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                        drmappings.Cells[1].Value = null;
                                }
                                break;
                            case "CustomersNumber":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "ShipVia":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            // ItemNumber is the one field the code insists on. The first branch
                            // covers a row where both the column and the constant are null.
                            case "ItemNumber":
                                if (drmappings.Cells[1].Value == null && drmappings.Cells[2].Value == null)
                                {
                                    // m_CustomerNameIndex is form state that outlives this call.
                                    // At 0 the prompt is shown; at 1, set by Ignore, the blank
                                    // ItemNumber is let through silently. Cancel sets it back to
                                    // 0, and so does a refused save near the end.
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string strcontactInfoMsg = "This ItemNumber mapping can not left blank or None." + "If you click Ignore it will proceed without adding this field in mapping.";
                                        System.Windows.Forms.DialogResult result = CommonUtilities.ShowMappingMessage(strcontactInfoMsg, MessageBoxIcon.Exclamation);
                                        // The prompt text says Ignore proceeds without this field.
                                        // That is what happens: the row is stored with an empty
                                        // column mapping.
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            // Cancel keeps the flag at 0 so the next save attempt
                                            // asks again, then returns before Save.
                                            m_CustomerNameIndex = 0;
                                            drmappings.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            // Ignore sets the flag to 1, so later attempts on this
                                            // form skip the prompt until it is reset. A dialog
                                            // result other than Cancel or Ignore also continues,
                                            // but leaves the flag at 0.
                                            m_CustomerNameIndex = 1;
                                            drmappings.Cells[1].Value = null;
                                        }
                                        // The column is cleared whatever the answer was, except
                                        // Cancel, which has already returned.
                                        drmappings.Cells[1].Value = null;
                                    }
                                }
                                else if (drmappings.Cells[2].Value == null)
                                {
                                    // Here the constant is null, so the column cell is known to be
                                    // non-null. A column of "<None>" or the empty string counts as
                                    // missing and gets the same prompt and flag handling. A real
                                    // column name skips the whole block and is kept.
                                    if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            string strcontactInfoMsg = "This ItemNumber mapping can not left blank or None." + "If you click Ignore it will proceed without adding this field in mapping.";
                                            System.Windows.Forms.DialogResult result = CommonUtilities.ShowMappingMessage(strcontactInfoMsg, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                m_CustomerNameIndex = 0;
                                                drmappings.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_CustomerNameIndex = 1;
                                                drmappings.Cells[1].Value = null;
                                            }
                                        }
                                        // The blank column ends as null in every outcome that gets
                                        // this far, even when the flag suppressed the prompt.
                                        drmappings.Cells[1].Value = null;
                                    }
                                }
                                else if (drmappings.Cells[2].Value.ToString() != string.Empty)
                                {
                                    // A non-empty constant takes precedence over the column, so
                                    // the column is cleared. An empty-string constant matches none
                                    // of the three branches, so the column cell is left as it was
                                    // and no prompt is shown.
                                    drmappings.Cells[1].Value = null;
                                }
                                break;
                            case "DeliveryStatus":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "Quantity":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "Description":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "ExTaxPrice":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "IncTaxPrice":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "Discount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "ExTaxTotal":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "IncTaxTotal":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "Comment":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "Memo":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "SalespersonLastName":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "SalespersonFirstName":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            // ShippingDate uses the same two-step date check as SaleDate. Only the
                            // field name in its message differs.
                            case "ShippingDate":
                                if (drmappings.Cells[1].Value != null || drmappings.Cells[2].Value != null)
                                {
                                    if (drmappings.Cells[2].Value != null)
                                    {
                                        if (drmappings.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            // The current culture is tried first. If that fails,
                                            // the fixed dd/MM/yyyy invariant layout is tried
                                            // before the prompt.
                                            DateTime sidate = new DateTime();
                                            if (DateTime.TryParse(drmappings.Cells[2].Value.ToString(), out sidate))
                                                break;
                                            else
                                            {
                                                bool result = false;
                                                try
                                                {
                                                    DateTime.ParseExact(drmappings.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    result = true;
                                                }
                                                catch
                                                {
                                                    result = false;
                                                }
                                                if (result)
                                                    break;
                                                string strsiMsg = "This ShippingDate constant value (" + drmappings.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to MYOB." + "If Ignore it will proceed.";
                                                System.Windows.Forms.DialogResult resulti = CommonUtilities.ShowMappingMessage(strsiMsg, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(resulti) == "Cancel")
                                                {
                                                    drmappings.Cells[1].Value = null;
                                                    drmappings.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(resulti) == "Ignore")
                                                {
                                                    drmappings.Cells[1].Value = null;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                        drmappings.Cells[1].Value = null;
                                }
                                break;
                            case "TaxCode":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "NonGSTLCTAmount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "GSTAmount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "LCTAmount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "FreightExTaxAmount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "FreightIncTaxAmount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "FreightTaxCode":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "FreightNonGSTLCTAmount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "FreightGSTAmount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "FreightLCTAmount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "PaymentIsDue":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "DiscountDays":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "BalanceDueDays":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "PercentDiscount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "PercentMonthlyCharge":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "AmountPaid":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "PaymentMethod":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "PaymentNotes":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "CardNumber":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            // ExpiryDate is checked with the same full-date rules. Its constant
                            // has to parse as a whole date under one of the two rules, or the
                            // prompt appears.
                            case "ExpiryDate":
                                if (drmappings.Cells[1].Value != null || drmappings.Cells[2].Value != null)
                                {
                                    if (drmappings.Cells[2].Value != null)
                                    {
                                        if (drmappings.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime sidate = new DateTime();
                                            // A constant the current culture accepts ends the case
                                            // here, without the fallback parse or any prompt.
                                            if (DateTime.TryParse(drmappings.Cells[2].Value.ToString(), out sidate))
                                                break;
                                            else
                                            {
                                                bool result = false;
                                                try
                                                {
                                                    DateTime.ParseExact(drmappings.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    result = true;
                                                }
                                                catch
                                                {
                                                    result = false;
                                                }
                                                if (result)
                                                    break;
                                                string strsiMsg = "This ExpiryDate constant value (" + drmappings.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to MYOB." + "If Ignore it will proceed.";
                                                System.Windows.Forms.DialogResult resulti = CommonUtilities.ShowMappingMessage(strsiMsg, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(resulti) == "Cancel")
                                                {
                                                    drmappings.Cells[1].Value = null;
                                                    drmappings.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(resulti) == "Ignore")
                                                {
                                                    drmappings.Cells[1].Value = null;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                        drmappings.Cells[1].Value = null;
                                }
                                break;
                            case "AuthorisationCode":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "DrawerBSB":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "DrawerAccountNumber":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "DrawerAccountName":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "DrawerChequeNumber":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "Category":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "CardID":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            // RecordID uses the nested form of the plain rule. The effect is the
                            // same: "<None>" or empty becomes null, and a null cell is left alone.
                            case "RecordID":
                                if (drmappings.Cells[1].Value != null)
                                {
                                    if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                        drmappings.Cells[1].Value = null;
                                }
                                break;

                            // Field names without a case get no per-field handling. Their column
                            // cell reaches the Set calls as it is, apart from the constant rule
                            // just below.
                            default:
                                break;
                        }

                        // Runs for every row after the switch, so a non-empty constant always wins
                        // over a column. Example: column "Col A" with constant "X" is stored as an
                        // empty column mapping and the constant "X". An empty-string constant does
                        // not clear the column.
                        if (drmappings.Cells[2].Value != null && drmappings.Cells[2].Value.ToString() != string.Empty)
                        {
                            drmappings.Cells[1].Value = null;
                        }

                        // The three Set calls file each value under the field name from Cells[0].
                        // A null cell is stored as the empty string, so a field with nothing
                        // chosen reads back as empty in all three maps.
                        usrMappings.Mappings.Set(drmappings.Cells[0].Value.ToString(),
                            drmappings.Cells[1].Value == null ? string.Empty : drmappings.Cells[1].Value.ToString());
                        // The constant is stored as typed, including one that a prompt above
                        // flagged as too long or not a date when the user chose Ignore.
                        usrMappings.ConstantMappings.Set(drmappings.Cells[0].Value.ToString(), drmappings.Cells[2].Value == null ? string.Empty : drmappings.Cells[2].Value.ToString());
                        // The function cell is tidied here, in one place, for every row. A
                        // function of "<None>" is stored as the empty string, the same as a null
                        // cell.
                        usrMappings.FunctionMappings.Set(drmappings.Cells[0].Value.ToString(),
                            (drmappings.Cells[3].Value == null || drmappings.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : drmappings.Cells[3].Value.ToString());

                        // A row counts as mapped when its column or constant cell is non-null, or
                        // its function cell holds something other than "<None>". An empty constant
                        // string is non-null, so it counts as well.
                        // Example: three rows where only the second has a value give "010", which
                        // contains "1", so the mapping is saved.
                        if (drmappings.Cells[1].Value == null && drmappings.Cells[2].Value == null && (drmappings.Cells[3].Value == null || drmappings.Cells[3].Value.ToString().Equals("<None>")))
                        {
                            zeroOneCombination += "0";
                        }
                        else
                        {
                            zeroOneCombination += "1";
                        }


                    }

                    // If no row produced a '1', the save is refused. For example, four fully empty
                    // rows give "0000". An empty grid gives an empty string, which also has no
                    // '1'.
                    if (zeroOneCombination.Contains("1"))
                    {
                        // Save persists the selected mapping with every value written by the Set
                        // calls. In this method, flag is set to true only after such a Save.
                        usrMappings.Save();
                        flag = true;
                        // The trimmed text from the name box is added to the names combo box. The
                        // confirmation message formats usrMappings.Name into its text.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                        MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"),
                                                   usrMappings.Name),
                                                BriveVel.MessageCodes.GetValue("ProductName"),
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        // A refused save persists nothing and keeps the form open. Grid cells
                        // already tidied by the switch keep their new null values.
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG035"),
                                                   BriveVel.MessageCodes.GetValue("ProductName"),
                                                   MessageBoxButtons.OK,
                                                   MessageBoxIcon.Asterisk);
                        // Resetting the flag makes the ItemNumber prompt appear again on the
                        // user's next attempt.
                        m_CustomerNameIndex = 0;
                        return;
                    }
                }
                // Reached after a successful save, or when no mapping was selected at all. Every
                // early return above skips these two lines and leaves the form open.
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                // New path: a fresh mapping object is filled from the grid. It becomes the
                // selected mapping only once at least one row counts as used.
                BriveVel.UserMappings usrMappings = new BriveVel.UserMappings();

                if (usrMappings != null)
                {
                    // Name, import type and mapping type are set before any row is read. The
                    // object is therefore complete when the name checks near the end look at the
                    // text box again.
                    usrMappings.Name = (textBoxMappingName.Text.Trim());
                    // ImType stores the string form of the import type currently selected in
                    // CommonUtilities.
                    usrMappings.ImType = CommonUtilities.GetInstance().SelectedMYOBImportType.ToString();
                    usrMappings.MappingType = ConnectedSoft;
                    // The row loop repeats the edit path case by case. No test-sheet column check
                    // runs before it in this branch.
                    foreach (DataGridViewRow drmappings in dataGridViewMapping.Rows)
                    {
                        // As in the edit path, the name in Cells[0] chooses the case, and unknown
                        // names fall to default.
                        switch (drmappings.Cells[0].Value.ToString())
                        {
                            // Same rule as in the edit path: a column of "<None>" or the empty
                            // string becomes null, a null stays null, and other text is kept.
                            case "CoLastName":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "FirstName":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "AddressLine1":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "AddressLine2":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "AddressLine3":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "AddressLine4":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;

                            // Phone1 in this branch also tidies the column first and then checks
                            // the constant's length on its own.
                            case "Phone1":
                                if (drmappings.Cells[1].Value != null)
                                {
                                    if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                        drmappings.Cells[1].Value = null;
                                }
                                // Same 21-character limit as in the edit path. A Cancel here
                                // returns before the name checks and before the new mapping is
                                // made the selected one.
                                if (drmappings.Cells[2].Value != null && drmappings.Cells[2].Value.ToString() != string.Empty && drmappings.Cells[2].Value.ToString().Length > 21)
                                {
                                    string strcontactInfoMsg = "This Phone1 constant value (" + drmappings.Cells[2].Value + ") exceeds the maximum length." + "If you press cancel this record will not be added to MYOB." + "If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMappingMessage(strcontactInfoMsg, MessageBoxIcon.Exclamation);
                                    // The dialog result is compared by its enum member name, as in
                                    // the edit path.
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        drmappings.Cells[1].Value = null;
                                        drmappings.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        drmappings.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                break;

                            // Phone2 is a copy of Phone1, down to the limit and the dialog
                            // handling.
                            case "Phone2":
                                if (drmappings.Cells[1].Value != null)
                                {
                                    if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                        drmappings.Cells[1].Value = null;
                                }
                                if (drmappings.Cells[2].Value != null && drmappings.Cells[2].Value.ToString() != string.Empty && drmappings.Cells[2].Value.ToString().Length > 21)
                                {
                                    string strcontactInfoMsg = "This Phone2 constant value (" + drmappings.Cells[2].Value + ") exceeds the maximum length." + "If you press cancel this record will not be added to MYOB." + "If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMappingMessage(strcontactInfoMsg, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        drmappings.Cells[1].Value = null;
                                        drmappings.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        drmappings.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                break;
                            // Phone3 is a third copy of the same phone steps.
                            case "Phone3":
                                if (drmappings.Cells[1].Value != null)
                                {
                                    if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                        drmappings.Cells[1].Value = null;
                                }
                                if (drmappings.Cells[2].Value != null && drmappings.Cells[2].Value.ToString() != string.Empty && drmappings.Cells[2].Value.ToString().Length > 21)
                                {
                                    string strcontactInfoMsg = "This Phone3 constant value (" + drmappings.Cells[2].Value + ") exceeds the maximum length." + "If you press cancel this record will not be added to MYOB." + "If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMappingMessage(strcontactInfoMsg, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        drmappings.Cells[1].Value = null;
                                        drmappings.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        drmappings.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                break;
                            // Fax shares the 21-character limit of the phone fields in this branch
                            // too.
                            case "Fax":
                                if (drmappings.Cells[1].Value != null)
                                {
                                    if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                        drmappings.Cells[1].Value = null;
                                }
                                if (drmappings.Cells[2].Value != null && drmappings.Cells[2].Value.ToString() != string.Empty && drmappings.Cells[2].Value.ToString().Length > 21)
                                {
                                    string strFaxMsg = "This Fax constant value (" + drmappings.Cells[2].Value + ") exceeds the maximum length." + "If you press cancel this record will not be added to MYOB." + "If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMappingMessage(strFaxMsg, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        drmappings.Cells[1].Value = null;
                                        drmappings.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        drmappings.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                break;
                            // Email in the new branch uses the same larger limit as in the edit
                            // path.
                            case "Email":
                                if (drmappings.Cells[1].Value != null)
                                {
                                    if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                        drmappings.Cells[1].Value = null;
                                }
                                // The prompt appears only past 255 characters, so 255 characters
                                // are still accepted.
                                if (drmappings.Cells[2].Value != null && drmappings.Cells[2].Value.ToString() != string.Empty && drmappings.Cells[2].Value.ToString().Length > 255)
                                {
                                    string strEmailMsg = "This Email constant value (" + drmappings.Cells[2].Value + ") exceeds the maximum length." + "If you press cancel this record will not be added to MYOB." + "If Ignore it will proceed.";
                                    System.Windows.Forms.DialogResult result = CommonUtilities.ShowMappingMessage(strEmailMsg, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        drmappings.Cells[1].Value = null;
                                        drmappings.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        drmappings.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                break;
                            case "Inclusive":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "InvoiceNumber":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            // SaleDate: the same two-parse check as in the edit path, with the
                            // prompt only after both parses fail.
                            case "SaleDate":
                                if (drmappings.Cells[1].Value != null || drmappings.Cells[2].Value != null)
                                {
                                    if (drmappings.Cells[2].Value != null)
                                    {
                                        if (drmappings.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime sidate = new DateTime();
                                            // A parse under the current culture is enough on its
                                            // own.
                                            if (DateTime.TryParse(drmappings.Cells[2].Value.ToString(), out sidate))
                                                break;
                                            else
                                            {
                                                bool result = false;
                                                try
                                                {
                                                    // The result depends on the machine's culture. Under
                                                    // a day-first culture, "01/02/2021" is already read
                                                    // by TryParse as 1 February, so this fallback is not
                                                    // reached. Under a month-first culture, it is read
                                                    // there as 2 January.
                                                    DateTime.ParseExact(drmappings.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    result = true;
                                                }
                                                catch
                                                {
                                                    result = false;
                                                }
                                                if (result)
                                                    break;
                                                // Reached only when the constant matches neither the
                                                // current culture nor the exact dd/MM/yyyy layout.
                                                string strsiMsg = "This SaleDate constant value (" + drmappings.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to MYOB." + "If Ignore it will proceed.";
                                                System.Windows.Forms.DialogResult resulti = CommonUtilities.ShowMappingMessage(strsiMsg, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(resulti) == "Cancel")
                                                {
                                                    drmappings.Cells[1].Value = null;
                                                    drmappings.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(resulti) == "Ignore")
                                                {
                                                    drmappings.Cells[1].Value = null;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                        drmappings.Cells[1].Value = null;
                                }
                                break;
                            case "CustomersNumber":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "ShipVia":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            // m_CustomerNameIndex is the same field the edit path uses. An Ignore
                            // given on either path suppresses the ItemNumber prompt on both until
                            // a Cancel or a refused save resets it.
                            case "ItemNumber":
                                // This branch covers a row with neither a column nor a constant.
                                if (drmappings.Cells[1].Value == null && drmappings.Cells[2].Value == null)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string strcontactInfoMsg = "This ItemNumber mapping can not left blank or None." + "If you click Ignore it will proceed without adding this field in mapping.";
                                        System.Windows.Forms.DialogResult result = CommonUtilities.ShowMappingMessage(strcontactInfoMsg, MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            drmappings.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            // Ignore lets the new mapping be stored with an empty
                                            // ItemNumber column.
                                            m_CustomerNameIndex = 1;
                                            drmappings.Cells[1].Value = null;
                                        }
                                        drmappings.Cells[1].Value = null;
                                    }
                                }
                                else if (drmappings.Cells[2].Value == null)
                                {
                                    // The constant is null here, so the column cell is non-null. A
                                    // "<None>" or empty column is treated as missing and prompts
                                    // like a null one.
                                    if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            string strcontactInfoMsg = "This ItemNumber mapping can not left blank or None." + "If you click Ignore it will proceed without adding this field in mapping.";
                                            System.Windows.Forms.DialogResult result = CommonUtilities.ShowMappingMessage(strcontactInfoMsg, MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                m_CustomerNameIndex = 0;
                                                drmappings.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_CustomerNameIndex = 1;
                                                drmappings.Cells[1].Value = null;
                                            }
                                        }
                                        drmappings.Cells[1].Value = null;
                                    }
                                }
                                else if (drmappings.Cells[2].Value.ToString() != string.Empty)
                                {
                                    // A non-empty constant clears the column. An empty constant
                                    // leaves the column cell as it is, without a prompt.
                                    drmappings.Cells[1].Value = null;
                                }
                                break;
                            case "DeliveryStatus":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "Quantity":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "Description":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "ExTaxPrice":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "IncTaxPrice":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "Discount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "ExTaxTotal":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "IncTaxTotal":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "Comment":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "Memo":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "SalespersonLastName":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "SalespersonFirstName":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            // ShippingDate is checked as in the edit path.
                            case "ShippingDate":
                                if (drmappings.Cells[1].Value != null || drmappings.Cells[2].Value != null)
                                {
                                    if (drmappings.Cells[2].Value != null)
                                    {
                                        if (drmappings.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime sidate = new DateTime();
                                            // The current culture is tried first, then the fixed
                                            // invariant layout.
                                            if (DateTime.TryParse(drmappings.Cells[2].Value.ToString(), out sidate))
                                                break;
                                            else
                                            {
                                                bool result = false;
                                                try
                                                {
                                                    DateTime.ParseExact(drmappings.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    result = true;
                                                }
                                                catch
                                                {
                                                    result = false;
                                                }
                                                if (result)
                                                    break;
                                                string strsiMsg = "This ShippingDate constant value (" + drmappings.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to MYOB." + "If Ignore it will proceed.";
                                                System.Windows.Forms.DialogResult resulti = CommonUtilities.ShowMappingMessage(strsiMsg, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(resulti) == "Cancel")
                                                {
                                                    drmappings.Cells[1].Value = null;
                                                    drmappings.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(resulti) == "Ignore")
                                                {
                                                    drmappings.Cells[1].Value = null;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                        drmappings.Cells[1].Value = null;
                                }
                                break;
                            case "TaxCode":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "NonGSTLCTAmount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "GSTAmount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "LCTAmount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "FreightExTaxAmount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "FreightIncTaxAmount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "FreightTaxCode":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "FreightNonGSTLCTAmount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "FreightGSTAmount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "FreightLCTAmount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "PaymentIsDue":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "DiscountDays":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "BalanceDueDays":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "PercentDiscount":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "PercentMonthlyCharge":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "AmountPaid":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "PaymentMethod":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "PaymentNotes":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "CardNumber":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            // ExpiryDate is checked with the same full-date rules as the other
                            // date fields.
                            case "ExpiryDate":
                                if (drmappings.Cells[1].Value != null || drmappings.Cells[2].Value != null)
                                {
                                    if (drmappings.Cells[2].Value != null)
                                    {
                                        if (drmappings.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime sidate = new DateTime();
                                            // A successful culture parse leaves the case without
                                            // any prompt.
                                            if (DateTime.TryParse(drmappings.Cells[2].Value.ToString(), out sidate))
                                                break;
                                            else
                                            {
                                                bool result = false;
                                                try
                                                {
                                                    DateTime.ParseExact(drmappings.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    result = true;
                                                }
                                                catch
                                                {
                                                    result = false;
                                                }
                                                if (result)
                                                    break;
                                                string strsiMsg = "This ExpiryDate constant value (" + drmappings.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to MYOB." + "If Ignore it will proceed.";
                                                System.Windows.Forms.DialogResult resulti = CommonUtilities.ShowMappingMessage(strsiMsg, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(resulti) == "Cancel")
                                                {
                                                    drmappings.Cells[1].Value = null;
                                                    drmappings.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(resulti) == "Ignore")
                                                {
                                                    drmappings.Cells[1].Value = null;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                        drmappings.Cells[1].Value = null;
                                }
                                break;
                            case "AuthorisationCode":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "DrawerBSB":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "DrawerAccountNumber":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "DrawerAccountName":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "DrawerChequeNumber":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "Category":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            case "CardID":
                                if (drmappings.Cells[1].Value != null && (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty))
                                    drmappings.Cells[1].Value = null;
                                break;
                            // RecordID is tidied the same way as the plain fields.
                            case "RecordID":
                                if (drmappings.Cells[1].Value != null)
                                {
                                    if (drmappings.Cells[1].Value.ToString() == "<None>" || drmappings.Cells[1].Value.ToString() == string.Empty)
                                        drmappings.Cells[1].Value = null;
                                }
                                break;

                            default:
                                break;
                        }

                        // The constant-over-column rule applies here too. A non-empty constant
                        // empties the column before the Set calls.
                        if (drmappings.Cells[2].Value != null && drmappings.Cells[2].Value.ToString() != string.Empty)
                        {
                            drmappings.Cells[1].Value = null;
                        }

                        // Values are filed under the field name, with null cells stored as empty
                        // strings, as in the edit path.
                        usrMappings.Mappings.Set(drmappings.Cells[0].Value.ToString(),
                            drmappings.Cells[1].Value == null ? string.Empty : drmappings.Cells[1].Value.ToString());
                        usrMappings.ConstantMappings.Set(drmappings.Cells[0].Value.ToString(), drmappings.Cells[2].Value == null ? string.Empty : drmappings.Cells[2].Value.ToString());
                        // A function of "<None>" is stored as empty, so the saved mapping never
                        // holds that marker in its function map.
                        usrMappings.FunctionMappings.Set(drmappings.Cells[0].Value.ToString(),
                            (drmappings.Cells[3].Value == null || drmappings.Cells[3].Value.ToString().Equals("<None>")) ?
                            string.Empty :
                            drmappings.Cells[3].Value.ToString());

                        // Unlike the edit path, a row counts as used here only through its column
                        // or its constant. Example: if the only value anywhere in the grid is a
                        // function on one row, every row gives '0' and the save is refused with
                        // the same message.
                        if (drmappings.Cells[1].Value == null && drmappings.Cells[2].Value == null)
                        {
                            zeroOneCombination += "0";
                        }
                        else
                        {
                            zeroOneCombination += "1";
                        }
                    }

                    // At least one row must be used before the name is even looked at. So an empty
                    // grid gets the "nothing mapped" message, not the name message.
                    if (zeroOneCombination.Contains("1"))
                    {
                        // The new mapping becomes the selected one before the name is checked. It
                        // therefore stays selected even when one of the checks below returns
                        // without saving.
                        CommonUtilities.GetInstance().SelectedMapping = usrMappings;

                        // An empty or all-space name is refused only after the grid has been
                        // processed. Focus goes back to the name box and the form stays open.
                        if (textBoxMappingName.Text.Trim() == string.Empty)
                        {
                            MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG017"),
                                   "Zed Axis",
                                   MessageBoxButtons.OK,
                                   MessageBoxIcon.Exclamation);
                            // Putting focus on the name box lets the user type a name and save
                            // again. The grid keeps its tidied values.
                            textBoxMappingName.Focus();
                            return;
                        }
                        else if (MappingsList != null)
                        {
                            // Each existing name is compared until the first null entry of
                            // MappingsList. Names after a null slot are never compared.
                            for (int i = 0; i < MappingsList.Length; i++)
                            {
                                if (MappingsList[i] == null)
                                    break;
                                // The comparison ignores case and surrounding spaces. For example,
                                // an existing "Quotes " matches a typed "quotes", and the save is
                                // refused.
                                if (MappingsList[i].ToString().ToLower().Trim() == textBoxMappingName.Text.ToLower().Trim())
                                {
                                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG026"),
                                       "Zed Axis",
                                       MessageBoxButtons.OK,
                                       MessageBoxIcon.Exclamation);
                                    return;
                                }
                            }
                        }

                        // Save runs only after the mapping has a used row, a non-blank name and a
                        // name not already in MappingsList.
                        usrMappings.Save();
                        // flag is set only after Save, as in the edit path.
                        flag = true;
                        // The combo box gets the trimmed name, the same value stored in
                        // usrMappings.Name above.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                        MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"),
                                                   usrMappings.Name),
                                                BriveVel.MessageCodes.GetValue("ProductName"),
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        // With no used row, nothing is saved and the form stays open. The new
                        // object has not been made the selected mapping on this path.
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG035"),
                                                   BriveVel.MessageCodes.GetValue("ProductName"),
                                                   MessageBoxButtons.OK,
                                                   MessageBoxIcon.Asterisk);
                        // The flag reset lets the ItemNumber prompt appear again on the next
                        // attempt.
                        m_CustomerNameIndex = 0;
                        return;
                    }
                }
                // Reached only after a successful Save in this branch. Every refusal above returns
                // first and keeps the form open.
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }//end of partial class
}//end of namespace transaction impoter

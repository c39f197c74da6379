/*
 * Validates the rows of the mapping grid and saves them as an Estimate field mapping, either as a
 * new UserMappings object or by updating the one in CommonUtilities.GetInstance().SelectedMapping.
 * Each grid row holds a target field name in cell 0, a source column in cell 1, a constant in cell
 * 2 and a function in cell 3. Each row is cleaned in place: a column reading <None> or empty
 * becomes null, and a non-empty constant clears the column. The three values then go into the
 * Mappings, ConstantMappings and FunctionMappings collections under the field name. Customer name,
 * ref number and item name rows prompt when unmapped, and TxnDate and DueDate constants must parse
 * as dates. The save needs at least one mapped row and warns when MarkupRate and MarkupRatePercent
 * are both mapped; edit mode first checks the chosen columns against the test sheet's headers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BriveVel;
using System.Data.Odbc;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        #region
        /// <summary>
        /// The branch depends on m_Mode: New builds a fresh UserMappings from the grid, and any
        /// other mode rewrites the mapping already selected. Each early return leaves the form open
        /// and unsaved so the user can correct the grid. Reaching the end of either branch sets
        /// DialogResult.OK and closes the form. Grid cells are changed in place while rows are
        /// checked, so a save cancelled partway leaves the earlier rows already cleaned in the
        /// grid.
        /// </summary>
        protected void SaveEstimateMapping()
        {
            // This string gets one character per grid row: "1" when the row still has a column or
            // a constant after cleaning, and "0" otherwise. Contains("1") after the loop therefore
            // means at least one row is mapped. For rows that are unmapped, mapped and unmapped,
            // in that order, it becomes "010". Only one branch runs per call, so the string never
            // mixes rows from both loops.
            string IsMarkupRate = string.Empty;
            // Used as flags. MarkupRate becomes 1 when the row named MarkupRate stays mapped, and
            // MarkupRatePercent likewise. Both being 1 after the loop triggers the conflict
            // warning.
            int MarkupRate = 0;
            int MarkupRatePercent = 0;
            // Edit mode needs a saved mapping chosen in the combo box. Index 0 is refused with an
            // error message, and the grid is left untouched.
            if (m_Mode != MappingMode.New && comboBoxMappingNames.SelectedIndex == 0)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis",
                      MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // New mode. Nothing is written to storage until every row check, the mapped-row check,
            // the markup check, the empty-name check and the duplicate-name check have passed.
            if(m_Mode==MappingMode.New)
            {
                // A fresh object that the row loop fills directly. Save is called on it only at
                // the end of this branch, after all checks pass.
                UserMappings userMapping = new UserMappings();
                if (userMapping != null)
                {
                    // The name is stored without surrounding whitespace. Whether it is empty is
                    // checked only later, after every row has been processed and the mapping
                    // published as selected.
                    userMapping.Name = textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                    // The mapping is stamped with the import type currently selected in
                    // CommonUtilities and with the form's ConnectedSoft value as its mapping type.
                    userMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    userMapping.MappingType = ConnectedSoft;
                    // Rows are visited in grid order. The switch only rewrites cells; whatever is
                    // left in cells 1 to 3 afterwards is what gets stored for that row's field.
                    foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                    {
                        // Cell 0 must be non-null on every row, because ToString is called on it
                        // directly. Field names not listed below fall to default and get only the
                        // constant-over-column rule that runs after the switch.
                        switch (dr.Cells[0].Value.ToString())
                        {
                            // Customer name is a required row. When it has neither a column nor a
                            // constant, a prompt appears unless m_CustomerNameIndex is already 1
                            // from an earlier Ignore. Cancel stops the whole save. Ignore records
                            // the choice so the prompt does not appear again, and the row is
                            // stored unmapped.
                            case "CustomerRefFullName":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {
                                    // Zero means the user has not yet chosen Ignore for the
                                    // customer name. The field is an instance member, so its value
                                    // carries over between presses of save on the same form.
                                    if (m_CustomerNameIndex==0)
                                    {
                                        string msg="This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result=CommonUtilities.ShowMappingMessage(msg,MessageBoxIcon.Warning);
                                        // Convert.ToString on a DialogResult gives the enum
                                        // member's name, so this is a test for
                                        // DialogResult.Ignore. A result other than Ignore or
                                        // Cancel leaves the flag at 0, and the row is still stored
                                        // with an empty column.
                                        if(Convert.ToString(result)=="Ignore")
                                        {
                                         m_CustomerNameIndex=1;
                                         dr.Cells[1].Value=null;
                                        }
                                        else if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dr.Cells[1].Value = null;
                                            // Returning here leaves the form open and nothing
                                            // saved. Rows visited before this one have already
                                            // been cleaned in the grid.
                                            return;
                                        }
                                      
                                    }
                                    // Runs after any prompt result other than Cancel, and when the
                                    // prompt was skipped. The unmapped customer row is then stored
                                    // with an empty column.
                                    dr.Cells[1].Value = null;
                                    break;
                                }
                                // At least one cell is non-null by this point, so when the
                                // constant is null the column cell is non-null and its ToString
                                // cannot throw.
                                if (dr.Cells[2].Value == null)
                                {
                                    // <None> and an empty string both count as no column, so they
                                    // bring up the same required-field prompt as the case where
                                    // both cells are null.
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            string msg = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_CustomerNameIndex = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                            else if (Convert.ToString(result) == "Cancel")
                                            {
                                                m_CustomerNameIndex = 0;
                                                dr.Cells[1].Value = null;
                                                return;
                                            }
                                        }
                                        dr.Cells[1].Value = null;
                                    }
                                    break;
                                }
                                // A non-empty constant wins, and the column is dropped. A constant
                                // cell holding an empty string leaves the column cell as it is,
                                // even when it reads <None>.
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            // Optional field. A column reading <None> or empty becomes null, so it
                            // is stored as an empty string. A null column stays null, and no
                            // prompt is shown. Most of the cases below follow this same pattern.
                            case "ClassRefFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "TemplateRefFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            // TxnDate is optional, so a row with neither cell set passes silently.
                            // Only a non-empty constant goes through the date checks below.
                            case "TxnDate":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {
                                    break;
                                }
                                // With no constant, a <None> or empty column is cleared. Any real
                                // column name is kept without checking what the column contains.
                                if (dr.Cells[2].Value == null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                        dr.Cells[1].Value = null;
                                    break;
                                }
                                // A constant holding an empty string skips the date checks and is
                                // stored as an empty constant.
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime dt;
                                    // The first attempt parses with the current culture's rules.
                                    // On success both cells are left alone here, and the constant
                                    // later clears the column through the rule after the switch.
                                    if (DateTime.TryParse(dr.Cells[2].Value.ToString(), out dt))
                                        break;
                                    bool b = false;
                                    // The second attempt uses the fixed day/month/year pattern in
                                    // the invariant culture. A day-first value whose day is above
                                    // 12 is therefore still accepted on a machine whose culture
                                    // puts the month first. ParseExact throws instead of returning
                                    // false, hence the try/catch around it.
                                    try
                                    {
                                        DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy",System.Globalization.CultureInfo.InvariantCulture);
                                        b = true;
                                    }
                                    catch
                                    {
                                        b = false;
                                    }
                                    if (b)
                                        break;
                                    // Reached only when both parses fail. string.Concat puts the
                                    // raw constant into the warning text so the user sees what was
                                    // rejected.
                                    string msg = string.Concat("This TxnDate constant value (", dr.Cells[2].Value, ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.");
                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    // Cancel clears both the column and the rejected constant in
                                    // the grid and abandons the save. The next save attempt sees
                                    // an empty TxnDate row and lets it through.
                                    if (Convert.ToString(result)=="Cancel")
                                    {
                                        dr.Cells[1].Value = null;
                                        dr.Cells[2].Value = null;
                                        return;
                                    }
                                    // Ignore keeps the rejected constant and stores it as is. Any
                                    // other result also keeps it, and the column is then cleared
                                    // by the constant rule after the switch.
                                    if (Convert.ToString(result)=="Ignore")
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The ref number is required in the same way as the customer name,
                            // with m_RefNumIndex remembering an Ignore. The three required rows
                            // keep separate flags, so ignoring one prompt does not silence the
                            // other two.
                            case "EstimateRefNumber":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {
                                    // The prompt is shown only while the flag is 0. Once Ignore
                                    // has set it to 1, an empty ref number row is stored unmapped
                                    // without asking again.
                                    if (m_RefNumIndex == 0)
                                    {
                                        string msg = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_RefNumIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                        else if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_RefNumIndex = 0;
                                            dr.Cells[1].Value = null;
                                            return;
                                        }
                                    }
                                    dr.Cells[1].Value = null;
                                    break;
                                }
                                // With no constant, the column cell is known to be non-null here.
                                // Only <None> or an empty string leads to the prompt; a real
                                // column name passes unchanged.
                                if (dr.Cells[2].Value == null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_RefNumIndex == 0)
                                        {
                                            string msg = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_RefNumIndex = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                            else if (Convert.ToString(result) == "Cancel")
                                            {
                                                m_RefNumIndex = 0;
                                                dr.Cells[1].Value = null;
                                                return;
                                            }
                                        }
                                        dr.Cells[1].Value = null;

                                    }
                                    break;
                                }
                                // The constant wins over the column, as with the customer name. An
                                // empty-string constant leaves the column cell unchanged.
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            // IsActive and PONumber are optional and only have a <None> or empty
                            // column turned into null.
                            case "IsActive":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "PONumber":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            // Item name is the third required row. It follows the same prompt and
                            // Cancel/Ignore rules, with m_ItemNameIndex as its own flag.
                            case "ItemRefFullName":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {
                                    if (m_ItemNameIndex == 0)
                                    {
                                        string msg = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_ItemNameIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                        else if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_ItemNameIndex = 0;
                                            dr.Cells[1].Value = null;
                                            return;
                                        }
                                    }
                                    dr.Cells[1].Value = null;
                                    break;
                                }
                                // Same two-step test as the other required rows: all-null first,
                                // then a blank or <None> column with no constant.
                                if (dr.Cells[2].Value == null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_ItemNameIndex == 0)
                                        {
                                            string msg = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_ItemNameIndex = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                            else if (Convert.ToString(result) == "Cancel")
                                            {
                                                m_ItemNameIndex = 0;
                                                dr.Cells[1].Value = null;
                                                return;
                                            }
                                        }
                                        dr.Cells[1].Value = null;
                                    }
                                    break;
                                }
                                // A non-empty constant replaces the item column. The same happens
                                // again generally after the switch, so this line only makes it
                                // happen earlier.
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "TermsRefFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            // DueDate gets the same optional date check as TxnDate. It uses the
                            // current culture first, then the fixed pattern, and shows its own
                            // message only when both parses fail.
                            case "DueDate":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {
                                    break;
                                }
                                if (dr.Cells[2].Value == null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                        dr.Cells[1].Value = null;
                                    break;
                                }
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime dt;
                                    if (DateTime.TryParse(dr.Cells[2].Value.ToString(), out dt))
                                        break;
                                    bool b = false;
                                    try
                                    {
                                        DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                        b = true;
                                    }
                                    catch
                                    {
                                        b = false;
                                    }
                                    if (b)
                                        break;
                                    // Cancel clears both DueDate cells and returns without saving.
                                    // Ignore keeps the unparsable constant for storage.
                                    string msg = string.Concat("This DueDate constant value (", dr.Cells[2].Value, ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.");
                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        dr.Cells[1].Value = null;
                                        dr.Cells[2].Value = null;
                                        return;
                                    }
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The rep, FOB, tax, memo, message and flag rows that follow are
                            // optional header fields, and each only has <None> or an empty column
                            // turned into null.
                            case "SalesRepRefFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "FOB":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ItemSalesTaxRefFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "Memo":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "CustomerMsgRefFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "IsToBeEmailed":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "IsTaxIncluded":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "CustomerSalesTaxCodeFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ExchangeRate":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            // The billing and shipping address rows each only have <None> or an
                            // empty column turned into null. Their constants are not validated.
                            case "BillAddr1":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillAddr2":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillAddr3":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillAddr4":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillAddr5":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillCity":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillState":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillPostalCode":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillCountry":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillNote":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipAddr1":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipAddr2":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipAddr3":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipAddr4":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipAddr5":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipCity":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipState":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipPostalCode":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipCountry":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipNote":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            // The line-level rows, such as description, quantity, rate, class and
                            // amount, are cleaned the same way. Numeric rows get no numeric check
                            // of their constants here.
                            case "Description":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "Quantity":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "Rate":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "EstLineClassRefFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "Amount":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "InventorySiteRefFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            // The two markup rows are cleaned like any optional field here.
                            // Whether both are mapped is checked only after the loop, using the
                            // flags set while each row is stored.
                            case "MarkupRate":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "MarkupRatePercent":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "EstimateUnitOfMeasure":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "SalesTaxCodeFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            // Contact rows (phone, fax, email) are cleaned like the other optional
                            // fields, with no format check on their constants.
                            case "Phone":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "Fax":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "Email":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            // Rows whose field name is not listed keep their cells as entered,
                            // apart from the constant rule that follows.
                            default:
                                break;
                        }
                        // Applies to every row, including those handled by default. Any non-empty
                        // constant clears the column, so a row is never stored with both a column
                        // and a constant. For a row with column Total and constant 10, Mappings
                        // gets an empty string and ConstantMappings gets 10.
                        if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty)
                        {
                            dr.Cells[1].Value = null;
                        }
                        // Null cells are stored as empty strings, so every row, mapped or not,
                        // gets an entry in all three collections under its cell 0 name. The
                        // function in cell 3 is stored without any checking here.
                        userMapping.Mappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                        userMapping.ConstantMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                        userMapping.FunctionMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[3].Value == null ? string.Empty : dr.Cells[3].Value.ToString());
                        // Tested after cleaning. A constant cell holding an empty string is
                        // non-null, so such a row counts as mapped and adds a "1".
                        if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                            IsMarkupRate += "0";
                        else
                        {
                            IsMarkupRate += "1";
                            // Only the two markup rows set flags. Since a row must be mapped to
                            // reach this switch, a flag of 1 means that field kept a column or a
                            // constant.
                            switch (dr.Cells[0].Value.ToString())
                            {
                                case "MarkupRate":
                                    MarkupRate = 1;
                                    break;
                                case "MarkupRatePercent":
                                    MarkupRatePercent = 1;
                                    break;
                            }
                        }
                    }
                    #region
                    // At least one row must stay mapped. Otherwise the else branch below shows a
                    // message and returns without saving or closing.
                    if (IsMarkupRate.Contains("1"))
                    {
                        bool state = true;
                        // The only conflict checked is both markup fields mapped together. Either
                        // one alone, or neither, passes without a prompt.
                        if (MarkupRate == 1 && MarkupRatePercent == 1)
                        {
                            state = false;
                        }
                        #region
                        // In new mode only Cancel stops the save. Ignore, or any other result,
                        // carries on and saves the mapping with both markup fields mapped.
                        if (!state)
                        {
                            string msg = "This Estimate mapping contains invalid mapping fields.Please either select MarkupRate or MarkupRatePercent.If you click Ignore it will proceed without changing mapping.";
                            DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                            if (Convert.ToString(result) == "Cancel")
                                return;
                        }
                        #endregion
                        // The mapping is published as selected before the name and duplicate
                        // checks. If either check returns, this unsaved object stays as the
                        // selected mapping.
                        CommonUtilities.GetInstance().SelectedMapping = userMapping;
                        #region
                        // An empty name is refused and focus moves to the text box, so the user
                        // can type a name and press save again. The grid keeps its cleaned values.
                        if (textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            textBoxMappingName.Focus();
                            return;
                        }
                        // Checks for a name clash with the known mapping names. The comparison
                        // ignores case and surrounding whitespace, so " Sales " and "sales" clash.
                        if (MappingsList != null)
                        {
                            for (int Count = 0; Count < MappingsList.Length; Count++)
                            {
                                // The scan stops at the first null entry, so names that come after
                                // a null slot in MappingsList are not compared.
                                if (MappingsList[Count] == null)
                                    break;
                                if (MappingsList[Count].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis",
                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }
                        #endregion
                        // The mapping is saved only after every check has passed. Then flag is set
                        // to true and the trimmed name is added to the combo box items.
                        userMapping.Save();
                        flag = true;
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                        // string.Format puts the mapping's name into the looked-up confirmation
                        // text, shown under the product-name caption.
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), userMapping.Name), BriveVel.MessageCodes.GetValue("ProductName"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);

                    }
                    #endregion
                    else
                    {
                        // No row stayed mapped, so an information message is shown and the method
                        // returns. The form stays open and nothing is saved.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), BriveVel.MessageCodes.GetValue("ProductName"),
                                   MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // Reached only when no check returned early. DialogResult is set to OK before
                // Close so the code that opened the form can see that it ended with OK.
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                // Edit mode works directly on the shared selected mapping object. Its collections
                // are set row by row before the markup check decides whether Save runs. If no
                // mapping is selected, the row loop is skipped and the method goes straight to
                // closing with OK.
                UserMappings userMapping = CommonUtilities.GetInstance().SelectedMapping;
                if (userMapping != null)
                {
                    #region
                    // Gets the ExcellUtility instance and reads the column headers of the sheet
                    // named by TestSheetName. Every column the grid refers to is then checked
                    // against them before any row is changed.
                    ExcellUtility excelUtility_Test = null;
                    excelUtility_Test = ExcellUtility.GetInstance();
                    System.Collections.ObjectModel.Collection<string> headers = excelUtility_Test.GetColumnNames(TestSheetName);
                     int cntr;
                    bool blheader;
                    // When no header list comes back, the column check is skipped and the rows are
                    // processed without it.
                    if (headers != null && userMapping!=null)
                    {
                        // This starts as false, so with zero grid rows the loop never runs and the
                        // warning below is shown.
                        blheader = false;
                        // This checks the column names currently chosen in the grid. An empty or
                        // "<None>" column, or a row with a non-empty constant, means unmapped and
                        // always passes.
                        for (cntr = 0; cntr < dataGridViewMapping.Rows.Count; cntr++)
                        {
                            if (GridColumn(cntr) != string.Empty)
                                blheader = headers.Contains(GridColumn(cntr));
                            else
                                blheader = true;
                            // Stops at the first row whose column is not among the headers, so
                            // blheader ends false only when some row refers to a missing column.
                            if (!blheader)
                                break;
                        }
                        // A missing column stops the save before any grid cell or mapping entry
                        // has been changed.
                        if (!blheader)
                        {
                            System.Windows.Forms.MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis",
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    #endregion
                    // The same row cleaning as in new mode, but the prompt results are tested
                    // Cancel first; the outcome for each result is the same.
                    foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                    {
                        switch (dr.Cells[0].Value.ToString())
                        {
                            // Required customer name, sharing m_CustomerNameIndex with new mode.
                            // An Ignore given in either mode silences this prompt in both, because
                            // this method never sets the flag back to 0 once it is 1.
                            case "CustomerRefFullName":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string msg = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dr.Cells[1].Value = null;
                                            // Cancel returns with earlier rows already written
                                            // into the selected mapping's collections in memory,
                                            // but Save is not called.
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    dr.Cells[1].Value = null;
                                    break;
                                }
                                if (dr.Cells[2].Value == null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            string msg = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                m_CustomerNameIndex = 0;
                                                dr.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_CustomerNameIndex = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        dr.Cells[1].Value = null;
                                    }
                                    break;
                                }
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "ClassRefFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "TemplateRefFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            // The TxnDate checks repeat the new-mode logic: an empty row passes, a
                            // blank or <None> column is cleared, and a constant is parsed with the
                            // current culture and then with the fixed pattern.
                            case "TxnDate":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {
                                    break;
                                }
                                if (dr.Cells[2].Value == null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                        dr.Cells[1].Value = null;
                                    break;
                                }
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime dt;
                                    if (DateTime.TryParse(dr.Cells[2].Value.ToString(), out dt))
                                        break;
                                    bool b = false;
                                    try
                                    {
                                        // The invariant day/month/year parse is the fallback when
                                        // the culture-based parse fails. Its result is discarded;
                                        // only whether it threw matters.
                                        DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                        b = true;
                                    }
                                    catch
                                    {
                                        b = false;
                                    }
                                    if (b)
                                        break;
                                    string msg = string.Concat("This TxnDate constant value (", dr.Cells[2].Value, ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.");
                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    // Cancel clears both cells and returns. Rows already set in
                                    // the selected mapping's collections stay changed in memory
                                    // without being saved.
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        dr.Cells[1].Value = null;
                                        dr.Cells[2].Value = null;
                                        return;
                                    }
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Required ref number, with m_RefNumIndex shared with new mode, so the
                            // same Ignore covers both paths.
                            case "EstimateRefNumber":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {
                                    if (m_RefNumIndex == 0)
                                    {
                                        string msg = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_RefNumIndex = 0;
                                            dr.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_RefNumIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    dr.Cells[1].Value = null;
                                    break;
                                }
                                // As in new mode, a blank or <None> column with no constant counts
                                // as unmapped and leads to the prompt.
                                if (dr.Cells[2].Value == null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_RefNumIndex == 0)
                                        {
                                            string msg = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                m_RefNumIndex = 0;
                                                dr.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_RefNumIndex = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        dr.Cells[1].Value = null;

                                    }
                                    break;
                                }
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "IsActive":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "PONumber":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            // Required item name, with the same prompt and flag rules as in new
                            // mode.
                            case "ItemRefFullName":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {
                                    if (m_ItemNameIndex == 0)
                                    {
                                        string msg = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_ItemNameIndex = 0;
                                            dr.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_ItemNameIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    dr.Cells[1].Value = null;
                                    break;
                                }
                                // A real item column name passes unchanged. Only <None> or an
                                // empty string prompts.
                                if (dr.Cells[2].Value == null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_ItemNameIndex == 0)
                                        {
                                            string msg = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                m_ItemNameIndex = 0;
                                                dr.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_ItemNameIndex = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        dr.Cells[1].Value = null;
                                    }
                                    break;
                                }
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "TermsRefFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            // DueDate gets the same optional date validation as TxnDate.
                            case "DueDate":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {
                                    break;
                                }
                                if (dr.Cells[2].Value == null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                        dr.Cells[1].Value = null;
                                    break;
                                }
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime dt;
                                    if (DateTime.TryParse(dr.Cells[2].Value.ToString(), out dt))
                                        break;
                                    bool b = false;
                                    try
                                    {
                                        // The fallback parse uses the fixed day/month/year pattern
                                        // with the invariant culture, regardless of the machine's
                                        // culture.
                                        DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                        b = true;
                                    }
                                    catch
                                    {
                                        b = false;
                                    }
                                    if (b)
                                        break;
                                    string msg = string.Concat("This DueDate constant value (", dr.Cells[2].Value, ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.");
                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    // Cancel clears the DueDate cells and stops the save. Ignore
                                    // keeps the constant that failed both parses.
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        dr.Cells[1].Value = null;
                                        dr.Cells[2].Value = null;
                                        return;
                                    }
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "SalesRepRefFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "FOB":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ItemSalesTaxRefFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "Memo":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "CustomerMsgRefFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "IsToBeEmailed":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "IsTaxIncluded":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "CustomerSalesTaxCodeFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ExchangeRate":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            // The address rows in edit mode are cleaned the same way: <None> or
                            // empty becomes null, and constants are not checked.
                            case "BillAddr1":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillAddr2":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillAddr3":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillAddr4":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillAddr5":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillCity":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillState":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillPostalCode":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillCountry":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillNote":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipAddr1":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipAddr2":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipAddr3":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipAddr4":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipAddr5":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipCity":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipState":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipPostalCode":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipCountry":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipNote":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "Description":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "Quantity":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "Rate":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "EstLineClassRefFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "Amount":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "InventorySiteRefFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            // The markup rows are cleaned here and flagged after the switch, as in
                            // new mode.
                            case "MarkupRate":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "MarkupRatePercent":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "EstimateUnitOfMeasure":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "SalesTaxCodeFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "Phone":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "Fax":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            case "Email":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                                break;
                            default:
                                break;
                        }
                        // A non-empty constant always clears the column, whatever the field, so
                        // the stored row holds only the constant.
                        if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty)
                        {
                            dr.Cells[1].Value = null;
                        }
                        // Writes into the selected mapping's collections under each cell 0 name,
                        // with empty strings for null cells. This happens before the markup and
                        // mapped-row checks decide whether to save.
                        userMapping.Mappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                        userMapping.ConstantMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                        userMapping.FunctionMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[3].Value == null ? string.Empty : dr.Cells[3].Value.ToString());
                        // As in new mode, a row counts as mapped when either cell is non-null
                        // after cleaning, including an empty-string constant.
                        if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                            IsMarkupRate += "0";
                        else
                        {
                            IsMarkupRate += "1";
                            switch (dr.Cells[0].Value.ToString())
                            {
                                case "MarkupRate":
                                    MarkupRate = 1;
                                    break;
                                case "MarkupRatePercent":
                                    MarkupRatePercent = 1;
                                    break;
                            }
                        }
                    }
                    #region
                    // At least one mapped row is needed. Otherwise the else branch shows a message
                    // and returns, leaving the in-memory changes unsaved.
                    if (IsMarkupRate.Contains("1"))
                    {
                        bool state = true;
                        if (MarkupRate == 1 && MarkupRatePercent == 1)
                        {
                            state = false;
                        }
                        #region
                        // In edit mode, Cancel returns without saving. Ignore saves at once but
                        // does not add the name to the combo box. Any other result skips saving,
                        // and the method still closes with OK.
                        if (!state)
                        {
                            string msg = "This Estimate mapping contains invalid mapping fields.Please either select MarkupRate or MarkupRatePercent.If you click Ignore it will proceed without changing mapping.";
                            DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                            if (Convert.ToString(result) == "Cancel")
                                return;
                            else if (Convert.ToString(result) == "Ignore")
                            {
                                // Saves the mapping with both markup fields mapped, sets flag and
                                // confirms with the mapping's stored name rather than the text
                                // box.
                                userMapping.Save();
                                flag = true;
                                MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), userMapping.Name), BriveVel.MessageCodes.GetValue("ProductName"),
                                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        #endregion
                        else
                        {
                            // No markup conflict: the selected mapping is saved, flag is set, the
                            // trimmed text-box name is added to the combo box items and a
                            // confirmation is shown.
                            userMapping.Save();
                            flag = true;
                            // Adds the text-box name even though this mapping was chosen from the
                            // combo box, so the list gets that text as a further item.
                            comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), userMapping.Name), BriveVel.MessageCodes.GetValue("ProductName"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    #endregion
                    else
                    {
                        // No row stayed mapped: an information message is shown and the method
                        // returns with the form open. The row values already set in memory stay
                        // unsaved.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), BriveVel.MessageCodes.GetValue("ProductName"),
                                   MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // Reached after a save, after a markup prompt answered other than Cancel, or when
                // no mapping was selected. The form closes with DialogResult.OK in each of these
                // cases.
                DialogResult = DialogResult.OK;
                Close();
            }
        }
        #endregion
    }
}

/*
 * Validates and saves an item-fixed-asset field mapping built in the dataGridViewMapping grid,
 * where each row holds a field name, a sheet column, a constant and a function.
 * SaveItemFixedAssetMapping has two modes chosen by m_Mode. A non-zero value edits the mapping
 * held in CommonUtilities.GetInstance().SelectedMapping after checking the grid's columns against
 * the sheet. Zero builds a new UserMappings and checks its name for blanks and duplicates. In both
 * modes a switch on the field name normalises each row, prompting for required fields and bad date
 * constants, then writes the row into the mapping's three collections. Per-field flags such as
 * m_AcquiredAs are form fields that remember an Ignore answer across calls; Save, flag and the
 * combo box entry follow only when the loop finishes and at least one row is mapped.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing.Imaging;
using System.Windows.Forms;

using BriveVel;
using TransactionImporter;
using System.Globalization;
namespace TransactionImporter
{
    public partial class Mappings : System.Windows.Forms.Form
    {
        /// <summary>
        /// Takes no arguments and returns nothing. Its result shows in the grid cells it clears,
        /// the mapping it saves, the flag field, a new comboBoxMappingNames entry and the form
        /// closing with DialogResult.OK. Precondition: every grid row needs a field name in cell 0
        /// and at least four cells, because cell 0 is read with ToString and cell 3 is indexed for
        /// every row that reaches the storing step.
        /// </summary>
        protected void SaveItemFixedAssetMapping()
        {

            // Gains one character per processed row: '1' when cell 1 or cell 2 is non-null after
            // the row's clean-up, '0' when both are null. For four rows where only the third keeps
            // a column the string becomes "0010", which contains '1', so the mapping is saved. For
            // "0000" nothing is saved.
            string numberOfMappingItems = string.Empty; 

            // Update mode needs an existing mapping chosen in comboBoxMappingNames. A selected
            // index of 0 shows TIMSG006 as an error and returns before any grid cell or mapping is
            // touched.
            if (m_Mode != 0)
            {
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }


            #region Updation Mode 
            // Update mode writes the rows into the existing mapping object instead of a new one.
            // Unlike addition mode it compares the grid's columns with the sheet, and it makes no
            // blank-name or duplicate-name check.
            if (m_Mode != 0)
            {
                
                // The mapping to update is the one shared through CommonUtilities.GetInstance().
                // Rows are written into that same object as the loop goes. If a Cancel answer
                // returns part way, rows set before it stay changed in memory even though Save is
                // not called.
                UserMappings mapping = CommonUtilities.GetInstance().SelectedMapping;


                // When no mapping is selected the whole update block is skipped. Nothing is
                // validated or saved, and control goes on to the DialogResult.OK and Close at the
                // end of the method.
                if (mapping != null)
                {
                    // GetInstance is called before the sheet's column names are read. Any value it
                    // returns is not kept here.
                    GetInstance();

                    

                    // Column names come from the sheet named by TestSheetName. If the call gives
                    // null, the comparison below is skipped and the grid goes on to the per-row
                    // checks without being matched against the sheet.
                    Collection<string> ColumnNames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);

                    if (ColumnNames != null)
                    {
                        if (mapping != null)
                        {
                            // A single flag carries the result of the scan out of the loop. It
                            // holds the outcome for the last row checked, which is either the
                            // first missing column or the final row.
                            bool found = false;

                            //We have to allow the mapping and file elements
                            //else we have to check if the mapping field is available in the incoming Excel file.
                            for (int count = 0; count < dataGridViewMapping.Rows.Count; count++)
                            {
                                // An empty or "<None>" grid column means the field has no sheet
                                // column, and a constant in the row replaces the column, so either
                                // passes. Any other column must equal one of the sheet's column
                                // names exactly, with case and spacing as written.
                                if (GridColumn(count) != string.Empty)
                                {
                                    // Contains on the Collection<string> uses ordinary string
                                    // equality. A sheet heading "Cost " with a trailing space
                                    // therefore does not match a grid entry "Cost".
                                    found = ColumnNames.Contains(GridColumn(count));
                                }
                                else
                                {
                                    // A row with no sheet column has nothing to look up in the
                                    // sheet. It is accepted here, and its constant or missing
                                    // value is judged later by the switch.
                                    found = true;
                                }
                                // The first missing column ends the scan. The check uses the
                                // columns currently chosen in the grid.
                                if (!found)
                                    break;
                            }

                            // found is false both when a grid column is missing from the sheet
                            // and when the grid has no rows, because then the loop never runs.
                            // In either case nothing from the grid is saved.
                            if (!found)
                            {
                                
                                // MSG028 is shown as a warning. Returning here leaves every grid
                                // cell and the mapping unchanged, and Save is not reached.
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                return;
                            }
                        }
                    }
                
   
                // Each row is cleaned up by the switch on its field name, then stored. The switch
                // writes to the grid cells themselves, so a Cancel part way leaves earlier rows,
                // and the current one, with their cleared cells visible in the grid.
                foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                {
                    // Cell 0 is the field name, cell 1 the chosen sheet column, cell 2 a constant
                    // and cell 3 a function. Case labels are compared exactly, so a name with
                    // different letter case or spacing falls to default and is stored without
                    // clean-up.
                    switch (row.Cells[0].Value.ToString())
                    {

                        
                        // Name is required: it needs either a real column or a constant. The code
                        // checks three situations in turn: both cells null, no constant with a
                        // "<None>" or empty column, and a constant present.
                        case "Name":
                            // Both cells null means nothing was chosen for Name. The prompt
                            // appears only while m_CustomerNameIndex is 0. After an Ignore answer
                            // it is 1, and later saves go straight to clearing the column without
                            // asking.
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                if (m_CustomerNameIndex == 0)
                                {
                                    string strMsgBoxStringForMapping = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    // ShowMappingMessage returns a DialogResult, and its enum name
                                    // is compared as text. So "Cancel" matches DialogResult.Cancel
                                    // and "Ignore" matches DialogResult.Ignore. Any other result
                                    // takes neither branch, and the row continues with its column
                                    // cleared.
                                    DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                    if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                    {
                                        // Cancel leaves the flag at 0 so the prompt appears again
                                        // on the next save. It returns at once: later rows are not
                                        // processed and Save is not called.
                                        m_CustomerNameIndex = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                    {
                                        // m_CustomerNameIndex is a form field, not a local, so an
                                        // Ignore answer outlasts this call and applies to later
                                        // saves on the same form.
                                        m_CustomerNameIndex = 1; //Ignore this field. no need to check again.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                // Every answer except Cancel ends here with the column cell null.
                                // Together with a null constant, this row is stored with empty
                                // strings and adds '0' to numberOfMappingItems.
                                row.Cells[1].Value = null;
                                break;
                            }
                            // At this point at least one cell is non-null. With the constant null,
                            // cell 1 must be the non-null one, so calling ToString on it cannot
                            // fail.
                            if (row.Cells[2].Value == null)
                            {
                                // A real column, meaning anything other than "<None>" or an empty
                                // string, needs no prompt and is kept as chosen.
                                if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                {
                                    break;
                                }
                                // A "<None>" or empty column with no constant counts as nothing
                                // chosen. It gets the same once-only prompt as the both-null case,
                                // driven by the same m_CustomerNameIndex flag.
                                if (m_CustomerNameIndex == 0)
                                {
                                    string strMsgBoxStringForMapping = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                    if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        row.Cells[1].Value = null;
                                        // Returning here stops the whole save, just as in the
                                        // both-null branch, even though this row had a placeholder
                                        // column rather than a null.
                                        return;
                                    }
                                    else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                    {
                                        m_CustomerNameIndex = 1; //Ignore this field. no need to check again.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                // The placeholder column is cleared so that "<None>" is never
                                // written as a column name for Name.
                                row.Cells[1].Value = null;
                                break;
                            }


                            // Reached only when the constant cell is non-null. A non-empty
                            // constant wins and the column is cleared. An empty-string constant
                            // leaves the column cell as it stands, with no prompt.
                            if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                row.Cells[1].Value = null;
                                break;
                            }
                            break;  

                        // IsActive is optional. A "<None>" or empty column becomes null, and a
                        // null or real column passes unchanged. No prompt appears, and the
                        // constant is left for the check after the switch.
                        case "IsActive":
                            if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                            {
                                row.Cells[1].Value = null;
                                break;
                            }
                            break;

                        // AcquiredAs is required and follows the same three-step rules as Name. It
                        // keeps its own flag, m_AcquiredAs, so ignoring Name does not silence this
                        // prompt.
                        case "AcquiredAs":
                            // Nothing chosen for AcquiredAs. Whether the user is asked depends
                            // only on m_AcquiredAs being 0.
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                if (m_AcquiredAs == 0)
                                {
                                    string strMsgBoxStringForMapping = "This AcquiredAs mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                    if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                    {
                                        m_AcquiredAs = 0;
                                        row.Cells[1].Value = null;
                                        // Cancel stops the save before this row is written. Rows
                                        // earlier in the grid have already been set on the shared
                                        // mapping object.
                                        return;
                                    }
                                    else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                    {
                                        // From here on, later saves on this form skip the
                                        // AcquiredAs prompt and store the field empty.
                                        m_AcquiredAs = 1; //Ignore this field. no need to check again.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                row.Cells[1].Value = null;
                                break;
                            }
                            // With no constant, cell 1 is non-null here, because the both-null
                            // case was handled above.
                            if (row.Cells[2].Value == null)
                            {
                                // A real column is accepted without a prompt. Only "<None>" or an
                                // empty string falls through to the required-field prompt.
                                if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                {
                                    break;
                                }
                                if (m_AcquiredAs == 0)
                                {
                                    string strMsgBoxStringForMapping = "This AcquiredAs mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                    if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                    {
                                        m_AcquiredAs = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                    {
                                        m_AcquiredAs = 1; //Ignore this field. no need to check again.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                row.Cells[1].Value = null;
                                break;
                            }

                            // A non-empty constant replaces the column. The constant's text is not
                            // checked here, unlike the date fields.
                            if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                row.Cells[1].Value = null;
                                break;
                            }
                            break;

                        // PurchaseDesc is required with the same rules as Name, tracked by
                        // m_PurchaseDesc.
                        case "PurchaseDesc":
                            // Neither a column nor a constant was given for PurchaseDesc.
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                if (m_PurchaseDesc == 0)
                                {
                                    string strMsgBoxStringForMapping = "This PurchaseDesc mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                    if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                    {
                                        m_PurchaseDesc = 0;
                                        row.Cells[1].Value = null;
                                        // Returns with the flag still 0, so the next save asks
                                        // again.
                                        return;
                                    }
                                    else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                    {
                                        // The Ignore answer is remembered in the form field, so
                                        // the prompt is not shown again while the form lives.
                                        m_PurchaseDesc = 1; //Ignore this field. no need to check again.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                row.Cells[1].Value = null;
                                break;
                            }
                            // From here the row has at least one non-null cell. Without a
                            // constant, only the column can carry the value.
                            if (row.Cells[2].Value == null)
                            {
                                // Any chosen column other than the placeholders is accepted here.
                                // It may still be cleared later if a constant is also set.
                                if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                {
                                    break;
                                }
                                if (m_PurchaseDesc == 0)
                                {
                                    string strMsgBoxStringForMapping = "This PurchaseDesc mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                    if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                    {
                                        m_PurchaseDesc = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                    {
                                        m_PurchaseDesc = 1; //Ignore this field. no need to check again.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                row.Cells[1].Value = null;
                                break;
                            }

                            // The constant takes priority. Clearing the column here means only the
                            // constant is stored for PurchaseDesc.
                            if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                row.Cells[1].Value = null;
                                break;
                            }
                            break;

                        // PurchaseDate is required like Name and is tracked by m_PurchaseDate. In
                        // addition, a non-empty constant must read as a date, or the user is asked
                        // about it.
                        case "PurchaseDate":
                            // Neither a column nor a date constant was given for PurchaseDate.
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                if (m_PurchaseDate == 0)
                                {
                                    string strMsgBoxStringForMapping = "This Purchase Date mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                    if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                    {
                                        m_PurchaseDate = 0;
                                        row.Cells[1].Value = null;
                                        // Cancel stops the save. Only the column cell of this row
                                        // is cleared, and the constant cell is null already.
                                        return;
                                    }
                                    else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                    {
                                        // After Ignore, later saves on this form skip the
                                        // PurchaseDate prompt and store the field empty.
                                        m_PurchaseDate = 1; //Ignore this field. no need to check again.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                row.Cells[1].Value = null;
                                break;
                            }
                            // Without a constant, the column alone decides. Cell 1 is non-null
                            // here because the both-null case left earlier.
                            if (row.Cells[2].Value == null)
                            {
                                // A real column is kept as is. Values in that column are not
                                // checked as dates here.
                                if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                {
                                    break;
                                }
                                if (m_PurchaseDate == 0)
                                {
                                    string strMsgBoxStringForMapping = "This Purchase Date mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                    if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                    {
                                        m_PurchaseDate = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                    {
                                        m_PurchaseDate = 1; //Ignore this field. no need to check again.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                row.Cells[1].Value = null;
                                break;
                            }

                            // A non-empty constant is checked in two steps. First
                            // DateTime.TryParse with the current culture, then an exact
                            // day/month/four-digit-year pattern with the invariant culture.
                            if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                DateTime dtest;
                                // The empty branch means a value the current culture accepts needs
                                // nothing more. The constant is kept and the switch ends at the
                                // break further down.
                                if (DateTime.TryParse(row.Cells[2].Value.ToString(), out dtest))
                                {
                                }
                                else
                                {
                                    bool istrue = false;
                                    // ParseExact throws a FormatException on a mismatch, and the
                                    // catch turns that into istrue = false. A day-first value
                                    // whose day is above 12 can fail under a culture that reads
                                    // the month first, yet pass here. The parsed value itself is
                                    // not kept; only success matters.
                                    try
                                    {
                                        // if the date is not parsible by system, then we have to create a specific format
                                        System.DateTime dt = DateTime.ParseExact(row.Cells[2].Value.ToString(),
                                             "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                        istrue = true;
                                    }
                                    catch
                                    {
                                        istrue = false;
                                    }

                                    // The user is asked only when both parses fail. The message
                                    // quotes the constant as typed.
                                    if (!istrue)
                                    {
                                        string msg = "This Purchase Date constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dlgRes = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                        // Cancel clears both the column and the constant cells in
                                        // the grid and returns without saving. The user must enter
                                        // the constant again.
                                        if (Convert.ToString(dlgRes) == "Cancel")
                                        {
                                            row.Cells[1].Value = null;
                                            row.Cells[2].Value = null;
                                            return;
                                        }
                                        else
                                        {
                                            // Ignore clears only the column. The constant that
                                            // failed both parses stays in cell 2 and is stored as
                                            // the PurchaseDate constant.
                                            if (Convert.ToString(dlgRes) == "Ignore")
                                            {
                                                row.Cells[1].Value = null;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // Any answer other than Cancel or Ignore also arrives here with both
                            // cells unchanged. The constant check after the switch then clears the
                            // column.
                            break;

                        // PurchaseCost is optional. A "<None>" or empty column is cleared and
                        // anything else passes. No number check is made on a constant here.
                        case "PurchaseCost":
                            if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                            {
                                row.Cells[1].Value = null;
                                break;
                            }
                            break;

                        // VendorOrPayeeName is optional with the same rule as PurchaseCost: only
                        // the placeholder column values are cleared.
                        case "VendorOrPayeeName":
                            if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                            {
                                row.Cells[1].Value = null;
                                break;
                            }
                            break;

                        #region ItemFixedAsset Addition

                        // AssetAccountFullName is required with the same rules as Name, using
                        // m_AssetAccountFullName to remember an Ignore answer.
                        case "AssetAccountFullName":
                            // Neither a column nor a constant was given for AssetAccountFullName.
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                if (m_AssetAccountFullName == 0)
                                {
                                    string strMsgBoxStringForMapping = "This AssetAccount FullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                    if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                    {
                                        m_AssetAccountFullName = 0;
                                        row.Cells[1].Value = null;
                                        // Cancel ends the save here. The grid keeps this row's
                                        // cleared column, so the user sees the field as unset.
                                        return;
                                    }
                                    else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                    {
                                        // The prompt for this field is now skipped on later saves
                                        // from this form.
                                        m_AssetAccountFullName = 1; //Ignore this field. no need to check again.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                row.Cells[1].Value = null;
                                break;
                            }
                            // Without a constant, the column is the only source. It cannot be null
                            // at this point.
                            if (row.Cells[2].Value == null)
                            {
                                if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                {
                                    break;
                                }
                                // A "<None>" or empty column is treated as no value and gets the
                                // required-field prompt.
                                if (m_AssetAccountFullName == 0)
                                {
                                    string strMsgBoxStringForMapping = "This AssetAccount FullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                    if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                    {
                                        m_AssetAccountFullName = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                    {
                                        m_AssetAccountFullName = 1; //Ignore this field. no need to check again.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                row.Cells[1].Value = null;
                                break;
                            }


                            // A non-empty constant replaces any column for AssetAccountFullName.
                            // Its text is stored without a check.
                            if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                row.Cells[1].Value = null;
                                break;
                            }
                            break;

                        // FixedAssetSalesInfoSalesDesc is optional. A null column stays null and
                        // breaks first, which keeps ToString from running on null. A "<None>" or
                        // empty column is cleared.
                        case "FixedAssetSalesInfoSalesDesc":
                            if (row.Cells[1].Value == null)
                            {
                                break;

                            }
                            // Only the placeholder values are cleared. A real column is left for
                            // the constant check after the switch.
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                            {
                                row.Cells[1].Value = null;
                                break;
                            }
                            break;

                        // FixedAssetSalesInfoSalesDate is an optional date. Nothing chosen passes
                        // without a prompt. A "<None>" or empty column with no constant is cleared
                        // rather than questioned. A constant goes through the same two-step date
                        // check as PurchaseDate.
                        case "FixedAssetSalesInfoSalesDate":
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                break;
                            }

                            // Cell 1 is non-null here because the both-null case broke out above.
                            if (row.Cells[2].Value == null)
                            {
                                // A real column is kept. A placeholder is cleared in the else
                                // branch, and either way the switch ends.
                                if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                {
                                    break;
                                }
                                else
                                {
                                    row.Cells[1].Value = null;
                                }

                                break;
                            }

                            // An empty-string constant skips the date check and leaves the column
                            // as it is.
                            if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                DateTime dtest;
                                // A value the current culture reads as a date is accepted with no
                                // further step.
                                if (DateTime.TryParse(row.Cells[2].Value.ToString(), out dtest))
                                {
                                }
                                else
                                {
                                    // This is the fallback parse with the fixed day/month/year
                                    // pattern. Success anywhere in the try sets istrue, and any
                                    // exception leaves it false.
                                    bool istrue = false;
                                    try
                                    {
                                        // if the date is not parsible by system, then we have to create a specific format
                                        System.DateTime dt = DateTime.ParseExact(row.Cells[2].Value.ToString(),
                                             "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                        istrue = true;
                                    }
                                    catch
                                    {
                                        istrue = false;
                                    }

                                    // Both parses failed, so the user chooses between Cancel,
                                    // which drops the save, and Ignore, which keeps the constant
                                    // as typed.
                                    if (!istrue)
                                    {
                                        string msg = "This FixedAssetSalesInfo SalesDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dlgRes = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(dlgRes) == "Cancel")
                                        {
                                            // Both the column and the constant cells of this row
                                            // are cleared before returning, so the bad value is
                                            // gone from the grid.
                                            row.Cells[1].Value = null;
                                            row.Cells[2].Value = null;
                                            return;
                                        }
                                        else
                                        {
                                            if (Convert.ToString(dlgRes) == "Ignore")
                                            {
                                                // Only the column is cleared, so the constant that
                                                // failed the check is still stored.
                                                row.Cells[1].Value = null;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // A constant that parsed, or any answer other than Cancel or Ignore,
                            // reaches here. The shared constant check then clears the column.
                            break;

                        // FixedAssetSalesInfoSalesPrice is optional. The null column is tested
                        // first because ToString is then called on it. A "<None>" or empty column
                        // is cleared, and no numeric check is made.
                        case "FixedAssetSalesInfoSalesPrice":
                            if (row.Cells[1].Value == null)
                            {
                                break;
                            }
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                            {
                                row.Cells[1].Value = null;
                                break;
                            }
                            break;

                        // FixedAssetSalesInfoSalesExpense is optional with the same
                        // null-then-placeholder rule as the sales price.
                        case "FixedAssetSalesInfoSalesExpense":
                            if (row.Cells[1].Value == null)
                            {
                                break;
                            }
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                            {
                                row.Cells[1].Value = null;
                                break;
                            }
                            break;

                        // AssetDesc is optional. A null column breaks, a placeholder column is
                        // cleared, and any other column is kept.
                        case "AssetDesc":
                            if (row.Cells[1].Value == null)
                            {
                                break;
                            }
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                            {
                                row.Cells[1].Value = null;
                                break;
                            }
                            break;

                        // Location is optional. Only a "<None>" or empty column is cleared; the
                        // constant is handled after the switch.
                        case "Location":
                            if (row.Cells[1].Value == null)
                            {
                                break;
                            }
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                            {
                                row.Cells[1].Value = null;
                                break;
                            }
                            break;

                        // PONumber is optional with the same rule: a null column is left alone and
                        // a placeholder column becomes null.
                        case "PONumber":
                            if (row.Cells[1].Value == null)
                            {
                                break;
                            }
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                            {
                                row.Cells[1].Value = null;
                                break;
                            }
                            break;

                        // SerialNumber is optional. Clearing the placeholder keeps "<None>" from
                        // being stored as a column name.
                        case "SerialNumber":
                            if (row.Cells[1].Value == null)
                            {
                                break;
                            }
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                            {
                                row.Cells[1].Value = null;
                                break;
                            }
                            break;

                        // WarrantyExpDate is an optional date with the same rules as
                        // FixedAssetSalesInfoSalesDate. There is no prompt when nothing is chosen,
                        // and a two-step check applies to a non-empty constant.
                        case "WarrantyExpDate":
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                break;
                            }

                            // No constant, so only the column counts. It is non-null because the
                            // both-null case broke out above.
                            if (row.Cells[2].Value == null)
                            {
                                // A real column is kept. "<None>" or an empty string is cleared in
                                // the else branch.
                                if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                {
                                    break;
                                }
                                else
                                {
                                    row.Cells[1].Value = null;
                                }

                                break;
                            }

                            // A non-empty constant is tested as a date. An empty-string constant
                            // skips the test.
                            if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                DateTime dtest;
                                // The current-culture parse comes first. Its result is discarded;
                                // only success matters.
                                if (DateTime.TryParse(row.Cells[2].Value.ToString(), out dtest))
                                {
                                }
                                else
                                {
                                    // The exact day/month/four-digit-year parse runs only when the
                                    // culture parse failed.
                                    bool istrue = false;
                                    try
                                    {
                                        // if the date is not parsible by system, then we have to create a specific format
                                        System.DateTime dt = DateTime.ParseExact(row.Cells[2].Value.ToString(),
                                             "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                        istrue = true;
                                    }
                                    catch
                                    {
                                        istrue = false;
                                    }

                                    
                                    // Both parses failed, so the user is asked whether to drop the
                                    // save or keep the constant.
                                    if (!istrue)
                                    {
                                        string msg = "This WarrantyExpDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dlgRes = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                        // Cancel clears both cells of this row in the grid and
                                        // ends the method without saving.
                                        if (Convert.ToString(dlgRes) == "Cancel")
                                        {
                                            row.Cells[1].Value = null;
                                            row.Cells[2].Value = null;
                                            return;
                                        }
                                        else
                                        {
                                            if (Convert.ToString(dlgRes) == "Ignore")
                                            {
                                                // Ignore keeps the constant and clears only the
                                                // column, so the unparsed WarrantyExpDate constant
                                                // is stored.
                                                row.Cells[1].Value = null;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // Parsed constants and any other answer end here. The column is
                            // cleared after the switch if the constant is non-empty.
                            break;

                        // Notes is optional. A null column is skipped and a "<None>" or empty one
                        // is cleared.
                        case "Notes":
                            if (row.Cells[1].Value == null)
                            {
                                break;
                            }
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                            {
                                row.Cells[1].Value = null;
                                break;
                            }
                            break;

                        // AssetNumber is optional with the same null-then-placeholder rule as the
                        // other optional text fields.
                        case "AssetNumber":
                            if (row.Cells[1].Value == null)
                            {
                                break;
                            }
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                            {
                                row.Cells[1].Value = null;
                                break;
                            }
                            break;

                        // CostBasis is optional. A placeholder column is cleared, and no numeric
                        // check is made on a constant.
                        case "CostBasis":
                            if (row.Cells[1].Value == null)
                            {
                                break;
                            }
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                            {
                                row.Cells[1].Value = null;
                                break;
                            }
                            break;

                        // YearEndAccumulatedDepreciation is optional. Only a "<None>" or empty
                        // column is cleared.
                        case "YearEndAccumulatedDepreciation":
                            if (row.Cells[1].Value == null)
                            {
                                break;
                            }
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                            {
                                row.Cells[1].Value = null;
                                break;
                            }
                            break;

                        // YearEndBookValue is optional with the same rule as the other optional
                        // fields.
                        case "YearEndBookValue":
                            if (row.Cells[1].Value == null)
                            {
                                break;
                            }
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                            {
                                row.Cells[1].Value = null;
                                break;
                            }
                            break;


                        #endregion

                        // A field name with no case is stored as the grid holds it. A "<None>"
                        // column in such a row is not cleared here.
                        default:
                            break;

                    }

                    //check for constant.
                    if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                    {
                        // A non-empty constant always wins: the column is cleared, so each stored
                        // field holds a column or a constant but not both. This also covers the
                        // optional fields and default, whose cases do not look at the constant.
                        row.Cells[1].Value = null;
                    }

                    // Each row reaching here is written with its field name as the key, and a null
                    // cell becomes an empty string. Rows whose field was ignored are therefore
                    // still written, with empty values.
                    mapping.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                    mapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                    // A function of "<None>" is stored as empty, the same as no function. The
                    // switch never clears cell 3, so a function is stored even when both the
                    // column and the constant are empty.
                    mapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : row.Cells[3].Value.ToString());
                    // A row counts as mapped when either cell is non-null after the clean-up. A
                    // constant cell holding an empty string is non-null and so counts, even though
                    // its stored values are empty.
                    if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                    {
                        numberOfMappingItems = numberOfMappingItems + "0";
                    }
                    else
                    {
                        numberOfMappingItems = numberOfMappingItems + "1";
                    }

                }
                // Saving needs at least one mapped row. A grid where every row ended with both
                // cells null, e.g. "000", shows MSG035 and returns without saving or closing.
                if (numberOfMappingItems.Contains("1"))
                {
                    // Save runs only after every row has passed its checks. flag is set after
                    // every successful save from either mode.
                    mapping.Save();
                    flag = true;
                    // The combo entry comes from textBoxMappingName with surrounding white space
                    // removed. The chained TrimStart, TrimEnd and Trim calls give the same result
                    // as Trim alone.
                    this.comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                    // MSG007 is used as a format string whose first placeholder receives
                    // mapping.Name. The caption is the ProductName message.
                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Nothing is saved and the method returns, so the form stays open for the user
                    // to map at least one field.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            }
            #endregion
            #region Addition Mode
            else
            {
                // Addition mode fills in and saves a new UserMappings. A new expression never
                // yields null, so the null check below always passes.
                UserMappings mapping = new UserMappings();
                if (mapping != null)
                {
                    // The name is the text box value with surrounding white space removed. It is
                    // assigned before the rows are processed, but a blank name is rejected only
                    // after the loop, so a blank name still goes through every prompt first.
                    mapping.Name = textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                    // ImType stores the text of SelectedImportType, and MappingType records this
                    // form's ConnectedSoft value.
                    mapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    mapping.MappingType = this.ConnectedSoft;
                    // The per-row rules are the same as in update mode. The differences are the
                    // object written to, the absence of a sheet column comparison, and the name
                    // checks after the loop.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        // Cell 0 must hold a field name, or ToString fails before any case is
                        // chosen.
                        switch (row.Cells[0].Value.ToString())
                        {

                            // Name is required. The flags are the same form fields used in update
                            // mode, so an Ignore given while updating also silences this prompt
                            // when adding on the same form.
                            case "Name":
                                
                                // Neither a column nor a constant was given for Name.
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string strMsgBoxStringForMapping = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        // The answer is compared by its enum name. Only "Cancel"
                                        // and "Ignore" change the flow; any other answer just
                                        // clears the column.
                                        DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                        if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            // Cancel returns before the mapping's name check and
                                            // before Save, so the new mapping is dropped along
                                            // with the rows already written into it.
                                            return;
                                        }
                                        else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                        {
                                            // m_CustomerNameIndex becomes 1, which suppresses this
                                            // prompt for both modes from now on.
                                            m_CustomerNameIndex = 1; //Ignore this field. no need to check again.
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                // With no constant, cell 1 is non-null here and carries the only
                                // value.
                                if (row.Cells[2].Value == null)
                                {
                                    // Any column other than "<None>" or an empty string is
                                    // accepted for Name.
                                    if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                    {
                                        break;
                                    }
                                    // The placeholder column counts as missing and gets the same
                                    // prompt as the both-null case.
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string strMsgBoxStringForMapping = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                        if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1; //Ignore this field. no need to check again.
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    // The placeholder column is cleared, so Name is stored with an
                                    // empty column.
                                    row.Cells[1].Value = null;
                                    break;
                                }


                                // A non-empty constant replaces the column. An empty-string
                                // constant leaves the column as chosen.
                                if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                           

                                break;
                            // IsActive is optional. Only a "<None>" or empty column is cleared,
                            // and the constant is left for the check after the switch.
                            case "IsActive":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;

                            // AcquiredAs is required and tracked by m_AcquiredAs, the same field
                            // update mode uses.
                            case "AcquiredAs":
                                // Nothing was chosen for AcquiredAs. The prompt depends on
                                // m_AcquiredAs still being 0.
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_AcquiredAs == 0)
                                    {
                                        string strMsgBoxStringForMapping = "This AcquiredAs mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                        if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                        {
                                            m_AcquiredAs = 0;
                                            row.Cells[1].Value = null;
                                            // The save stops here, and rows after this one are not
                                            // examined.
                                            return;
                                        }
                                        else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                        {
                                            m_AcquiredAs = 1; //Ignore this field. no need to check again.
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                // No constant, so cell 1 must be the non-null cell.
                                if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                    {
                                        break;
                                    }
                                    // A placeholder column triggers the required-field prompt,
                                    // just as an unset row does.
                                    if (m_AcquiredAs == 0)
                                    {
                                        string strMsgBoxStringForMapping = "This AcquiredAs mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                        if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                        {
                                            m_AcquiredAs = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                        {
                                            m_AcquiredAs = 1; //Ignore this field. no need to check again.
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                    break;
                                }

                                // A non-empty constant takes over and the column is cleared.
                                if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;

                            // PurchaseDesc is required, tracked by m_PurchaseDesc.
                            case "PurchaseDesc":
                                // Neither cell is set for PurchaseDesc.
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_PurchaseDesc == 0)
                                    {
                                        string strMsgBoxStringForMapping = "This PurchaseDesc mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                        if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                        {
                                            m_PurchaseDesc = 0;
                                            row.Cells[1].Value = null;
                                            // Cancel leaves m_PurchaseDesc at 0 and stops the
                                            // save.
                                            return;
                                        }
                                        else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                        {
                                            m_PurchaseDesc = 1; //Ignore this field. no need to check again.
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                // With only a column set, a real column is accepted and a
                                // placeholder is prompted for.
                                if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                    {
                                        break;
                                    }
                                    if (m_PurchaseDesc == 0)
                                    {
                                        string strMsgBoxStringForMapping = "This PurchaseDesc mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                        if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                        {
                                            m_PurchaseDesc = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                        {
                                            m_PurchaseDesc = 1; //Ignore this field. no need to check again.
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                    break;
                                }

                                // The constant replaces the column for PurchaseDesc.
                                if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;

                            // PurchaseDate is required like Name and also needs a constant that
                            // reads as a date. It is tracked by m_PurchaseDate.
                            case "PurchaseDate":
                                // Nothing was chosen for PurchaseDate.
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_PurchaseDate == 0)
                                    {
                                        string strMsgBoxStringForMapping = "This Purchase Date mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                        if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                        {
                                            m_PurchaseDate = 0;
                                            row.Cells[1].Value = null;
                                            // Cancel stops the save with the flag unchanged.
                                            return;
                                        }
                                        else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                        {
                                            m_PurchaseDate = 1; //Ignore this field. no need to check again.
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                // Only a column may be set here. A real column is accepted without
                                // any date check on its contents.
                                if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                    {
                                        break;
                                    }
                                    // A placeholder column counts as missing and gets the
                                    // required-field prompt.
                                    if (m_PurchaseDate == 0)
                                    {
                                        string strMsgBoxStringForMapping = "This Purchase Date mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                        if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                        {
                                            m_PurchaseDate = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                        {
                                            m_PurchaseDate = 1; //Ignore this field. no need to check again.
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                    break;
                                }

                                // A non-empty constant goes through the two-step date check.
                                if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime dtest;
                                    // Success with the current culture accepts the constant with
                                    // no prompt.
                                    if (DateTime.TryParse(row.Cells[2].Value.ToString(), out dtest))
                                    {
                                    }
                                    else
                                    {
                                        bool istrue = false;
                                        // The fixed day/month/four-digit-year parse is the second
                                        // chance. A thrown exception counts as failure.
                                        try
                                        {
                                            // if the date is not parsible by system, then we have to create a specific format
                                            System.DateTime dt = DateTime.ParseExact(row.Cells[2].Value.ToString(),
                                                 "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                            istrue = true;
                                        }
                                        catch
                                        {
                                            istrue = false;
                                        }

                                        // Both parses failed, so the user decides whether to stop
                                        // or keep the constant.
                                        if (!istrue)
                                        {
                                            string msg = "This PurchaseDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult dlgRes = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            // Cancel clears both cells of this row and returns, so
                                            // no mapping is saved.
                                            if (Convert.ToString(dlgRes) == "Cancel")
                                            {
                                                row.Cells[1].Value = null;
                                                row.Cells[2].Value = null;
                                                return;
                                            }
                                            else
                                            {
                                                // Ignore keeps the constant as typed and clears only
                                                // the column.
                                                if (Convert.ToString(dlgRes) == "Ignore")
                                                {
                                                    row.Cells[1].Value = null;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }

                                // A parsed constant, or any other answer, reaches here. The column
                                // is then cleared by the shared constant check.
                                break;

                            // PurchaseCost is optional. A "<None>" or empty column becomes null.
                            case "PurchaseCost":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;

                            // VendorOrPayeeName is optional with the same rule as PurchaseCost.
                            case "VendorOrPayeeName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;

                            #region Item Fixed Assets
                            // AssetAccountFullName is required, tracked by m_AssetAccountFullName.
                            case "AssetAccountFullName":
                                // Nothing was chosen for AssetAccountFullName.
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_AssetAccountFullName == 0)
                                    {
                                        string strMsgBoxStringForMapping = "This AssetAccount FullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                        if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                        {
                                            m_AssetAccountFullName = 0;
                                            row.Cells[1].Value = null;
                                            // Cancel stops the save with nothing stored.
                                            return;
                                        }
                                        else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                        {
                                            // After Ignore, this field's prompt is skipped for the
                                            // rest of the form's life.
                                            m_AssetAccountFullName = 1; //Ignore this field. no need to check again.
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                // Only a column may be set. Cell 1 is non-null here.
                                if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                    {
                                        break;
                                    }
                                    // A "<None>" or empty column is prompted for, like an unset
                                    // row.
                                    if (m_AssetAccountFullName == 0)
                                    {
                                        string strMsgBoxStringForMapping = "This AssetAccount FullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult msgBoxResultForMapping = CommonUtilities.ShowMappingMessage(strMsgBoxStringForMapping, MessageBoxIcon.Warning);
                                        if (Convert.ToString(msgBoxResultForMapping) == "Cancel")
                                        {
                                            m_AssetAccountFullName = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(msgBoxResultForMapping) == "Ignore")
                                        {
                                            m_AssetAccountFullName = 1; //Ignore this field. no need to check again.
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                    break;
                                }


                                // A non-empty constant replaces the column for
                                // AssetAccountFullName.
                                if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;

                            // FixedAssetSalesInfoSalesDesc is optional. The null test first keeps
                            // ToString off a null column.
                            case "FixedAssetSalesInfoSalesDesc":
                                if (row.Cells[1].Value == null)
                                {
                                    break;

                                }
                                // Placeholder column values are cleared. A real column is kept
                                // unless a constant overrides it after the switch.
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;

                            // FixedAssetSalesInfoSalesDate is an optional date. Nothing chosen
                            // passes silently.
                            case "FixedAssetSalesInfoSalesDate":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    break;
                                }

                                // Only a column is set. It is kept when real, or cleared when it
                                // is a placeholder, with no prompt.
                                if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        row.Cells[1].Value = null;
                                    }

                                    break;
                                }

                                // An empty-string constant skips the date check.
                                if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime dtest;
                                    // A constant the current culture accepts needs nothing more.
                                    if (DateTime.TryParse(row.Cells[2].Value.ToString(), out dtest))
                                    {
                                    }
                                    else
                                    {
                                        bool istrue = false;
                                        // The exact day/month/four-digit-year fallback parse. Any
                                        // exception leaves istrue false.
                                        try
                                        {
                                            // if the date is not parsible by system, then we have to create a specific format
                                            System.DateTime dt = DateTime.ParseExact(row.Cells[2].Value.ToString(),
                                                 "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                            istrue = true;
                                        }
                                        catch
                                        {
                                            istrue = false;
                                        }


                                        // Both parses failed, so the user is asked about this
                                        // constant.
                                        if (!istrue)
                                        {
                                            string msg = "This FixedAssetSalesInfo SalesDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult dlgRes = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            // Cancel clears both cells and stops the save.
                                            if (Convert.ToString(dlgRes) == "Cancel")
                                            {
                                                row.Cells[1].Value = null;
                                                row.Cells[2].Value = null;
                                                return;
                                            }
                                            else
                                            {
                                                // Ignore keeps the unparsed constant and clears the
                                                // column.
                                                if (Convert.ToString(dlgRes) == "Ignore")
                                                {
                                                    row.Cells[1].Value = null;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }

                                break;

                            // FixedAssetSalesInfoSalesPrice is optional. A null column breaks
                            // first, and a placeholder column is cleared.
                            case "FixedAssetSalesInfoSalesPrice":
                                if (row.Cells[1].Value == null)
                                {
                                    break;
                                }
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;

                            // FixedAssetSalesInfoSalesExpense is optional with the same rule.
                            case "FixedAssetSalesInfoSalesExpense":
                                if (row.Cells[1].Value == null)
                                {
                                    break;
                                }
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;

                            // AssetDesc is optional. Only a "<None>" or empty column is cleared.
                            case "AssetDesc":
                                if (row.Cells[1].Value == null)
                                {
                                    break;
                                }
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;

                            // Location is optional, with the null column checked before ToString
                            // is called.
                            case "Location":
                                if (row.Cells[1].Value == null)
                                {
                                    break;
                                }
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;

                            // PONumber is optional. A placeholder column becomes null.
                            case "PONumber":
                                if (row.Cells[1].Value == null)
                                {
                                    break;
                                }
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;

                            // SerialNumber is optional with the same rule.
                            case "SerialNumber":
                                if (row.Cells[1].Value == null)
                                {
                                    break;
                                }
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;

                            // WarrantyExpDate is an optional date. No prompt appears when nothing
                            // is chosen.
                            case "WarrantyExpDate":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    break;
                                }

                                // No constant: a real column stays and a placeholder is cleared
                                // without a prompt.
                                if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() != "<None>" && row.Cells[1].Value.ToString() != string.Empty)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        row.Cells[1].Value = null;
                                    }

                                    break;
                                }

                                // A non-empty constant is tested as a date. An empty-string
                                // constant is not.
                                if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime dtest;
                                    // The current-culture parse is tried first.
                                    if (DateTime.TryParse(row.Cells[2].Value.ToString(), out dtest))
                                    {
                                    }
                                    else
                                    {
                                        bool istrue = false;
                                        // The fixed-pattern parse is tried only after the culture
                                        // parse fails.
                                        try
                                        {
                                            // if the date is not parsible by system, then we have to create a specific format
                                            System.DateTime dt = DateTime.ParseExact(row.Cells[2].Value.ToString(),
                                                 "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                            istrue = true;
                                        }
                                        catch
                                        {
                                            istrue = false;
                                        }


                                        // Both parses failed, so the user decides.
                                        if (!istrue)
                                        {
                                            string msg = "This WarrantyExpDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult dlgRes = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            // Cancel clears both cells of the row and returns
                                            // without saving.
                                            if (Convert.ToString(dlgRes) == "Cancel")
                                            {
                                                row.Cells[1].Value = null;
                                                row.Cells[2].Value = null;
                                                return;
                                            }
                                            else
                                            {
                                                // Ignore keeps the constant as typed, and the column
                                                // is cleared.
                                                if (Convert.ToString(dlgRes) == "Ignore")
                                                {
                                                    row.Cells[1].Value = null;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }

                                break;

                            // Notes is optional. A placeholder column is cleared.
                            case "Notes":
                                if (row.Cells[1].Value == null)
                                {
                                    break;
                                }
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;

                            // AssetNumber is optional with the same rule.
                            case "AssetNumber":
                                if (row.Cells[1].Value == null)
                                {
                                    break;
                                }
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;

                            // CostBasis is optional. No numeric check is made on its constant.
                            case "CostBasis":
                                if (row.Cells[1].Value == null)
                                {
                                    break;
                                }
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;

                            // YearEndAccumulatedDepreciation is optional. Only placeholder column
                            // values are cleared.
                            case "YearEndAccumulatedDepreciation":
                                if (row.Cells[1].Value == null)
                                {
                                    break;
                                }
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;

                            // YearEndBookValue is optional with the same rule.
                            case "YearEndBookValue":
                                if (row.Cells[1].Value == null)
                                {
                                    break;
                                }
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                    break;
                                }
                                break;
                            #endregion

                            // Unlisted field names are stored without clean-up, including any
                            // "<None>" column.
                            default:
                                break;

                        }

                        // check for constant.
                        if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                        {
                            // A non-empty constant always wins, and the column is cleared so only
                            // the constant is stored.
                            row.Cells[1].Value = null;
                        }

                        // Every row reaching here is written under its field name, with null cells
                        // stored as empty strings.
                        mapping.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                        mapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                        // A "<None>" function is stored as empty. Cell 3 is never cleared by the
                        // switch, so a chosen function is kept even for an empty field.
                        mapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : row.Cells[3].Value.ToString());
                        
                        // A row counts as mapped when either cell is non-null. An empty-string
                        // constant therefore counts as mapped.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            numberOfMappingItems = numberOfMappingItems + "0";
                        }
                        else
                        {
                            numberOfMappingItems = numberOfMappingItems + "1";
                        }

                        
                    }
                    // At least one mapped row is needed before the name checks and Save.
                    if (numberOfMappingItems.Contains("1"))
                    {
                        // The shared SelectedMapping is replaced before the name and duplicate
                        // checks, so it refers to the new, unsaved mapping even when one of those
                        // checks returns.
                        CommonUtilities.GetInstance().SelectedMapping = mapping;

                        // The name is checked only here, after every row has been processed and
                        // only when some row is mapped. A blank name shows MSG017 and moves focus
                        // to the text box.
                        if (textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            textBoxMappingName.Focus();
                            return; // Name cannot be empty.
                        }
                        else
                        {
                            // If MappingsList is null, no duplicate check is made and the save
                            // goes ahead.
                            if (MappingsList != null)
                            {

                                // Names in MappingsList are compared in order until a match or the
                                // first null entry.
                                for (int count = 0; count < MappingsList.Length; count++)
                                {
                                    // The scan stops at the first null entry, so names stored
                                    // after a null slot in MappingsList are not compared.
                                    if (MappingsList[count] == null)
                                        break;
                                    // Both sides are lower-cased and trimmed before comparing, so
                                    // " Assets" and "assets" count as the same name and MSG026
                                    // stops the save.
                                    if (MappingsList[count].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                }

                            }
                        }

                        // Save is reached only with at least one mapped row, a non-blank name and
                        // no matching name found in MappingsList.
                        mapping.Save();
                        flag = true;
                        // The combo box gains the trimmed text box value, which equals
                        // mapping.Name as assigned before the loop.
                        this.comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // No row was mapped, so nothing is saved and the form stays open.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    
                }
            }

            // Reached after a save in either mode, and also in update mode when no mapping was
            // selected. Every other refusal returns earlier and leaves the form open. The caller
            // sees DialogResult.OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
            #endregion
        }
        
    }
}

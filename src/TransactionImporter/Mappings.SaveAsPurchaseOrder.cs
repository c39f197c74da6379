/*
 * Builds a new purchase order mapping from the mapping grid and saves it under the name typed in
 * the MessageMapping dialog. After that dialog, the sheet's columns are checked and the selected
 * mapping's column collection is copied. Each grid row is then cleaned in place, with prompts for
 * the vendor and item name fields and for date constants that do not parse, before its column,
 * constant and function values are written to the new mapping. Because the grid cells themselves
 * change during this pass, a later return leaves the rows already processed in their cleaned
 * state. The form fields m_CustomerNameIndex and m_ItemNameIndex carry an Ignore answer across
 * saves, m_CustomerNameIndex being shared with the Name prompt of SaveAsPriceLevel, and flag is
 * set only once Save has run.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using BriveVel;
namespace TransactionImporter
{
    public partial class Mappings : Form
    {

        /// <summary>
        /// Saves the grid's current column, constant and function mappings under a new name from
        /// the MessageMapping dialog. Any Cancel on a warning, a missing mapped column, an empty
        /// mapping or a duplicate name returns before Save, so nothing is written.
        /// </summary>
        protected void SaveAsPurchaseOrder()
        {
            // Starts empty. If the grid has no rows and the column check is skipped, it stays
            // empty and the MSG035 branch at the end is taken.
            string strIsRowWise = string.Empty;
            // Index 0 of the mapping list with no name box showing means no saved mapping is
            // chosen and no new one is being typed, so there is nothing to save.
            if (comboBoxMappingNames.SelectedIndex == 0 && textBoxMappingName.Visible == false)
            {
                // MessageBoxIcon.Hand has the same value as MessageBoxIcon.Error, so this shows
                // the same error icon that SaveAsPriceLevel uses for its matching message.
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Leaves before the name dialog opens, so no grid cell or form field has been
                // touched yet.
                return;
            }
            // The dialog supplies the new name through its mapName field, which is read only after
            // an OK result.
            MessageMapping MsgMapping = new MessageMapping();
            // Any result other than OK ends the method with no message and no change to the grid
            // or the form.
            DialogResult dlgSaveAs = MsgMapping.ShowDialog();
            if (dlgSaveAs == DialogResult.OK)
            {
                // Kept apart from the form's text box. The duplicate-name check further down
                // compares the saved names against this dialog value, not against
                // textBoxMappingName.
                string mapname = MsgMapping.mapName;

                // userMapping is only null-checked together with columns. If it is null, the
                // column check is skipped and its Mappings are not copied below.
                UserMappings userMapping = CommonUtilities.GetInstance().SelectedMapping;
                // Starts as a fresh mapping. Name, Mappings, MappingType and ImType are filled in
                // below. ConstantMappings and FunctionMappings are not assigned in this method and
                // get their entries only through Set in the row loop.
                UserMappings currentUserMapping = new UserMappings();
                // Called for its side effect before the sheet's columns are read. Its return value
                // is not used.
                GetInstance();
                // A null result, like a null selected mapping, skips the whole column check rather
                // than stopping the save.
                Collection<string> columns = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                if (columns != null && userMapping != null)
                {
                    // Stays false if the grid is empty, so an empty grid is reported as
                    // MSG028 even though no column is missing.
                    Boolean IsMappingsExists = false;
                    // Rows are indexed by position because GridColumn takes a row index.
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        // An empty entry is an unmapped field and cannot be missing from the
                        // sheet, so it counts as present. Only named columns must appear in the
                        // sheet's column list.
                        if (GridColumn(i) != string.Empty)
                        {
                            // Collection<string>.Contains uses default string equality, which is
                            // ordinal and case-sensitive. So "Vendor" in the grid does not match
                            // "vendor" or "Vendor " in the sheet.
                            IsMappingsExists = columns.Contains(GridColumn(i));
                        }
                        else
                        {
                            IsMappingsExists = true;
                        }
                        // Stop at the first missing column. Otherwise a later present or empty
                        // entry would set the flag back to true and hide the missing one.
                        if (!IsMappingsExists)
                        {
                            break;
                        }
                    }
                    // Holds the result for the last row examined. After a break, that is the row
                    // whose column is missing.
                    if (!IsMappingsExists)
                    {
                        // Shown before the row pass, so at this point the grid is still as the
                        // user left it.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
                // The name comes from the dialog, not textBoxMappingName. That text box is only
                // checked for emptiness in new mode further down.
                currentUserMapping.Name = MsgMapping.mapName;
                // This assigns a copy of the collection, so the Set calls in the loop below
                // leave the selected mapping's Mappings in memory as they were.
                if (userMapping != null)
                {
                    currentUserMapping.Mappings = new System.Collections.Specialized.NameValueCollection(userMapping.Mappings);
                    // When no mapping is selected, MappingType keeps the new instance's default,
                    // and Mappings is not assigned in this method.
                    currentUserMapping.MappingType = userMapping.MappingType;
                }

                // Each grid row is one target field. Cell 0 holds the field name, cell 1 the
                // source column, cell 2 a constant value and cell 3 a function. A null or "<None>"
                // cell 1 is normalised to null so it is stored as an empty mapping.
                foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                {
                    // Cell 0 must be non-null in every row. A blank new-row placeholder would
                    // throw here.
                    switch (dr.Cells[0].Value.ToString())
                    {
                        // Field names are matched exactly and case-sensitively. A row whose name
                        // has no case here gets only the constant-over-column rule after the
                        // switch.
                        case "VendorRefFullName":
                            // The vendor name is needed for a purchase order. With neither a
                            // column nor a constant, the user is warned, unless Ignore was already
                            // chosen earlier (m_CustomerNameIndex == 1), which suppresses the
                            // prompt for the rest of this form's life.
                            if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                            {
                                // This is the same form field that gates the Name prompt in
                                // SaveAsPriceLevel. An Ignore given there also silences this
                                // vendor prompt, and the other way round.
                                if (m_CustomerNameIndex == 0)
                                {
                                    // Shown only while the flag is 0. Once it is 1, the row is
                                    // cleared and saved without asking.
                                    string Message = "This Vendor Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    // Only Cancel and Ignore are acted on. Any other result leaves
                                    // the flag at 0, so the prompt appears again on the next save.
                                    DialogResult dlg = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Exclamation);
                                    // The dialog result is compared by its enum name. "Cancel"
                                    // aborts the whole save, and "Ignore" records the choice so
                                    // later saves do not ask again.
                                    if (Convert.ToString(dlg) == "Cancel")
                                    {
                                        // Reset to 0 so the next save attempt prompts again.
                                        m_CustomerNameIndex = 0;
                                        // This runs before leaving. Rows earlier in the grid keep
                                        // the cleanup already applied to them, even though nothing
                                        // is saved.
                                        dr.Cells[1].Value = null;
                                        // Leaves without Save. currentUserMapping is dropped and
                                        // flag keeps its previous value.
                                        return;
                                    }
                                    else if (Convert.ToString(dlg) == "Ignore")
                                    {
                                        // Stays 1 on the form after this method returns, so later
                                        // calls skip the vendor prompt.
                                        m_CustomerNameIndex = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                // Runs whatever the dialog returned, including any button other
                                // than Cancel or Ignore, so the row is saved with an empty column
                                // mapping.
                                dr.Cells[1].Value = null;
                            }
                            else if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty)
                            {
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                {
                                    // A non-empty constant wins, so a column chosen in cell 1 is
                                    // dropped. The same rule runs again after the switch for every
                                    // row.
                                    dr.Cells[1].Value = null;
                                }
                            }
                            else if ((dr.Cells[1].Value == null) || (dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                // Reached when the constant is null or an empty string. For
                                // example, cell 1 null with cell 2 "" fails the first test because
                                // cell 2 is not null, fails the second because it is empty, and
                                // lands here.
                                if (m_CustomerNameIndex == 0)
                                {
                                    string Message = "This Vendor Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult dlg = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(dlg) == "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(dlg) == "Ignore")
                                    {
                                        dr.Cells[1].Value = null;
                                        m_CustomerNameIndex = 1;
                                    }
                                }
                                // Cell 2 may still hold "". Since that is not null, the row is
                                // later counted as '1' even though neither a column nor a constant
                                // value remains.
                                dr.Cells[1].Value = null;
                            }
                            break;
                        // Optional fields such as this one are never prompted. Only cell 1 is
                        // tidied, and a constant in cell 2 is left to the rule after the switch.
                        case "ClassRefFullName":
                            // The null test comes first because calling ToString on a null cell
                            // value would throw.
                            if (dr.Cells[1].Value != null)
                            {
                                // The "<None>" test is exact, so any other spelling is kept and
                                // stored as a column name.
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipToEntityRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "TemplateRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "TxnDate":
                            // Date fields accept either a column or a constant. Only the constant
                            // in cell 2 is parsed, because a column's values are not known until
                            // import.
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                // Whenever cell 2 is non-null this branch is taken, even for an
                                // empty string, and cell 1 is left as it is. So a "<None>" column
                                // beside an empty constant is not cleared here.
                                if (dr.Cells[2].Value != null)
                                {
                                    // An empty constant is not parsed and raises no prompt.
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        // Serves only as the out target of TryParse. Its value is
                                        // not read afterwards.
                                        DateTime result = new DateTime();
                                        // TryParse uses the current culture first. The fixed
                                        // "dd/MM/yyyy" invariant pattern is a fallback, so for
                                        // example "25/12/2020" is accepted on a machine whose
                                        // culture reads month first.
                                        if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out result))
                                        {
                                            // Starts false, so any exception from ParseExact
                                            // leaves the constant marked invalid.
                                            bool isValidate = false;
                                            try
                                            {
                                                // Only the parse outcome matters. The parsed value
                                                // is discarded and the original string is stored as
                                                // the constant.
                                                DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                // Reached only when ParseExact returned, which means
                                                // the text matched the fixed pattern.
                                                isValidate = true;
                                            }
                                            catch
                                            {
                                                // The bare catch turns every ParseExact exception,
                                                // such as a FormatException, into a failed check.
                                                isValidate = false;
                                            }
                                            // Example: a text such as "next week" fails both
                                            // TryParse and ParseExact, so it lands here and the
                                            // user is asked.
                                            if (!isValidate)
                                            {
                                                // The cell's value is inserted into the message, so
                                                // the user sees exactly the text that would be
                                                // stored.
                                                string Message = "This TxnDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping." +
                                                    "If you press cancel this record will not be added to QuickBooks." +
                                                    "If Ignore it will proceed.";
                                                // Uses the same mapping message helper as the
                                                // required-field prompts. Only Cancel and Ignore
                                                // change anything.
                                                DialogResult dlg = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(dlg) == "Cancel")
                                                {
                                                    // Cancel clears both the column and the constant in
                                                    // the grid before leaving, so the bad constant is
                                                    // gone when the user returns to the form.
                                                    dr.Cells[1].Value = null;
                                                    dr.Cells[2].Value = null;
                                                    // Leaves without Save. The cleared TxnDate cells
                                                    // stay empty in the grid.
                                                    return;
                                                }
                                                else if (Convert.ToString(dlg) == "Ignore")
                                                {
                                                    // Ignore keeps the unparsed constant in cell 2 and
                                                    // saves it as is. Only the column choice is cleared.
                                                    dr.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    // Reached only when cell 2 is null. The outer test then
                                    // guarantees cell 1 is non-null, so the ToString calls above
                                    // cannot meet a null.
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // PurchaseOrderRefNumber and the vendor address fields that follow use the
                        // optional rule: cell 1 is tidied, and the constant is stored without any
                        // check.
                        case "PurchaseOrderRefNumber":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // VendorAddr1 through VendorAddr5 are handled the same way but
                        // independently. Each is its own grid row and its own key in the three
                        // collections.
                        case "VendorAddr1":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Each address line is a separate key. Mapping only VendorAddr2 leaves
                        // VendorAddr1 stored as an empty column.
                        case "VendorAddr2":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "VendorAddr3":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "VendorAddr4":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "VendorAddr5":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "VendorCity":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "VendorState":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // VendorPostalCode is stored as text. Neither a column nor a constant is
                        // checked for format here.
                        case "VendorPostalCode":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // VendorCountry and VendorNote close the vendor address block. As with the
                        // others, a constant here is stored as given.
                        case "VendorCountry":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "VendorNote":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // The ship address rows are handled exactly like the vendor address rows,
                        // with the same optional rule.
                        case "ShipAddr1":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipAddr2":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipAddr3":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipAddr4":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipAddr5":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipCity":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipState":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipPostalCode":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipCountry":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipNote":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "TermsRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // DueDate repeats the TxnDate checks. Only the field name in the warning
                        // differs.
                        case "DueDate":
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime result = new DateTime();
                                        // Only text that TryParse rejects reaches the fixed
                                        // pattern, so a constant the current culture already reads
                                        // is never checked against dd/MM/yyyy.
                                        if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out result))
                                        {
                                            bool isValidate = false;
                                            try
                                            {
                                                // The pattern is fixed as day, month and four-digit
                                                // year separated by slashes, and it is read with the
                                                // invariant culture.
                                                DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                isValidate = true;
                                            }
                                            catch
                                            {
                                                isValidate = false;
                                            }
                                            if (!isValidate)
                                            {
                                                string Message = "This DueDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping." +
                                                    "If you press cancel this record will not be added to QuickBooks." +
                                                    "If Ignore it will proceed.";
                                                DialogResult dlg = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Exclamation);
                                                // Cancel clears DueDate's cells and ends the save.
                                                // Rows already passed keep their cleanup.
                                                if (Convert.ToString(dlg) == "Cancel")
                                                {
                                                    dr.Cells[1].Value = null;
                                                    // The rejected constant is removed from the grid, so
                                                    // a second save attempt sees DueDate as unmapped
                                                    // unless the user enters it again.
                                                    dr.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(dlg) == "Ignore")
                                                {
                                                    dr.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // ExpectedDate repeats the same checks, with its own field name in the
                        // message.
                        case "ExpectedDate":
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime result = new DateTime();
                                        if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out result))
                                        {
                                            bool isValidate = false;
                                            try
                                            {
                                                DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                isValidate = true;
                                            }
                                            catch
                                            {
                                                isValidate = false;
                                            }
                                            if (!isValidate)
                                            {
                                                string Message = "This ExpectedDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping." +
                                                    "If you press cancel this record will not be added to QuickBooks." +
                                                    "If Ignore it will proceed.";
                                                DialogResult dlg = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(dlg) == "Cancel")
                                                {
                                                    dr.Cells[1].Value = null;
                                                    dr.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(dlg) == "Ignore")
                                                {
                                                    // Ignore keeps the unparsed ExpectedDate constant,
                                                    // which is stored as text like a valid one.
                                                    dr.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ShipMethodRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // FOB, Memo and VendorMsg take free text, so only the column cell is
                        // tidied.
                        case "FOB":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Memo":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "VendorMsg":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // IsToBeEmailed, IsToBePrinted and IsTaxIncluded are tidied like text
                        // fields. A constant such as "yes" is stored without being checked as a
                        // boolean.
                        case "IsToBeEmailed":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "IsToBePrinted":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "IsTaxIncluded":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesTaxCodeRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Other1 and Other2 follow the optional rule, with no prompt and no check
                        // on the constant.
                        case "Other1":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Other2":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // ExchangeRate constants are not checked as numbers. Any text in cell 2 is
                        // stored.
                        case "ExchangeRate":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        //Items
                        case "ItemRefFullName":
                            // Same required-field handling as VendorRefFullName, with its own flag
                            // m_ItemNameIndex, so Ignore for vendors does not suppress the item
                            // warning, or the reverse.
                            if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                            {
                                // A Cancel is offered only while this flag is 0, and only Cancel
                                // resets it. So once an Ignore sets it to 1, this method never
                                // sets it back to 0.
                                if (m_ItemNameIndex == 0)
                                {
                                    string Message = "This Item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult dlg = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(dlg) == "Cancel")
                                    {
                                        m_ItemNameIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(dlg) == "Ignore")
                                    {
                                        m_ItemNameIndex = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                // Runs for any prompt result that does not return, and also when
                                // the flag is already 1.
                                dr.Cells[1].Value = null;
                            }
                            else if (dr.Cells[2].Value != null)
                            {
                                // Unlike the vendor case, an empty-string constant also takes this
                                // branch. No prompt is shown and cell 1 keeps its value, so a
                                // "<None>" column beside an empty constant is then stored as
                                // "<None>".
                                if (dr.Cells[2].Value.ToString() != string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            else if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                // Reached only with cell 2 null and cell 1 non-null. The first
                                // test needs both cells null, and the second catches any non-null
                                // constant.
                                if (m_ItemNameIndex == 0)
                                {
                                    string Message = "This Item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult dlg = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Exclamation);
                                    if (Convert.ToString(dlg) == "Cancel")
                                    {
                                        m_ItemNameIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(dlg) == "Ignore")
                                    {
                                        m_ItemNameIndex = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                dr.Cells[1].Value = null;
                            }
                            break;

                        // The item line fields from here on use the optional rule. None of them is
                        // prompted.
                        case "ManufacturerPartNumber":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Description":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Quantity, Rate and Amount constants are stored as text without a numeric
                        // check.
                        case "Quantity":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // UnitOfMeasure is tidied only in cell 1. Its constant is not compared
                        // against any list.
                        case "UnitOfMeasure":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Rate":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "PurchaseOrdLineClassName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Amount":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // CustomerRefFullName on the item line is optional here, unlike the
                        // prompted vendor and item names.
                        case "CustomerRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // ServiceDate uses the same date checks as TxnDate, applied to the item
                        // line.
                        case "ServiceDate":
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime result = new DateTime();
                                        if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out result))
                                        {
                                            bool isValidate = false;
                                            try
                                            {
                                                DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                isValidate = true;
                                            }
                                            catch
                                            {
                                                isValidate = false;
                                            }
                                            if (!isValidate)
                                            {
                                                string Message = "This ServiceDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping." +
                                                    "If you press cancel this record will not be added to QuickBooks." +
                                                    "If Ignore it will proceed.";
                                                DialogResult dlg = CommonUtilities.ShowMappingMessage(Message, MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(dlg) == "Cancel")
                                                {
                                                    dr.Cells[1].Value = null;
                                                    dr.Cells[2].Value = null;
                                                    // Cancel on ServiceDate clears both of its cells and
                                                    // ends the save without writing.
                                                    return;
                                                }
                                                else if (Convert.ToString(dlg) == "Ignore")
                                                {
                                                    dr.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "PurchaseOrdLineSalesTaxCodeName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // OverrideItemAccountFullName gets no further check. Only "<None>" and
                        // empty text are cleared.
                        case "OverrideItemAccountFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // POLineOther1 and POLineOther2 are handled exactly like Other1 and
                        // Other2.
                        case "POLineOther1":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "POLineOther2":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // OwnerID, DataExtName and DataExtValue are tidied like any optional
                        // column. This method does not check them against each other.
                        case "OwnerID":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "DataExtName":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "DataExtValue":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Phone, Fax and Email are the last named cases. Any grid row with another
                        // name still passes through the rule below.
                        case "Phone":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Fax":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Email":
                            if (dr.Cells[1].Value != null)
                            {
                                if ((dr.Cells[1].Value.ToString() == "<None>") || (dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                    }

                    // Applies to every field, including those with no case above. A non-empty
                    // constant always replaces the column mapping, so a row never stores both.
                    if (dr.Cells[2].Value != null)
                    {
                        if (dr.Cells[2].Value.ToString() != string.Empty)
                        {
                            // Example: a column "Vendor" with the constant "V100" ends with cell 1
                            // null, so Mappings stores "" and ConstantMappings stores "V100" for
                            // that field.
                            dr.Cells[1].Value = null;
                        }
                    }
                    // Null cells are stored as empty strings. These three Set calls write to
                    // currentUserMapping only.
                    currentUserMapping.Mappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                    // An empty constant and a missing one are both stored as "". Only the row
                    // counter below tells them apart.
                    currentUserMapping.ConstantMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                    // A function cell of "<None>" is stored as empty, the same as no function.
                    currentUserMapping.FunctionMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[3].Value == null ? string.Empty : (dr.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : dr.Cells[3].Value.ToString());
                    // One character per row: '0' when the row has neither a column nor a constant,
                    // '1' otherwise. Only whether any '1' exists is used, for example "0010" still
                    // allows saving.
                    if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                    {
                        // A row with both cells null, such as a field the user never mapped, adds
                        // '0'.
                        strIsRowWise += "0";
                    }
                    else
                    {
                        // Any non-null cell adds '1', including a constant that is an empty
                        // string.
                        strIsRowWise += "1";
                    }
                }

                // Refuse to save a mapping in which every field is unmapped (MSG035).
                if (strIsRowWise.Contains("1"))
                {
                    // Only in mode 0 does an empty name text box block the save, even though the
                    // saved name comes from the dialog.
                    if (textBoxMappingName.Text.Trim() == string.Empty && (this.m_Mode == 0))
                    {
                        // This runs after the row pass, so the grid already holds its cleaned
                        // cells when the save is refused.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    // A null list skips the duplicate check entirely, and the save goes ahead.
                    if (MappingsList != null)
                    {
                        // MappingsList may be partly filled. The first null slot ends the list.
                        for (int i = 0; i < MappingsList.Length; i++)
                        {
                            // Stops at the first null, so any names after a null slot are not
                            // compared.
                            if (MappingsList[i] == null)
                            {
                                break;
                            }
                            // Names are compared ignoring case and surrounding spaces, so " Orders
                            // " collides with "orders".
                            if (MappingsList[i].ToString().ToLower().Trim() == mapname.ToLower().Trim())
                            {
                                // MSG026 reports a name already in the list. The new mapping is
                                // not saved and the dialog's name is discarded.
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }
                    }
                    // The import type is stamped only when saving, taken from the currently
                    // selected type rather than from the copied mapping.
                    currentUserMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    // There is no exception handling here. If Save throws, flag stays unset and
                    // the name is not added to the combo box.
                    currentUserMapping.Save();

                    // Set only after a successful Save. Every early return leaves it unchanged.
                    this.flag = true;
                    // The new name is added to the combo box without re-sorting or checking, which
                    // is safe only because the duplicate check above has already passed.
                    comboBoxMappingNames.Items.Add(currentUserMapping.Name);
                    // The success text is formatted with the saved name, which comes from the
                    // dialog and not from the text box.
                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), currentUserMapping.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Reached when every row added '0'. The grid keeps its cleaned cells, but
                    // nothing is written.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
            }
        }
    }
}

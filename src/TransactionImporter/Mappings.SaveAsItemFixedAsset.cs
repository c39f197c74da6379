/*
 * Builds a new fixed-asset item mapping from the mapping grid and stores it under a name the user
 * gives in a dialog. The flow runs in a fixed order: it checks that a mapping is selected, asks
 * for a name, checks that the mapped columns exist in the test sheet, and copies the selected
 * mapping's column entries and type. It then walks the grid rows, normalising each field and
 * prompting for required ones, and writes the three mapping sets. Last, it checks the name box and
 * duplicate names, stamps the import type, saves, and adds the name to the combo box. The m_
 * prompt flags, flag, MappingsList and the grid itself are form state that this method reads and
 * changes, and grid edits stay in place even when the save is aborted.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Forms;
using BriveVel;
using System.Globalization;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// Saves the current fixed-asset item mapping grid under a name the user types in a dialog.
        /// Any Cancel answer in the field prompts returns before map.Save, so nothing is stored and
        /// the combo box is not changed.
        /// </summary>
        protected void SaveAsItemFixedAssetMapping()
        {
            // NoneValue starts empty and gains exactly one character per grid row in the loop
            // below. An empty grid leaves it empty, so the final Contains("1") test fails and the
            // method only reports that nothing is mapped.
            string NoneValue = string.Empty;
            // Index 0 with the name box hidden means no mapping is selected or being entered, so
            // there is nothing to save under a new name.
            if (comboBoxMappingNames.SelectedIndex == 0 && !(textBoxMappingName.Visible))
            {
                // The message text is looked up by key in MessageCodes. The method returns before
                // the name dialog is created and before any grid cell is touched.
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // A new MessageMapping dialog is created on each call. Its mapName member is the only
            // source of the name that gets saved.
            MessageMapping f = new MessageMapping();
            // Only an OK result goes on; closing the name dialog any other way leaves the method
            // without saving.
            DialogResult r = f.ShowDialog();
            if (r == DialogResult.OK)
            {
                // MapName is read once here and used only for the duplicate-name check near the
                // end. map.Name reads f.mapName again from the same dialog instance, so the two
                // values match.
                string MapName = f.mapName;
                // The mapping currently selected in the shared CommonUtilities instance acts as a
                // template. If it is null, both the column-existence check and the copy of its
                // entries and type are skipped.
                UserMappings Selectedmap = CommonUtilities.GetInstance().SelectedMapping;
                // map is filled in memory and stored only on the success path at the end, so any
                // earlier return stores nothing.
                UserMappings map = new UserMappings();
                CommonUtilities obj = CommonUtilities.GetInstance();
                // These are the header names of the test sheet. A null result disables the
                // column-existence check below.
                Collection<string> cols = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
               
                // Each non-empty source column chosen in the grid must still exist in the
                // test sheet. If the column list or the selected mapping is null, this check is
                // skipped entirely.
                if (cols != null && Selectedmap != null)
                {
                    // matchFound starts false, so a grid with no rows never enters the loop and
                    // the method shows the missing-column warning and returns.
                    bool matchFound = false;
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        // An empty entry means the field is unmapped, so it counts as a match. The
                        // loop stops at the first missing column, so matchFound is false only when
                        // some mapped column is absent.
                        if (GridColumn(i) != string.Empty)
                        {
                            // Collection.Contains uses exact string equality. A grid column that
                            // differs from a sheet header only in letter case or surrounding
                            // spaces therefore counts as missing.
                            matchFound = cols.Contains(GridColumn(i));
                        }
                        else
                            matchFound = true;
                        if (!matchFound)
                            break;
                    }
                    if (!matchFound)
                    {
                        // This warning comes before any grid row is changed, so returning here
                        // leaves the grid exactly as the user left it.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
                // The saved name always comes from the dialog. textBoxMappingName is only tested
                // for blankness later and never supplies the name.
                map.Name = f.mapName;
                if (Selectedmap != null)
                {
                    // The copy constructor builds a separate NameValueCollection, so the Set calls
                    // below change only the new mapping and leave the selected mapping alone.
                    // Entries for fields that have no grid row are carried over unchanged.
                    map.Mappings = new System.Collections.Specialized.NameValueCollection(Selectedmap.Mappings);
                    // MappingType is copied only here. Without a selected mapping it keeps
                    // whatever value new UserMappings() gave it.
                    map.MappingType = Selectedmap.MappingType;
                }

                // Each grid row holds the field name in cell 0, the source column in cell 1, a
                // constant in cell 2 and a function in cell 3. A non-empty constant always
                // replaces the column, so cell 1 is cleared whenever cell 2 has text.
                foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                {
                    // Every row must carry a non-null field name in cell 0, because ToString is
                    // called on it directly. Field names that no case lists skip the switch and
                    // are handled only by the constant rule after it.
                    switch (dr.Cells[0].Value.ToString())
                    {
                        case "Name":
                            // Name is required, and three shapes of row are handled. With a
                            // non-empty constant, the column is cleared and there is no prompt.
                            // With a column only, the prompt appears when that column is "<None>"
                            // or blank. With neither, the else branch prompts.
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                        dr.Cells[1].Value = null;
                                }
                                else
                                {
                                    // Cell 1 is non-null at this point because the outer test
                                    // passed while cell 2 is null, so calling ToString here cannot
                                    // fail.
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        // The m_ flags remember the user's answer across saves. 0
                                        // means not yet answered, so the prompt shows. Ignore sets
                                        // 1, so later saves skip the prompt. Cancel leaves 0 and
                                        // aborts the whole save.
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            string message = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            // ShowMappingMessage returns a DialogResult, and its
                                            // enum name is compared as a string. An answer other
                                            // than Cancel or Ignore leaves m_CustomerNameIndex at
                                            // 0, and the save continues without the field.
                                            DialogResult ans = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                            if (Convert.ToString(ans) == "Cancel")
                                            {
                                                // Resetting the flag to 0 keeps the prompt active,
                                                // so the next save attempt asks again.
                                                m_CustomerNameIndex = 0;
                                                dr.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(ans) == "Ignore")
                                            {
                                                // The flag is a form field, so it outlasts this call
                                                // and suppresses the Name prompt in later saves
                                                // until something sets it back to 0.
                                                m_CustomerNameIndex = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        // Whatever the answer, "<None>" or blank is stored as
                                        // null, which becomes an empty mapping below.
                                        dr.Cells[1].Value = null;
                                    }
                                }
                            }
                            else
                            {
                                // This branch is reached when both column and constant are null,
                                // so a required field with nothing at all gets the same prompt as
                                // one set to "<None>".
                                if (m_CustomerNameIndex == 0)
                                {
                                    // This is the same prompt as in the column branch above and
                                    // shares the m_CustomerNameIndex flag, so one Ignore silences
                                    // both paths.
                                    string message = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult ans = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(ans) == "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(ans) == "Ignore")
                                    {
                                        m_CustomerNameIndex = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                dr.Cells[1].Value = null;
                            }
                            break;
                        // Optional fields only normalise "<None>" or blank to null and never
                        // prompt.
                        case "IsActive":
                            // IsActive is optional. Only its column is normalised here, and a
                            // constant for it is handled by the rule after the switch.
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        // AcquiredAs repeats the three-branch required-field handling of Name but
                        // uses its own flag, m_AcquiredAs. Choosing Ignore for Name therefore does
                        // not silence this prompt.
                        case "AcquiredAs":
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                        dr.Cells[1].Value = null;
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        // A value of 0 means this prompt has not yet been
                                        // dismissed with Ignore.
                                        if (m_AcquiredAs == 0)
                                        {
                                            string message = "This AcquiredAs mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult ans = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                            if (Convert.ToString(ans) == "Cancel")
                                            {
                                                m_AcquiredAs = 0;
                                                dr.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(ans) == "Ignore")
                                            {
                                                m_AcquiredAs = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        dr.Cells[1].Value = null;
                                    }
                                }
                            }
                            else
                            {
                                // Both cells are null here. The same m_AcquiredAs flag decides
                                // whether the prompt appears.
                                if (m_AcquiredAs == 0)
                                {
                                    string message = "This AcquiredAs mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult ans = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(ans) == "Cancel")
                                    {
                                        m_AcquiredAs = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(ans) == "Ignore")
                                    {
                                        m_AcquiredAs = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                dr.Cells[1].Value = null;
                            }
                            break;
                        // PurchaseDesc is required in the same way and is tracked by
                        // m_PurchaseDesc. A non-empty constant satisfies it without a prompt.
                        case "PurchaseDesc":
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                        dr.Cells[1].Value = null;
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_PurchaseDesc == 0)
                                        {
                                            string message = "This Purchase Desc mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult ans = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                            if (Convert.ToString(ans) == "Cancel")
                                            {
                                                m_PurchaseDesc = 0;
                                                dr.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(ans) == "Ignore")
                                            {
                                                m_PurchaseDesc = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        dr.Cells[1].Value = null;
                                    }
                                }
                            }
                            else
                            {
                                // Both cells are null here, which is treated the same as a
                                // "<None>" column.
                                if (m_PurchaseDesc == 0)
                                {
                                    string message = "This Purchase Desc mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult ans = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(ans) == "Cancel")
                                    {
                                        m_PurchaseDesc = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(ans) == "Ignore")
                                    {
                                        m_PurchaseDesc = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                dr.Cells[1].Value = null;
                            }
                            break;
                        // PurchaseDate uses the required-field handling for an empty row and also
                        // checks that a constant is a valid date.
                        case "PurchaseDate":
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        // The column is cleared before the date is checked, so
                                        // even a Cancel on an invalid date leaves no column for
                                        // this row.
                                        dr.Cells[1].Value = null;
                                        // dt only receives the TryParse result and is never read.
                                        // Only whether parsing succeeded matters.
                                        DateTime dt = new DateTime();
                                        // The constant is first parsed in the current culture,
                                        // then as dd/MM/yyyy in the invariant culture. For
                                        // example, "25/12/2020" fails the first parse under a
                                        // month-first culture but passes the second, so it is
                                        // accepted.
                                        if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dt))
                                        {
                                            bool DateFound = false; // If Date Invalid
                                            try
                                            {
                                                // ParseExact is used only for whether it throws. The
                                                // pattern expects a two-digit day and month and a
                                                // four-digit year, separated by slashes, and the
                                                // parsed value is discarded.
                                                DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                DateFound = true;

                                            }
                                            catch
                                            {
                                                DateFound = false;
                                            }
                                            if (!DateFound)
                                            {
                                                // Cancel clears both the column and the constant for
                                                // this row and aborts the save. Ignore keeps the
                                                // unparsed constant in the mapping.
                                                string message = "This PurchaseDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult ans = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                                if (Convert.ToString(ans) == "Cancel")
                                                {
                                                    // Clearing both cells means the next save sees an
                                                    // empty PurchaseDate row, so it reaches the
                                                    // required-field prompt in the outer else branch
                                                    // instead of the date check.
                                                    dr.Cells[1].Value = null;
                                                    dr.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(ans) == "Ignore")
                                                    dr.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // This is the same required-field prompt as the Name row,
                                    // tracked separately by m_PurchaseDate.
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        // This is the column-only path with a "<None>" or blank
                                        // column. It shares m_PurchaseDate with the empty-row path
                                        // below.
                                        if (m_PurchaseDate == 0)
                                        {
                                            string message = "This Purchase Date mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult ans = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                            if (Convert.ToString(ans) == "Cancel")
                                            {
                                                m_PurchaseDate = 0;
                                                dr.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(ans) == "Ignore")
                                            {
                                                m_PurchaseDate = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        dr.Cells[1].Value = null;
                                    }
                                }
                            }
                            else
                            {
                                // Both cells are null here. This is reached on a first save with
                                // nothing set, or after a Cancel on an invalid date has cleared
                                // the row.
                                if (m_PurchaseDate == 0)
                                {
                                    string message = "This Purchase Date mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult ans = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(ans) == "Cancel")
                                    {
                                        m_PurchaseDate = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(ans) == "Ignore")
                                    {
                                        m_PurchaseDate = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                dr.Cells[1].Value = null;
                            }
                            break;
                        // PurchaseCost is optional. A blank or "<None>" column becomes null with
                        // no prompt.
                        case "PurchaseCost":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "VendorOrPayeeName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        // AssetAccountFullName is required and is tracked by
                        // m_AssetAccountFullName, separately from the other required fields.
                        case "AssetAccountFullName":
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                        dr.Cells[1].Value = null;
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_AssetAccountFullName == 0)
                                        {
                                            string message = "This AssetAccount FullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult ans = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                            if (Convert.ToString(ans) == "Cancel")
                                            {
                                                m_AssetAccountFullName = 0;
                                                dr.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(ans) == "Ignore")
                                            {
                                                m_AssetAccountFullName = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        dr.Cells[1].Value = null;
                                    }
                                }
                            }
                            else
                            {
                                // Both cells are null here, and the prompt is skipped once Ignore
                                // has set the flag to 1.
                                if (m_AssetAccountFullName == 0)
                                {
                                    string message = "This AssetAccount FullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult ans = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(ans) == "Cancel")
                                    {
                                        m_AssetAccountFullName = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(ans) == "Ignore")
                                    {
                                        m_AssetAccountFullName = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                dr.Cells[1].Value = null;
                            }
                            break;
                        case "FixedAssetSalesInfoSalesDesc":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "FixedAssetSalesInfoSalesDate":
                            // The sales date is optional. It validates a constant like
                            // PurchaseDate, but a blank or "<None>" column is simply cleared
                            // without a prompt.
                            if (!(dr.Cells[1].Value == null && dr.Cells[2].Value == null))
                            {
                                // A constant takes this branch even when it is an empty string. In
                                // that case the date check is skipped and the column is left as it
                                // is.
                                if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                        DateTime dt = new DateTime();
                                        // The date check is the same two-step parse as
                                        // PurchaseDate: first the current culture, then dd/MM/yyyy
                                        // in the invariant culture.
                                        if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dt))
                                        {
                                            bool DateFound = false; // If Date Invalid
                                            try
                                            {
                                                DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                DateFound = true;

                                            }
                                            catch
                                            {
                                                DateFound = false;
                                            }
                                            if (!DateFound)
                                            {
                                                string message = "This FixedAssetSalesInfo SalesDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult ans = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                                if (Convert.ToString(ans) == "Cancel")
                                                {
                                                    // Because this field is optional, a row cleared by
                                                    // Cancel is stored empty on the next save with no
                                                    // prompt, since the outer test then fails.
                                                    dr.Cells[1].Value = null;
                                                    dr.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(ans) == "Ignore")
                                                    dr.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Cell 1 is non-null here, because cell 2 is null and the row
                                    // is not fully empty.
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case "FixedAssetSalesInfoSalesPrice":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "FixedAssetSalesInfoSalesExpense":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "AssetDesc":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "Location":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "PONumber":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "SerialNumber":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "WarrantyExpDate":
                            // The warranty date follows the same rules as the sales date: the
                            // constant is validated, and an empty column is cleared silently.
                            if (!(dr.Cells[1].Value == null && dr.Cells[2].Value == null))
                            {
                                if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        // The column is cleared before the check, so the constant
                                        // alone decides what is stored for this row.
                                        dr.Cells[1].Value = null;
                                        DateTime dt = new DateTime();
                                        if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out dt))
                                        {
                                            bool DateFound = false; // If Date Invalid
                                            try
                                            {
                                                DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                DateFound = true;

                                            }
                                            catch
                                            {
                                                DateFound = false;
                                            }
                                            if (!DateFound)
                                            {
                                                string message = "This WarrantyExpDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult ans = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                                if (Convert.ToString(ans) == "Cancel")
                                                {
                                                    // After Cancel clears the row, a later save skips
                                                    // this field entirely, because the outer test needs
                                                    // at least one non-null cell.
                                                    dr.Cells[1].Value = null;
                                                    dr.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(ans) == "Ignore")
                                                    dr.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A blank or "<None>" column becomes null here and is stored
                                    // as an empty mapping, with no prompt.
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case "Notes":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "AssetNumber":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "CostBasis":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "YearEndAccumulatedDepreciation":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "YearEndBookValue":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                    }

                    // This repeats the constant-over-column rule for every row, including field
                    // names the switch does not list.
                    if (dr.Cells[2].Value != null)
                    {
                        // An empty-string constant does not clear the column, so a row with both a
                        // column and an empty constant keeps its column.
                        if (dr.Cells[2].Value.ToString() != string.Empty)
                            dr.Cells[1].Value = null;
                    }

                    // Null cells are stored as empty strings, so a saved mapping never holds null
                    // for a field.
                    map.Mappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                    // Only Mappings was seeded from the selected mapping. Here ConstantMappings
                    // and FunctionMappings receive entries from the grid rows, and Set replaces
                    // any value already held under the same field name.
                    map.ConstantMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                    // A function of "<None>" is stored as empty, the same as no function.
                    map.FunctionMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dr.Cells[3].Value.ToString());

                    // NoneValue gets one character per row: "1" if the row has a column or a
                    // constant, otherwise "0". A constant cell holding an empty string is not
                    // null, so it still counts as "1". For example, four rows with only the third
                    // set give "0010".
                    if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                    {
                        // A row reaches "0" only when both cells are null, for example after a
                        // "<None>" column was cleared and no constant was given.
                        NoneValue += "0";
                    }
                    else
                    {
                        NoneValue += "1";
                    }

                }
                // The mapping is saved only if at least one row has a value. Otherwise the else
                // branch reports that nothing is mapped.
                if (NoneValue.Contains("1"))
                {
                    // In default mode the name text box must also be filled, even though the name
                    // itself comes from the dialog.
                    if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                    {
                        // Returning here comes after the row loop, so the nulls and cleared
                        // constants already written into the grid stay in place.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // A null MappingsList skips the duplicate check, so the mapping is saved with
                    // no name comparison.
                    if (MappingsList != null)
                    {
                        // The list is scanned only up to its first null entry. Names are compared
                        // trimmed and lower-cased, so " Assets" and "assets" count as the same
                        // name.
                        for (int i = 0; i < MappingsList.Length; i++)
                        {
                            if (MappingsList[i] == null)
                                break;
                            // A match returns before Save is called, so this path does not store a
                            // second mapping under a name found in the scanned part of the list.
                            if (MappingsList[i].ToString().ToLower().Trim() == MapName.ToLower().Trim())
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }
                    // The import type is recorded with the mapping before it is stored.
                    map.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    // Only the new object is saved. The template mapping is not changed, because
                    // its Mappings were copied into a separate collection.
                    map.Save();
                    // The flag is set only after a successful save.
                    flag = true;
                    // The new name is added to the combo box so the user can choose it without
                    // reloading the list.
                    comboBoxMappingNames.Items.Add(map.Name);
                    // The MSG007 text is used as a format string with the saved name as its first
                    // argument.
                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), map.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                else
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
        }
    }
}

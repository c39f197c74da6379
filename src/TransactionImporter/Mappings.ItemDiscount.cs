/*
 * Builds an item-discount field mapping from the rows of dataGridViewMapping and saves it. It
 * either updates the mapping already selected in CommonUtilities or, in New mode, creates a new
 * one. Each row holds a field name, a source column, a constant and a function. "<None>" and empty
 * column choices are cleared, a constant wins over a column, and all three values go into the
 * mapping's Mappings, ConstantMappings and FunctionMappings. Nothing is saved when no row is
 * mapped, and the user must confirm when both DiscountRate and DiscountRatePercent are mapped. A
 * save adds the name to comboBoxMappingNames, sets flag and closes the form with DialogResult.OK.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Linq;
using BriveVel;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// Every row's first cell must hold a field name, because each branch calls ToString on it
        /// without a null check. Cells[1] is the source column, Cells[2] the constant and Cells[3]
        /// the function. Any return before the end leaves the form open, and rows already handled
        /// stay written into the in-memory mapping object without being saved.
        /// </summary>
        protected void SaveItemDiscountMapping()
        {
            // One character per grid row, "1" for a mapped row and "0" for an unmapped one. Only
            // Contains("1") is read later, so it works as an "any row mapped" test. For example,
            // three rows with only the second mapped give "010".
            string ds12 = string.Empty;
            // Set to 1 once a DiscountRate row has a column or a constant. Together with the next
            // counter it detects a mapping that sets both discount fields.
            int DiscountRateCountFound = 0;
            int DiscountRatePercentCountFound = 0;
            // In edit mode the first entry of the name list is rejected as the mapping to change.
            // The method shows an error and returns before touching the grid.
            if ((m_Mode != MappingMode.New) && comboBoxMappingNames.SelectedIndex == 0)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (m_Mode != MappingMode.New)
            {
                // When no mapping is selected, the whole update block is skipped and execution
                // goes straight to closing the form with DialogResult.OK, without saving anything.
                UserMappings userMappingssUpdate = CommonUtilities.GetInstance().SelectedMapping;
                if (userMappingssUpdate != null)
                {
                    GetInstance();
                    // Only the edit path reads the test sheet's column names and compares them
                    // against the grid. A null list skips the check entirely. The New path further
                    // down has no such check.
                    Collection<string> columnNames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                    // Mapped column names are checked against the test sheet. A field with an
                    // empty column name counts as found. The loop stops at the first missing
                    // column, so columnFound holds the result for that column. With no grid rows at
                    // all, columnFound stays false and the warning is shown.
                    if (columnNames != null && userMappingssUpdate != null)
                    {
                        bool columnFound = false;
                        for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                        {
                            if (GridColumn(i) != string.Empty)
                                columnFound = columnNames.Contains(GridColumn(i));
                            else
                                columnFound = true;
                            if (!columnFound) break;
                        }
                        if (!columnFound)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }

                    // Each row is normalized in place before its values are stored, so the grid
                    // itself shows the cleared cells afterwards.
                    foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                    {
                        switch (dr.Cells[0].Value.ToString())
                        {
                            // Name gets special handling. A Name row with neither a column nor a
                            // constant triggers a prompt, but only while m_CustomerNameIndex is 0.
                            case "Name":
                                // Both column and constant are null, so the Name field has no
                                // source at all.
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string displayString = "This Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult displayRes = CommonUtilities.ShowMappingMessage(displayString, MessageBoxIcon.Warning);
                                        // The dialog result is compared through its string form.
                                        // Cancel resets the marker and leaves the method with
                                        // nothing saved.
                                        if (Convert.ToString(displayRes) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dr.Cells[1].Value = null;
                                            return;
                                        }
                                        //if Ignore , continue with the below statement to remove mapping.
                                        if (Convert.ToString(displayRes) == "Ignore")
                                        {
                                            // Ignore sets the marker to 1, so later saves skip
                                            // this prompt, and the row is stored with an empty
                                            // column. Any other result also falls through to the
                                            // null assignment and break.
                                            m_CustomerNameIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    dr.Cells[1].Value = null;
                                    break;
                                }
                                // This is reached only when at least one of the two cells is
                                // non-null. When the constant is null, the column must be
                                // non-null, so ToString on Cells[1] cannot fail here.
                                if (dr.Cells[2].Value == null)
                                {
                                    // "<None>" and an empty string are treated like a missing
                                    // column and get the same prompt as the fully empty case.
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            string displayString = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult displayRes = CommonUtilities.ShowMappingMessage(displayString, MessageBoxIcon.Warning);
                                            if (Convert.ToString(displayRes) == "Cancel")
                                            {
                                                m_CustomerNameIndex = 0;
                                                dr.Cells[1].Value = null;
                                                return;
                                            }
                                            //if Ignore , continue with the below statement to remove mapping.
                                            if (Convert.ToString(displayRes) == "Ignore")
                                            {
                                                m_CustomerNameIndex = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        dr.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    // A non-empty constant overrides the chosen column. For
                                    // example, column "Customer" with constant "Acme" stores an
                                    // empty column and the constant "Acme".
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // For the plain optional fields, "<None>" or an empty column choice
                            // becomes null, so Set stores an empty string. The row then counts as
                            // unmapped unless it has a constant. No prompt is shown for these
                            // fields.
                            case "IsActive":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;
                            case "ParentFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;
                            case "ItemDesc":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;
                            case "SalesTaxCodeFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;
                            // The DiscountRate and DiscountRatePercent rows are cleared the same
                            // way. This matters because the counters below only fire for rows that
                            // still have a column or a constant after clearing.
                            case "DiscountRate":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;
                            case "DiscountRatePercent":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;
                            // Same clearing as the cases above, written as a nested null check.
                            // Field names not listed in this switch keep their Cells[1] value
                            // unchanged, including "<None>".
                            case "AccountFullName":
                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }

                        // The constant takes priority over the column for every row, not just
                        // Name. Any non-empty constant removes the column choice before the values
                        // are stored.
                        if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty) dr.Cells[1].Value = null;

                        // A null column is stored as an empty string, so every field name gets an
                        // entry even when it is unmapped.
                        userMappingssUpdate.Mappings.Set(dr.Cells[0].Value.ToString(), (dr.Cells[1].Value == null) ? string.Empty : dr.Cells[1].Value.ToString());
                        userMappingssUpdate.ConstantMappings.Set(dr.Cells[0].Value.ToString(), (dr.Cells[2].Value == null) ? string.Empty : dr.Cells[2].Value.ToString());
                        // For functions, "<None>" is stored as empty, the same as null. A function
                        // alone does not make a row count as mapped in the tally below.
                        userMappingssUpdate.FunctionMappings.Set(dr.Cells[0].Value.ToString(), (dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : dr.Cells[3].Value.ToString());

                        // The row counts as mapped when either the column or the constant is
                        // non-null. An empty-string constant is non-null, so it still counts. For
                        // example, a row with column null and constant "" adds "1".
                        if ((dr.Cells[1].Value == null) && (dr.Cells[2].Value == null)) ds12 = ds12 + "0";
                        else
                        {
                            ds12 = ds12 + "1";
                            // Only these two field names are tracked. Each counter is set rather
                            // than incremented, so it stays at 1 however many matching rows exist.
                            switch (dr.Cells[0].Value.ToString())
                            {
                                case "DiscountRate":
                                    DiscountRateCountFound = 1;
                                    break;
                                case "DiscountRatePercent":
                                    DiscountRatePercentCountFound = 1;
                                    break;
                            }
                        }
                    }

                    if (ds12.Contains("1"))
                    {
                       
                        // if any mapping is available,then save else dont save 
                        bool saveImport = true;
                        // Mapping both DiscountRate and DiscountRatePercent is the one combination
                        // that needs confirmation. Either one alone saves directly.
                        if (DiscountRateCountFound == 1 && DiscountRatePercentCountFound == 1) saveImport = false;

                        if (!saveImport)
                        {
                            string displayStringIGnore = "This Item Discount mapping contains invalid mapping fields .Please either select DiscountRate or DiscountRatePercent.If you have not selected DiscountRate then select DiscountRatePercent. If you click Ignore it will proceed without changing mapping.";   
                            DialogResult displayResIgnore = CommonUtilities.ShowMappingMessage(displayStringIGnore, MessageBoxIcon.Warning);
                            // Cancel leaves the form open with nothing saved.
                            if (Convert.ToString(displayResIgnore) == "Cancel") return;
                            // Ignore saves the mapping with both discount fields kept. A result
                            // that is neither Cancel nor Ignore skips the save but still reaches
                            // the close at the end of the block.
                            if (Convert.ToString(displayResIgnore) == "Ignore")
                            {
                                userMappingssUpdate.Save();
                                flag = true;
                                // The trimmed text of the name box is added to the list, while the
                                // confirmation message uses the mapping object's own Name.
                                comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                                MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), userMappingssUpdate.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            // No conflict between the discount fields, so the mapping is saved
                            // without a prompt.
                            userMappingssUpdate.Save();
                            flag = true;
                            comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), userMappingssUpdate.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {

                        // No row has a column or a constant. The user is told, and the form stays
                        // open with nothing saved.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // Reached after a save, after an ignored discount conflict, or when no mapping was
                // selected.
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                // New mode builds a fresh mapping object. Its name, import type and mapping type
                // are filled in before the rows are copied in.
                UserMappings userMappingsAdd = new UserMappings();
                if (userMappingsAdd != null)
                {
                    // Leading and trailing whitespace is removed from the name. An empty result is
                    // only rejected later, at save time.
                    userMappingsAdd.Name = textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                    userMappingsAdd.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    userMappingsAdd.MappingType = ConnectedSoft; ;
                    // Rows are cleared and stored exactly as in the edit path. The mapping is
                    // built first and validated afterwards, so a later return discards it.
                    foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                    {
                        switch (dr.Cells[0].Value.ToString())
                        {
                            
                            // Name handling matches the edit path, with the same once-only prompt
                            // controlled by m_CustomerNameIndex.
                            case "Name":
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {

                                        string displayString = "This Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping."; 
                                        DialogResult displayRes = CommonUtilities.ShowMappingMessage(displayString, MessageBoxIcon.Warning);
                                        if (Convert.ToString(displayRes) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dr.Cells[1].Value = null;
                                            // Cancel abandons the new mapping before anything is
                                            // stored in CommonUtilities or on disk.
                                            return;
                                        }
                                        //if Ignore , continue with the below statement to remove mapping.
                                        if (Convert.ToString(displayRes) == "Ignore")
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
                                    // As in the edit path, this test only runs when the constant
                                    // is null, which guarantees the column is non-null.
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            
                                            string displayString = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping."; 
                                            DialogResult displayRes = CommonUtilities.ShowMappingMessage(displayString, MessageBoxIcon.Warning);
                                            if (Convert.ToString(displayRes) == "Cancel")
                                            {
                                                m_CustomerNameIndex = 0;
                                                dr.Cells[1].Value = null;
                                                return;
                                            }

                                            //if Ignore , continue with the below statement to remove mapping.
                                            if (Convert.ToString(displayRes) == "Ignore")
                                            {
                                                m_CustomerNameIndex = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        dr.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The optional fields below are cleared the same way as in the edit
                            // path.
                            case "IsActive":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;
                            case "ParentFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;
                            case "ItemDesc":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;
                            case "SalesTaxCodeFullName":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;
                            case "DiscountRate":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;
                            case "DiscountRatePercent":
                                if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dr.Cells[1].Value = null;
                                }
                                break;
                            case "AccountFullName":
                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }
                        

                        // A non-empty constant wins over the column here as well.
                        if ( dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty) dr.Cells[1].Value = null;

                        userMappingsAdd.Mappings.Set(dr.Cells[0].Value.ToString(), (dr.Cells[1].Value == null) ? string.Empty : dr.Cells[1].Value.ToString());
                        userMappingsAdd.ConstantMappings.Set(dr.Cells[0].Value.ToString(), (dr.Cells[2].Value == null) ? string.Empty : dr.Cells[2].Value.ToString());
                        userMappingsAdd.FunctionMappings.Set(dr.Cells[0].Value.ToString(), (dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : dr.Cells[3].Value.ToString());

                        // Same mapped or unmapped tally as the edit path, feeding the "any row
                        // mapped" test and the discount conflict check.
                        if ((dr.Cells[1].Value == null) && (dr.Cells[2].Value == null)) ds12 = ds12 + "0";
                        else
                        {
                            ds12 = ds12 + "1";
                            switch (dr.Cells[0].Value.ToString())
                            {
                                case "DiscountRate":
                                    DiscountRateCountFound = 1;
                                    break;
                                case "DiscountRatePercent":
                                    DiscountRatePercentCountFound = 1;
                                    break;
                            }
                        }

                    }
                    // The rule is the same as the edit path: with no mapped row, nothing is saved.
                    if (ds12.Contains("1"))
                    {

                        // if any mapping is available,then save else dont save 
                        bool saveImport = true;
                        if (DiscountRateCountFound == 1 && DiscountRatePercentCountFound == 1) saveImport = false;

                        if (!saveImport)
                        {
                            //if Ignore , save the mapping with the selected mapping fields.
                            string displayStringIGnore = "This Item Discount mapping contains invalid mapping fields .Please either select DiscountRate or DiscountRatePercent.If you have not selected DiscountRate then select DiscountRatePercent. If you click Ignore it will proceed without changing mapping.";

                            DialogResult displayResIgnore = CommonUtilities.ShowMappingMessage(displayStringIGnore, MessageBoxIcon.Warning);
                            // Cancel returns before the new mapping is made the selected one.
                            if (Convert.ToString(displayResIgnore) == "Cancel") return;
                            if (Convert.ToString(displayResIgnore) == "Ignore")
                            {
                                // The new object becomes the selected mapping before the name
                                // checks. If those checks then return, the selection still points
                                // at this unsaved mapping.
                                CommonUtilities.GetInstance().SelectedMapping = userMappingsAdd;

                                // An all-whitespace name is rejected, and the text box gets focus
                                // so the user can type one.
                                if (textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    textBoxMappingName.Focus();
                                    return;
                                }
                                if (MappingsList != null)
                                {
                                    // The duplicate check is case-insensitive and ignores
                                    // surrounding whitespace. For example, "Discounts " matches an
                                    // existing "discounts". The scan stops at the first null
                                    // entry, so names after it are not compared.
                                    for (int x = 0; x < MappingsList.Length; x++)
                                    {
                                        if (MappingsList[x] == null)
                                        {
                                            break;
                                        }
                                        if ((MappingsList[x].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart()))
                                        {
                                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            return;
                                        }
                                    }
                                }

                                // Saved only after both the name check and the duplicate check
                                // pass.
                                userMappingsAdd.Save();
                                flag = true;
                                comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                                MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), userMappingsAdd.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            // No discount conflict, so the new mapping goes straight to the name
                            // checks. It is still made the selected mapping before they run.
                            CommonUtilities.GetInstance().SelectedMapping = userMappingsAdd;

                            if (textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                textBoxMappingName.Focus();
                                return;
                            }
                            // This is the same case-insensitive, trimmed duplicate scan as the
                            // Ignore branch, ending at the first null entry in MappingsList.
                            if (MappingsList != null)
                            {
                                for (int x = 0; x < MappingsList.Length; x++)
                                {
                                    if (MappingsList[x] == null)
                                    {
                                        break;
                                    }
                                    if ((MappingsList[x].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart()))
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                            }

                            // On success the name joins comboBoxMappingNames and flag is set
                            // before the confirmation message.
                            userMappingsAdd.Save();
                            flag = true;
                            comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), userMappingsAdd.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {

                        // No field has a column or a constant, so the new mapping is not saved and
                        // the form stays open.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // Reached after the new mapping is saved, or after a discount-conflict prompt
                // answered with something other than Cancel or Ignore.
                DialogResult = DialogResult.OK;
                Close();
            }


        }
    }
}

/*
 * Validates the rows of the price-level mapping grid and stores them in a UserMappings object. In
 * non-New mode it updates the mapping selected in the shared CommonUtilities instance; in New mode
 * it fills a fresh object named from the mapping-name text box. Each row is keyed by the field
 * name in its first cell, and a per-field switch clears placeholder values; for Name and
 * ItemRefFullName it asks whether to cancel or ignore a blank mapping. The cleaned cells 1 to 3 go
 * into the Mappings, ConstantMappings and FunctionMappings collections, and the CustomPrice,
 * AdjustPercentage and AdjustRelativeTo rows are checked as a combination before Save is called.
 * Any rejected step returns and leaves the form open; only a run to the end sets an OK result and
 * closes the form.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BriveVel;
using System.Collections.ObjectModel;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// Grid columns are used by position: cell 0 holds the field name, cell 1 the value stored
        /// in Mappings, cell 2 the value stored in ConstantMappings and cell 3 the value stored in
        /// FunctionMappings. Cleanup writes null straight into cell 1 of the grid, so the grid
        /// shows the cleared cells even when a later check returns without saving. A row whose cell
        /// 0 is null throws when its name is read, because ToString is called on it without a null
        /// test.
        /// </summary>
        protected void SavePriceLevelMapping()
            {
                    // Set to 1 only when the CustomPrice row ends up with a cell 1 value or a
                    // non-null cell 2 after cleanup. The three 0/1 flags are read together by the
                    // combination check after the row loop.
                    int CustomPriceIndex = 0;
                    // Same 0/1 meaning for the AdjustPercentage row. Unless CustomPrice is also
                    // set, the combination check requires this flag to equal
                    // AdjustRelativeToIndex.
                    int AdjustPercentageIndex = 0;
                    // 0/1 flag for the AdjustRelativeTo row, paired with AdjustPercentageIndex in
                    // the combination check so that the two are used together or not at all.
                    int AdjustRelativeToIndex = 0;
                    // Grows by one character per grid row: "1" when cell 1 survived cleanup or
                    // cell 2 is not null, "0" otherwise. Only Contains("1") is tested, so three
                    // rows with only the middle one mapped give "010", and that is enough to
                    // continue.
                    string SkipPriceLevel = string.Empty;
                    // Outside New mode the first combo entry is refused with a stop message before
                    // anything is read or changed. New mode never looks at the combo selection.
                    if (m_Mode != MappingMode.New && this.comboBoxMappingNames.SelectedIndex == 0)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"),
                                "Zed Axis",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Stop
                                );
                            return;
                        }
                    // This branch changes the selected mapping object in place while looping over
                    // the rows. The else branch builds and fills a separate object instead.
                    if (m_Mode != MappingMode.New)
                    {   
                        // GetInstance gives the shared CommonUtilities object. Its SelectedMapping
                        // is the object this branch edits and then saves.
                        CommonUtilities commonUtilties = CommonUtilities.GetInstance();
                        // When SelectedMapping is null, the whole branch is skipped. The method
                        // then falls through to set an OK result and close the form without
                        // calling Save.
                        UserMappings mappingConfiguration = commonUtilties.SelectedMapping;
                        if (mappingConfiguration != null)
                         {
                            ExcellUtility Excelobj = ExcellUtility.GetInstance();
                            // The column names come from the sheet named by TestSheetName. If
                            // GetColumnNames returns null, the column check below is skipped and
                            // the save goes on.
                            Collection<string> columnNames = ExcellUtility.GetInstance().GetColumnNames(this.TestSheetName);
                            if (columnNames != null && mappingConfiguration!=null)
                            {
                                // Only this branch checks the grid against the sheet's columns. A
                                // new mapping is saved without this check.
                                bool matchFlag=false;
                                // Every non-empty grid column name must exist in the test sheet,
                                // and the loop stops at the first one that is missing. If the grid
                                // is empty, matchFlag stays false and the warning is shown.
                                for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                                {
                                    if (GridColumn(i) != string.Empty)
                                    {
                                        // Collection.Contains uses default string equality, so the
                                        // match is exact and case-sensitive. A sheet header
                                        // "amount" does not satisfy a grid value "Amount".
                                        matchFlag = columnNames.Contains(GridColumn(i));
                                    }
                                    else
                                    {
                                        // A blank GridColumn result sets matchFlag back to true.
                                        // This way a blank row after a matching one cannot trigger
                                        // the warning by itself.
                                        matchFlag = true;
                                    }
                                    if (!matchFlag)
                                        break;
                                }
                                // No grid cell or mapping entry has been changed yet when this
                                // warning returns, so the selected mapping stays exactly as it
                                // was.
                                if (!matchFlag)
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                            //update
                            foreach (DataGridViewRow row in this.dataGridViewMapping.Rows)
                            {
                                // Only the listed field names get special cleanup. Any other field
                                // keeps cells 1 to 3 as typed, apart from the constant rule
                                // applied after the switch.
                                switch (row.Cells[0].Value.ToString())
                                {
                                    // Name is treated as required. Both cells blank, or a cell 1
                                    // of "<None>" or empty with no constant, brings up the
                                    // Cancel/Ignore prompt unless an earlier Ignore was recorded.
                                    case "Name":
                                        // Both cells null means nothing was chosen at all. A cell
                                        // 2 holding an empty string is not null, so that row goes
                                        // to the else branch instead.
                                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                        {
                                            // m_CustomerNameIndex lives outside this method, so
                                            // the value 1 set by an Ignore answer stays in place
                                            // on later calls. From then on a blank Name is
                                            // accepted without a prompt.
                                            if (m_CustomerNameIndex == 0)
                                            {
                                                string strMessage = "This Name mapping can not left blank or None." + "If you click Ignore it will proceed without adding this field in mapping.";
                                                // The answer is matched by its enum name through
                                                // Convert.ToString. Only "Cancel" and "Ignore" are
                                                // acted on; any other answer leaves the flag at 0
                                                // and the loop goes on with the field blank.
                                                System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                                if (Convert.ToString(result) == "Cancel")
                                                {
                                                    // Cancel returns before this row is written, and
                                                    // Save is never reached. Rows handled earlier in the
                                                    // loop have already had their values passed to the
                                                    // mapping object's Set calls in memory.
                                                    m_CustomerNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else
                                                    if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        // Recording the Ignore answer means the prompt is
                                                        // skipped on later rows and later calls while the
                                                        // flag stays 1.
                                                        m_CustomerNameIndex = 1;
                                                        row.Cells[1].Value = null;
                                                    }
                                            }
                                            // Reached on every path that does not return. The Name
                                            // entry in Mappings is therefore stored as an empty
                                            // string.
                                            row.Cells[1].Value = null;
                                        }
                                        else
                                        {
                                            // A non-empty constant takes the place of the column
                                            // choice. Cell 1 is cleared and no prompt is shown,
                                            // because cell 2 supplies the value.
                                            if (row.Cells[2].Value != null)
                                            {
                                                if (row.Cells[2].Value.ToString() != String.Empty)
                                                {
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            else
                                            {
                                                // Reached only when cell 2 is null, so cell 1 is
                                                // known to be non-null here. "<None>" and an empty
                                                // string both count as no selection. When cell 2
                                                // holds an empty string instead, neither this check
                                                // nor the prompt runs, and cell 1 is kept as it is.
                                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                                {
                                                    if (m_CustomerNameIndex == 0)
                                                    {
                                                        string strMessage = "This Name mapping can not left blank or None." + "If you click Ignore it will proceed without adding this field in mapping.";
                                                        System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                                        if (Convert.ToString(result) == "Cancel")
                                                        {
                                                            m_CustomerNameIndex = 0;
                                                            row.Cells[1].Value = null;
                                                            return;
                                                        }
                                                        else
                                                            if (Convert.ToString(result) == "Ignore")
                                                            {
                                                                m_CustomerNameIndex = 1;
                                                                row.Cells[1].Value = null;
                                                            }
                                                    }
                                                    // Cleared whether or not the prompt was shown, so a
                                                    // "<None>" that reaches this check is stored as an
                                                    // empty string.
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                        break;
                                    // ItemRefFullName follows the same required-field rules as
                                    // Name but keeps its Ignore answer in m_AccountIndex. Ignoring
                                    // one of the two fields does not silence the prompt for the
                                    // other.
                                    case "ItemRefFullName":
                                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                        {
                                            // With m_AccountIndex already at 1, the blank mapping
                                            // is accepted without a prompt and only cell 1 is
                                            // cleared.
                                            if (m_AccountIndex == 0)
                                            {
                                                string strMessage = "This ItemRefFullName mapping can not left blank or None." + "If you click Ignore it will proceed without adding this field in mapping.";
                                                System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                                if (Convert.ToString(result) == "Cancel")
                                                {
                                                    m_AccountIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    // Cancel here stops the save in the same way as for
                                                    // Name: changes already made to cells and
                                                    // collections stay in memory, but Save is not
                                                    // called.
                                                    return;
                                                }
                                                else
                                                    if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        m_AccountIndex = 1;
                                                        row.Cells[1].Value = null;
                                                    }
                                            }
                                            row.Cells[1].Value = null;
                                        }
                                        else
                                        {
                                            // The constant rule from the Name case applies here as
                                            // well: a non-empty cell 2 clears cell 1 without any
                                            // prompt.
                                            if (row.Cells[2].Value != null)
                                            {
                                                if (row.Cells[2].Value.ToString() != String.Empty)
                                                {
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            else
                                            {
                                                // Same placeholder test as for Name. It runs only
                                                // when cell 2 is null, which guarantees that cell 1
                                                // is non-null for the ToString calls.
                                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                                {
                                                    if (m_AccountIndex == 0)
                                                    {
                                                        string strMessage = "This ItemRefFullName mapping can not left blank or None." + "If you click Ignore it will proceed without adding this field in mapping.";
                                                        System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                                        if (Convert.ToString(result) == "Cancel")
                                                        {
                                                            m_AccountIndex = 0;
                                                            row.Cells[1].Value = null;
                                                            // Returning leaves the form open, so the user can
                                                            // pick a column for ItemRefFullName and save again.
                                                            return;
                                                        }
                                                        else
                                                            if (Convert.ToString(result) == "Ignore")
                                                            {
                                                                m_AccountIndex = 1;
                                                                row.Cells[1].Value = null;
                                                            }
                                                    }
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                        break;
                                    // The three price-level fields are optional. A "<None>" or
                                    // empty cell 1 is cleared without a prompt, and a null cell 1
                                    // stays null.
                                    case "CustomPrice":
                                        // The null test comes first, and && stops the evaluation
                                        // when it fails, so ToString is not called on an empty
                                        // cell.
                                        if( row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                        break;
                                    case "AdjustPercentage":
                                        if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                        break;
                                    case "AdjustRelativeTo":
                                        if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                        break;
                                    // CurrencyRefFullName uses nested ifs but applies the same
                                    // optional-field rule as the three price-level rows.
                                    case "CurrencyRefFullName":
                                        if (row.Cells[1].Value != null)
                                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                            {
                                                row.Cells[1].Value = null;
                                            }
                                        break;
                                    default:
                                        break;
                                }
                                // Applied to every row, including fields with no case above, so
                                // one field is not stored with both a column and a constant. For
                                // example, a row with "Price" in cell 1 and "10" in cell 2 stores
                                // "" in Mappings and "10" in ConstantMappings.
                                if (row.Cells[2].Value != null && row.Cells[2].Value.ToString () != string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                                // A null cell is passed to Set as an empty string, so each of the
                                // three collections is given a value for every row, keyed by the
                                // field name in cell 0.
                                mappingConfiguration.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                                // Cell 2 is passed on as typed, including an empty string. Unlike
                                // cell 1, it is never compared with "<None>".
                                mappingConfiguration.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                                // The function text in cell 3 is copied without any check or
                                // cleanup in this method.
                                mappingConfiguration.FunctionMappings.Set(row.Cells[0].Value.ToString(), row.Cells[3].Value == null ? string.Empty : row.Cells[3].Value.ToString());
                                //This flag is use for checking atleast one mapping should be selected for priceLevel 
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                    SkipPriceLevel = SkipPriceLevel + "0";
                                else
                                {
                                    // Every field counts here, not only the price-level ones. A
                                    // mapped Name or ItemRefFullName alone is enough to pass the
                                    // at-least-one check.
                                    SkipPriceLevel = SkipPriceLevel + "1";
                                    // Marks which of the three price-level rows has a value. A
                                    // cell 2 holding an empty string is not null, so it also sets
                                    // the flag.
                                    switch (row.Cells[0].Value.ToString())
                                    {
                                        case "CustomPrice":
                                            CustomPriceIndex = 1;
                                            break;
                                        case "AdjustPercentage":
                                            AdjustPercentageIndex = 1;
                                            break;
                                        case "AdjustRelativeTo":
                                            AdjustRelativeToIndex = 1;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                            // If no row has a value, an information message is shown and the
                            // method returns. The form stays open and the mapping is not saved.
                            if (SkipPriceLevel.Contains("1"))
                            {
                                // The combination passes when CustomPrice is used alone, when both
                                // adjust fields are used without CustomPrice, or when none of the
                                // three is used. With C, P and R for the three flags: C=1,P=0,R=0
                                // passes every test. C=0,P=1,R=0 fails only the last test, since 0
                                // differs from 1. C=1,P=0,R=1 is caught by the third test.
                                bool flg = true;
                                //This check is for imploying validation on the priceLevel mapping
                                if (CustomPriceIndex == 1 && AdjustPercentageIndex == 1 && AdjustRelativeToIndex == 1)
                                    flg = false;
                                else
                                    if (CustomPriceIndex == 1 && AdjustPercentageIndex == 1)
                                        flg = false;
                                    else
                                        if (CustomPriceIndex == 1 && AdjustRelativeToIndex == 1)
                                            flg = false;
                                        else
                                            if (AdjustRelativeToIndex != AdjustPercentageIndex)
                                                flg = false;

                                // An invalid combination is not fatal. Ignore saves the mapping as
                                // built, Cancel returns unsaved, and any other answer skips saving
                                // but still reaches the OK close at the end.
                                if (!flg) //This condition is used to generate pop up fo r priceLevel mappings
                                {
                                    string strMessage = "This PriceLevel mapping contains invalid mapping fields .Please either select CustomPrice or both (AdjustRelative and" +
                                        " AdjustPercentage).If you have not selected CustomPrice then select AdjustRelative and AdjustPercentage. If you click Ignore it will proceed without changing mapping.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                    // The answer is compared by its enum name, the same way as in
                                    // the required-field prompts.
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        return;
                                    }
                                    else
                                        if (Convert.ToString(result) == "Ignore")
                                        {
                                            // Save is called on the selected mapping object that
                                            // the row loop already changed in place.
                                            mappingConfiguration.Save();
                                            // flag is set to true right after each Save call in
                                            // this method, so it is true only on paths where a
                                            // save was attempted.
                                            flag = true;
                                            // The combo gets the trimmed text-box name, not
                                            // mappingConfiguration.Name, which this branch does
                                            // not change.
                                            this.comboBoxMappingNames.Items.Add(this.textBoxMappingName.Text.Trim());
                                            // The confirmation text is formatted with the mapping
                                            // object's name and titled with the looked-up
                                            // ProductName text.
                                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mappingConfiguration.Name), MessageCodes.GetValue("ProductName"),
                                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        }
                                }
                                else
                                {
                                    // A valid combination goes straight to the same save, flag,
                                    // combo and confirmation steps as the Ignore path, with no
                                    // prompt.
                                    mappingConfiguration.Save();
                                    flag = true;
                                    this.comboBoxMappingNames.Items.Add(this.textBoxMappingName.Text.Trim());
                                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mappingConfiguration.Name), MessageCodes.GetValue("ProductName"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                            }
                            else
                            {
                                // Shown when every row came out empty. Returning keeps the dialog
                                // open with the grid cleanup already applied.
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                        }
                    }
                    else
                    {

                        // A new mapping takes its name from the text box, its import type from the
                        // shared CommonUtilities selection, and its mapping type from
                        // ConnectedSoft.
                        UserMappings mappingConfiguration = new UserMappings();
                        if (mappingConfiguration != null)
                        {
                            mappingConfiguration.Name = this.textBoxMappingName.Text.Trim();
                            // ImType is stored as the string form of the selected import type.
                            mappingConfiguration.ImType = BriveVel.CommonUtilities.GetInstance().SelectedImportType.ToString();
                            mappingConfiguration.MappingType = this.ConnectedSoft;
                            // The row loop repeats the cleanup used for an existing mapping, but
                            // no test-sheet column check comes before it, so a column missing from
                            // the sheet is not caught here.
                            foreach (DataGridViewRow row in this.dataGridViewMapping.Rows)
                            {
                                switch (row.Cells[0].Value.ToString())
                                {
                                    // Name is required here too. The prompt is skipped when
                                    // m_CustomerNameIndex still holds an Ignore answer from an
                                    // earlier call, including one given in the other branch.
                                    case "Name":
                                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                        {
                                            if (m_CustomerNameIndex == 0)
                                            {
                                                string strMessage = "This Name mapping can not left blank or None." + "If you click Ignore it will proceed without adding this field in mapping.";
                                                System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                                if (Convert.ToString(result) == "Cancel")
                                                {
                                                    m_CustomerNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    // Cancel drops the fresh object, since it is not yet
                                                    // stored anywhere. The cleared cell stays in the
                                                    // grid.
                                                    return;
                                                }
                                                else
                                                    if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        m_CustomerNameIndex = 1;
                                                        row.Cells[1].Value = null;
                                                    }
                                            }
                                            row.Cells[1].Value = null;
                                        }
                                        else
                                        {
                                            if (row.Cells[2].Value != null)
                                            {
                                                if (row.Cells[2].Value.ToString() != String.Empty)
                                                {
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            else
                                            {
                                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                                {
                                                    if (m_CustomerNameIndex == 0)
                                                    {
                                                        string strMessage = "This Name mapping can not left blank or None." + "If you click Ignore it will proceed without adding this field in mapping.";
                                                        System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                                        if (Convert.ToString(result) == "Cancel")
                                                        {
                                                            m_CustomerNameIndex = 0;
                                                            row.Cells[1].Value = null;
                                                            // Returning here leaves the text-box name unused,
                                                            // and the user can fix the Name row and save again.
                                                            return;
                                                        }
                                                        else
                                                            if (Convert.ToString(result) == "Ignore")
                                                            {
                                                                m_CustomerNameIndex = 1;
                                                                row.Cells[1].Value = null;
                                                            }
                                                    }
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                        break;
                                    // ItemRefFullName shares its Ignore flag, m_AccountIndex, with
                                    // the same case in the other branch.
                                    case "ItemRefFullName":
                                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                        {
                                            if (m_AccountIndex == 0)
                                            {
                                                string strMessage = "This ItemRefFullName mapping can not left blank or None." + "If you click Ignore it will proceed without adding this field in mapping.";
                                                System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                                if (Convert.ToString(result) == "Cancel")
                                                {
                                                    m_AccountIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    // The new object is discarded on Cancel, together
                                                    // with the collection values already set for earlier
                                                    // rows.
                                                    return;
                                                }
                                                else
                                                    if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        m_AccountIndex = 1;
                                                        row.Cells[1].Value = null;
                                                    }
                                            }
                                            row.Cells[1].Value = null;
                                        }
                                        else
                                        {
                                            if (row.Cells[2].Value != null)
                                            {
                                                if (row.Cells[2].Value.ToString() != String.Empty)
                                                {
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            else
                                            {
                                                // Cell 1 is non-null here because cell 2 is null and
                                                // the both-null case was handled above.
                                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                                {
                                                    if (m_AccountIndex == 0)
                                                    {
                                                        string strMessage = "This ItemRefFullName mapping can not left blank or None." + "If you click Ignore it will proceed without adding this field in mapping.";
                                                        System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                                        if (Convert.ToString(result) == "Cancel")
                                                        {
                                                            m_AccountIndex = 0;
                                                            row.Cells[1].Value = null;
                                                            return;
                                                        }
                                                        else
                                                            if (Convert.ToString(result) == "Ignore")
                                                            {
                                                                m_AccountIndex = 1;
                                                                row.Cells[1].Value = null;
                                                            }
                                                    }
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                        break;
                                    // Same optional-field cleanup as for an existing mapping. The
                                    // new object gets an empty string when the cell ends up null.
                                    case "CustomPrice":
                                        if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                        break;
                                    case "AdjustPercentage":
                                        if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                        break;
                                    case "AdjustRelativeTo":
                                        if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                        break;
                                    case "CurrencyRefFullName":
                                        if (row.Cells[1].Value != null)
                                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                            {
                                                row.Cells[1].Value = null;
                                            }
                                        break;
                                    default:
                                        break;
                                }
                                // Example: a Name row with cell 1 "Customer" and cell 2 "Walk-in"
                                // becomes "" in Mappings and "Walk-in" in ConstantMappings, and it
                                // still counts as mapped below.
                                if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                                // Keys come from cell 0, so the fresh object gets one Set call per
                                // grid row for each of the three collections.
                                mappingConfiguration.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                                mappingConfiguration.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                                mappingConfiguration.FunctionMappings.Set(row.Cells[0].Value.ToString(), row.Cells[3].Value == null ? string.Empty : row.Cells[3].Value.ToString());
                                //This flag is use for checking atleast one mapping should be selected for priceLevel 
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                    SkipPriceLevel = SkipPriceLevel + "0";
                                else
                                {
                                    // A row counts when cell 1 survived cleanup or cell 2 is not
                                    // null.
                                    SkipPriceLevel = SkipPriceLevel + "1";
                                    switch (row.Cells[0].Value.ToString())
                                    {
                                        case "CustomPrice":
                                            CustomPriceIndex = 1;
                                            break;
                                        case "AdjustPercentage":
                                            AdjustPercentageIndex = 1;
                                            break;
                                        case "AdjustRelativeTo":
                                            AdjustRelativeToIndex = 1;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                            // With no counted row, the new object is not saved and the form stays
                            // open.
                            if (SkipPriceLevel.Contains("1"))
                            {
                                // More traced cases: C=0,P=1,R=1 passes all four tests and saves
                                // without a prompt. C=1,P=1,R=1 is stopped by the first test.
                                // C=0,P=0,R=1 fails only the last test.
                                bool flg = true;
                                //This check is for imploying validation on the priceLevel mapping
                                if (CustomPriceIndex == 1 && AdjustPercentageIndex == 1 && AdjustRelativeToIndex == 1)
                                    flg = false;
                                else
                                    if (CustomPriceIndex == 1 && AdjustPercentageIndex == 1)
                                        flg = false;
                                    else
                                        if (CustomPriceIndex == 1 && AdjustRelativeToIndex == 1)
                                            flg = false;
                                        else
                                            if (AdjustRelativeToIndex != AdjustPercentageIndex)
                                                flg = false;

                                // Cancel returns. Ignore goes on to the name checks and Save. Any
                                // other answer skips both and still closes with an OK result.
                                if (!flg) //This condition is used to generate pop up fo r priceLevel mappings
                                {
                                    string strMessage = "This PriceLevel mapping contains invalid mapping fields .Please either select CustomPrice or both (AdjustRelative and" +
                                        " AdjustPercentage).If you have not selected CustomPrice then select AdjustRelative and AdjustPercentage.If you click Ignore it will proceed without changing mapping.";
                                    System.Windows.Forms.DialogResult result = BriveVel.CommonUtilities.ShowMappingMessage(strMessage, MessageBoxIcon.Warning);
                                    // Only the exact enum names are acted on. Any other answer
                                    // falls through both tests.
                                    if (Convert.ToString(result) == "Cancel")
                                        return;
                                    else
                                        if (Convert.ToString(result) == "Ignore")
                                        {
                                            // The shared selection is replaced before the name
                                            // checks. It therefore points at this new object even
                                            // when the empty-name or duplicate-name check returns
                                            // below.
                                            BriveVel.CommonUtilities.GetInstance().SelectedMapping = mappingConfiguration;
                                            // The object has already been filled from the grid but
                                            // is not saved when the trimmed name is empty. Focus
                                            // goes back to the text box for correction.
                                            if (this.textBoxMappingName.Text.Trim() == string.Empty)
                                            {
                                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                this.textBoxMappingName.Focus();
                                                return;
                                            }
                                            // MappingsList is scanned up to its first null slot,
                                            // which ends the scan, so names after a null entry are
                                            // not compared.
                                            if (this.MappingsList != null)
                                            {
                                                for (int i = 0; i < this.MappingsList.Length; i++)
                                                {
                                                    // A null slot is taken as the end of the used part
                                                    // of the array.
                                                    if (this.MappingsList[i] == null)
                                                    {
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        // Both sides are lower-cased and trimmed before
                                                        // comparing, so "Prices " and "prices" count as the
                                                        // same name and the save is refused.
                                                        if (this.MappingsList[i].ToString().ToLower().Trim() == this.textBoxMappingName.Text.ToLower().Trim())
                                                        {
                                                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                            return;
                                                        }
                                                    }
                                                }
                                            }

                                            // Save runs only after both name checks pass.
                                            mappingConfiguration.Save();
                                            flag = true;
                                            // The trimmed name is added to the combo list after
                                            // the save, just before the confirmation message.
                                            this.comboBoxMappingNames.Items.Add(this.textBoxMappingName.Text.Trim());
                                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mappingConfiguration.Name), MessageCodes.GetValue("ProductName"),
                                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        }
                                }
                                else
                                {
                                    // A valid combination follows the same order as the Ignore
                                    // path: set the shared selection, check the name, call Save,
                                    // add the combo entry and confirm.
                                    BriveVel.CommonUtilities.GetInstance().SelectedMapping = mappingConfiguration;
                                    if (this.textBoxMappingName.Text.Trim() == string.Empty)
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        this.textBoxMappingName.Focus();
                                        return;
                                    }
                                    if (this.MappingsList != null)
                                    {
                                        for (int i = 0; i < this.MappingsList.Length; i++)
                                        {
                                            if (this.MappingsList[i] == null)
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                // Same case-insensitive comparison. A match shows
                                                // the duplicate-name warning and returns without
                                                // Save, while the shared selection already holds the
                                                // new object.
                                                if (this.MappingsList[i].ToString().ToLower().Trim() == this.textBoxMappingName.Text.ToLower().Trim())
                                                {
                                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    return;
                                                }
                                            }
                                        }
                                    }

                                    // Save is reached only with a non-empty name that matches no
                                    // listed entry.
                                    mappingConfiguration.Save();
                                    flag = true;
                                    this.comboBoxMappingNames.Items.Add(this.textBoxMappingName.Text.Trim());
                                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mappingConfiguration.Name), MessageCodes.GetValue("ProductName"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                            }
                            else
                            {
                                // Shown when every row came out empty. The new object is set aside
                                // unsaved and the dialog stays open.
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"),
                                     MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                       }
                    }
                    // Reached after a successful save, after an invalid-combination prompt
                    // answered with something other than Cancel or Ignore, or when SelectedMapping
                    // was null outside New mode. In each of these cases the result is OK.
                    DialogResult = DialogResult.OK;
                    // Closing here ends the dialog, so callers see DialogResult.OK even on the
                    // paths that did not call Save.
                    Close();
          }
    }
}

/*
 * Saves the column, constant and function choices of a mapping grid for item other charge imports.
 * In edit mode they go into the mapping already selected in the CommonUtilities singleton; in new
 * mode they go into a freshly built mapping. Each grid row is read by the tag in its first cell. A
 * '<None>' or empty column choice becomes null, a non-empty constant clears the column choice, and
 * the three cells are written under that tag into Mappings, ConstantMappings and FunctionMappings.
 * A string of 0s and 1s and a set of per-field markers then decide three things: whether anything
 * is mapped, whether fields from the SalesOrPurchase and SalesAndPurchase groups are mixed, and
 * whether both price fields are set. Broken rules raise warnings whose Cancel answer stops the
 * save. A successful save adds the name to the combo box, shows a message and closes the dialog
 * with OK.
 */
#pragma warning disable 1591

using System;
using System.Data;
using System.Windows.Forms;
using System.Resources;
using BriveVel;
using TransactionImporter;


namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// save other item charge mappings
        /// </summary>
        protected void SaveItemOtherChargeMapping()
        {

            // Gets one character for each grid row processed: '1' when the row ends with a column
            // or a constant, and '0' when both cells are null. Only whether it contains a '1' is
            // read later. For a grid of three rows where only the second row is mapped, it ends as
            // "010" and the save goes ahead.
            string BeforeMappingNameString = string.Empty;

            // Each marker goes from 0 to 1 when the row with that tag ends with a column or a
            // constant, and no step in this method sets one back to 0. The first four markers
            // cover the SalesOrPurchase fields and the other eight cover the SalesAndPurchase
            // fields. After the grid pass they are compared to find a mix of the two groups, or
            // both price fields set together.
            int SalesOrPurchaseDescIndex = 0;
            int SalesOrPurchasePriceIndex = 0;
            int SalesOrPurchasePricePercentIndex = 0;
            int SalesOrPurchaseAccountFullNameIndex = 0;
            int SalesAndPurchaseSalesDescIndex = 0;
            int SalesAndPurchaseSalesPriceIndex = 0;
            int SalesAndPurchaseIncomeAccountFullNameIndex = 0;
            int SalesAndPurchasePurchaseDescIndex = 0;
            int SalesAndPurchasePurchaseCostIndex = 0;
            int SalesAndPurchasePurchaseTaxCodeFullNameIndex = 0;
            int SalesAndPurchaseExpenseAccountFullNameIndex = 0;
            int SalesAndPurchasePrefVendorFullNameIndex = 0;

            // Any mode other than New edits the mapping held as SelectedMapping in the
            // CommonUtilities singleton. The else branch builds a new mapping from the grid
            // instead and has its own name checks.
            if (m_Mode != MappingMode.New)
            {
                // Index 0 of the names combo counts as no real mapping chosen. An error message
                // looked up by its code is shown, and nothing in the grid or the mapping is
                // touched.
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    MessageBox.Show(MessageCodes.GetValue("ZaldaBex TIMSG006"),
                        "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The mapping edited here is the shared object from the singleton. The grid values
                // written below change it in place before Save is called, and they stay changed
                // even on paths that return without saving.
                UserMappings SelectedMapping = CommonUtilities.GetInstance().SelectedMapping;

                // With no selected mapping there is nothing to update. The dialog closes with OK
                // before any grid value is read or written.
                if (SelectedMapping == null)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                    return;
                }

                if (SelectedMapping != null)
                {
                    GetInstance();
                    ExcellUtility objExcellUtility = ExcellUtility.GetInstance();

                    // Column names come from the test sheet through the ExcellUtility singleton.
                    // When it returns null, the whole column check is skipped and the save goes on
                    // to the grid pass.
                    System.Collections.ObjectModel.Collection<string> excelColumns = objExcellUtility.GetColumnNames(TestSheetName);

                    if (excelColumns != null)
                    {
                        if (SelectedMapping != null)
                        {
                            bool flag = false;

                            // Every column chosen in the grid must be a column of the test sheet,
                            // while unmapped rows pass. The loop stops at the first missing
                            // column. If the grid holds no rows at all,
                            // flag stays false and the warning below is shown.
                            for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                            {
                                if (GridColumn(i) != string.Empty)
                                {
                                    // Contains on a Collection of strings uses the default string
                                    // equality, so a chosen column must match a sheet column
                                    // exactly, including case.
                                    flag = excelColumns.Contains(GridColumn(i));
                                }
                                else { flag = true; }

                                if (!flag)
                                    break;
                            }

                            // A chosen column missing from the sheet stops the save with a warning
                            // looked up by code. This happens before any grid value is written
                            // into the selected mapping.
                            if (!flag)
                            {
                                MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG028"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }

                        }
                    }
                }
             

                // Edit-mode grid pass. Each row is normalised in place and then copied into the
                // selected mapping under its tag: cell 1 goes to Mappings, cell 2 to
                // ConstantMappings and cell 3 to FunctionMappings. Because the cells themselves
                // are changed, the grid shows the cleared values afterwards.
                foreach (DataGridViewRow nextTagElement in dataGridViewMapping.Rows)
                {
                    // The tag is read through ToString on the first cell's Value, so every row
                    // must hold a non-null tag for this pass to run.
                    string TagItem = nextTagElement.Cells[0].Value.ToString();

                    DialogResult dialogResult;

                    // Each case below normalises only the column cell of its own tag. A row whose
                    // tag matches no case keeps its cells as they are and goes straight on to the
                    // constant check after the switch.
                    switch (TagItem)
                    {

                        // The Name row must end with either a non-empty constant or a column other
                        // than '<None>'. A non-empty constant wins and clears the column.
                        // Otherwise a blank or '<None>' column raises a warning that offers Cancel
                        // and Ignore.
                        case "Name":

                            if (nextTagElement.Cells[1].Value != null || nextTagElement.Cells[2].Value != null)
                            {
                                // A constant that is present and non-empty takes priority. The
                                // column choice is dropped and no warning is shown, so Mappings
                                // gets an empty string for Name and ConstantMappings gets the
                                // constant.
                                if (nextTagElement.Cells[2].Value != null && nextTagElement.Cells[2].Value.ToString() != string.Empty)
                                {
                                    if (nextTagElement.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        nextTagElement.Cells[1].Value = null;
                                    }
                                }
                                else if (nextTagElement.Cells[1].Value == null || nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                {
                                    // m_CustomerNameIndex records whether the blank-name warning
                                    // has been answered with Ignore. While it holds 1, the prompt
                                    // is skipped and the column is simply cleared. Because it is a
                                    // field, the value carries over to later calls on the same
                                    // form.
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string message = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        // The prompt comes from
                                        // CommonUtilities.ShowMappingMessage, and only its Cancel
                                        // and Ignore results are acted on. Any other result leaves
                                        // m_CustomerNameIndex at 0, and the column is still
                                        // cleared below.
                                        dialogResult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);

                                        // Convert.ToString on a DialogResult yields the enum
                                        // member name. These tests therefore match the Cancel and
                                        // Ignore results by their names.
                                        if (Convert.ToString(dialogResult) == "Cancel")
                                        {
                                            // Cancel returns and leaves the form open. Rows
                                            // earlier in the grid have already been written into
                                            // the selected mapping object, although Save has not
                                            // been called.
                                            m_CustomerNameIndex = 0;
                                            nextTagElement.Cells[1].Value = null;
                                            return;
                                        }

                                        if (Convert.ToString(dialogResult) == "Ignore")
                                        {
                                            // Ignore sets the marker to 1, so later passes through
                                            // a Name row skip this prompt.
                                            m_CustomerNameIndex = 1;
                                            nextTagElement.Cells[1].Value = null;
                                        }
                                    }
                                    // Unless Cancel returned, a blank or '<None>' name column is
                                    // stored as null. Mappings then receives an empty string for
                                    // Name, and the row counts as unmapped below.
                                    nextTagElement.Cells[1].Value = null;
                                }
                            }
                            else
                            {
                                // Reached when both the column and the constant of the Name row
                                // are null. The same warning and the same two answers apply as for
                                // a blank column.
                                if (m_CustomerNameIndex == 0)
                                {
                                    string message = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    dialogResult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);

                                    if (Convert.ToString(dialogResult) == "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        nextTagElement.Cells[1].Value = null;
                                        return;
                                    }

                                    if (Convert.ToString(dialogResult) == "Ignore")
                                    {
                                        m_CustomerNameIndex = 1;
                                        nextTagElement.Cells[1].Value = null;
                                    }
                                }
                                // The column is nulled again even when the prompt was skipped.
                                // Both cells stay null, so this row adds '0' to
                                // BeforeMappingNameString.
                                nextTagElement.Cells[1].Value = null;

                            }
                            break;
                        // This case and each one after it turn a '<None>' or empty column choice
                        // into null. The field is then stored as an empty string, and if the
                        // constant is also null the row counts as unmapped. For example, an
                        // IsActive row showing '<None>' with no constant ends with two null cells
                        // and adds '0'.
                        case "IsActive":
                            if (nextTagElement.Cells[1].Value != null)
                            {
                                if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                    nextTagElement.Cells[1].Value = null;
                            }
                            break;
                        case "ParentFullName":
                            if (nextTagElement.Cells[1].Value != null)
                            {
                                if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                    nextTagElement.Cells[1].Value = null;
                            }
                            break;
                        case "IsTaxInclude":
                            if (nextTagElement.Cells[1].Value != null)
                            {
                                if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                    nextTagElement.Cells[1].Value = null;
                            }
                            break;
                        case "SalesTaxCodeFullName":
                            if (nextTagElement.Cells[1].Value != null)
                            {
                                if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                    nextTagElement.Cells[1].Value = null;
                            }
                            break;
                        // The four SalesOrPurchase tags start here. Whether their column survives
                        // this normalisation decides later whether their group markers are set.
                        case "SalesOrPurchaseDesc":
                            if (nextTagElement.Cells[1].Value != null)
                            {
                                if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                    nextTagElement.Cells[1].Value = null;
                            }
                            break;
                        case "SalesOrPurchasePrice":
                            if (nextTagElement.Cells[1].Value != null)
                            {
                                if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                    nextTagElement.Cells[1].Value = null;
                            }
                            break;
                        case "SalesOrPurchasePricePercent":
                            if (nextTagElement.Cells[1].Value != null)
                            {
                                if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                    nextTagElement.Cells[1].Value = null;
                            }
                            break;
                        case "SalesOrPurchaseAccountFullName":
                            if (nextTagElement.Cells[1].Value != null)
                            {
                                if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                    nextTagElement.Cells[1].Value = null;
                            }
                            break;
                        // The eight SalesAndPurchase tags start here. A column left on any of them
                        // sets a marker that is checked against the SalesOrPurchase group after
                        // the pass.
                        case "SalesAndPurchaseSalesDesc":
                            if (nextTagElement.Cells[1].Value != null)
                            {
                                if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                    nextTagElement.Cells[1].Value = null;
                            }
                            break;
                        case "SalesAndPurchaseSalesPrice":
                            if (nextTagElement.Cells[1].Value != null)
                            {
                                if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                    nextTagElement.Cells[1].Value = null;
                            }
                            break;
                        case "SalesAndPurchaseIncomeAccountFullName":
                            if (nextTagElement.Cells[1].Value != null)
                            {
                                if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                    nextTagElement.Cells[1].Value = null;
                            }
                            break;
                        case "SalesAndPurchasePurchaseDesc":
                            if (nextTagElement.Cells[1].Value != null)
                            {
                                if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                    nextTagElement.Cells[1].Value = null;
                            }
                            break;
                        case "SalesAndPurchasePurchaseCost":
                            if (nextTagElement.Cells[1].Value != null)
                            {
                                if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                    nextTagElement.Cells[1].Value = null;
                            }
                            break;
                        case "SalesAndPurchasePurchaseTaxCodeFullName":
                            if (nextTagElement.Cells[1].Value != null)
                            {
                                if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                    nextTagElement.Cells[1].Value = null;
                            }
                            break;
                        case "SalesAndPurchaseExpenseAccountFullName":
                            if (nextTagElement.Cells[1].Value != null)
                            {
                                if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                    nextTagElement.Cells[1].Value = null;
                            }
                            break;
                        case "SalesAndPurchasePrefVendorFullName":
                            if (nextTagElement.Cells[1].Value != null)
                            {
                                if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                    nextTagElement.Cells[1].Value = null;
                            }
                            break;
                    }

                    // This applies to every row, Name included. A non-empty constant clears the
                    // column choice, so a row never stores both. A constant holding an empty
                    // string leaves the column as it is.
                    if (nextTagElement.Cells[2].Value != null)
                    {
                        if (nextTagElement.Cells[2].Value.ToString() != string.Empty)
                        {
                            nextTagElement.Cells[1].Value = null;
                        }

                    }
                    // Null cells are passed as empty strings. Set is called for every row in all
                    // three collections, so each tag gets a value even when the row is unmapped.
                    SelectedMapping.Mappings.Set(nextTagElement.Cells[0].Value.ToString(), nextTagElement.Cells[1].Value == null ? string.Empty : nextTagElement.Cells[1].Value.ToString());
                    SelectedMapping.ConstantMappings.Set(nextTagElement.Cells[0].Value.ToString(), nextTagElement.Cells[2].Value == null ? string.Empty : nextTagElement.Cells[2].Value.ToString());
                    // A function cell holding '<None>' is passed as an empty string, just like a
                    // null one.
                    SelectedMapping.FunctionMappings.Set(nextTagElement.Cells[0].Value.ToString(), nextTagElement.Cells[3].Value == null ||
                        nextTagElement.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : nextTagElement.Cells[3].Value.ToString());

                    // Only null counts as unmapped here. A constant cell holding an empty string
                    // is non-null, so that row adds '1' and may also set a group marker.
                    if (nextTagElement.Cells[1].Value == null && nextTagElement.Cells[2].Value == null)
                    {
                        BeforeMappingNameString += "0";

                    }

                    else
                    {
                        BeforeMappingNameString += "1";

                        // Sets the marker for the row's tag. Tags outside the two groups, such as
                        // Name or IsActive, only add to BeforeMappingNameString.
                        switch (nextTagElement.Cells[0].Value.ToString())
                        {
                            case "SalesOrPurchaseDesc":
                                // Marks the SalesOrPurchase group as used. Any one of its four
                                // markers at 1 is enough for the group test below.
                                SalesOrPurchaseDescIndex = 1;
                                break;
                            case "SalesOrPurchasePrice":
                                SalesOrPurchasePriceIndex = 1;
                                break;
                            case "SalesOrPurchasePricePercent":
                                SalesOrPurchasePricePercentIndex = 1;
                                break;
                            case "SalesOrPurchaseAccountFullName":
                                SalesOrPurchaseAccountFullNameIndex = 1;
                                break;
                            // The eight SalesAndPurchase markers start here. Any one of them,
                            // together with a SalesOrPurchase marker, breaks the group rule.
                            case "SalesAndPurchaseSalesDesc":
                                SalesAndPurchaseSalesDescIndex = 1;
                                break;
                            case "SalesAndPurchaseSalesPrice":
                                SalesAndPurchaseSalesPriceIndex = 1;
                                break;
                            case "SalesAndPurchaseIncomeAccountFullName":
                                SalesAndPurchaseIncomeAccountFullNameIndex = 1;
                                break;
                            case "SalesAndPurchasePurchaseDesc":
                                SalesAndPurchasePurchaseDescIndex = 1;
                                break;
                            case "SalesAndPurchasePurchaseCost":
                                SalesAndPurchasePurchaseCostIndex = 1;
                                break;
                            case "SalesAndPurchasePurchaseTaxCodeFullName":
                                SalesAndPurchasePurchaseTaxCodeFullNameIndex = 1;
                                break;
                            case "SalesAndPurchaseExpenseAccountFullName":
                                SalesAndPurchaseExpenseAccountFullNameIndex = 1;
                                break;
                            case "SalesAndPurchasePrefVendorFullName":
                                SalesAndPurchasePrefVendorFullNameIndex = 1;
                                break;
                        }
                    }
                }

                // At least one row must end with a column or a constant. Otherwise the final else
                // shows a message looked up by code and returns, leaving the dialog open and
                // nothing saved.
                if (BeforeMappingNameString.Contains("1"))
                {
                    // SalesOrPurchaseFlag becomes false when a field from each of the two groups
                    // is mapped. SalesOrPurchasePriceFlag becomes false when SalesOrPurchasePrice
                    // and SalesOrPurchasePricePercent are both mapped.
                    bool SalesOrPurchaseFlag = true;
                    bool SalesOrPurchasePriceFlag = true;
                    // Example: a grid that maps SalesOrPurchasePrice and
                    // SalesAndPurchasePurchaseCost sets one marker from each group.
                    // SalesOrPurchaseFlag then becomes false and the first warning appears.
                    if (SalesOrPurchaseDescIndex == 1 || SalesOrPurchasePriceIndex == 1 || SalesOrPurchasePricePercentIndex == 1 || SalesOrPurchaseAccountFullNameIndex == 1)
                    {
                        if (
                            SalesAndPurchaseSalesDescIndex == 1 ||
                            SalesAndPurchaseSalesPriceIndex == 1 ||
                            SalesAndPurchaseIncomeAccountFullNameIndex == 1 ||
                            SalesAndPurchasePurchaseDescIndex == 1 ||
                            SalesAndPurchasePurchaseCostIndex == 1 ||
                            SalesAndPurchasePurchaseTaxCodeFullNameIndex == 1 ||
                            SalesAndPurchaseExpenseAccountFullNameIndex == 1 ||
                            SalesAndPurchasePrefVendorFullNameIndex == 1
                            )
                        {
                            SalesOrPurchaseFlag = false;
                        }
                    }

                    // The price test does not depend on the group test, so one mapping can break
                    // both rules. For example, mapping both price fields plus
                    // SalesAndPurchaseSalesDesc leaves both flags false.
                    if (SalesOrPurchasePriceIndex == 1 && SalesOrPurchasePricePercentIndex == 1)
                        SalesOrPurchasePriceFlag = false;

                    // The group warning comes first. Ignore moves on to the price warning when
                    // that rule is also broken, and otherwise saves at once.
                    if (!SalesOrPurchaseFlag)
                    {
                        string message = "This Item Other charge mapping contains invalid mapping fields .Please either select SalesOrPurchase or SalesAndPurchase.If you have not selected SalesOrPurchase then select SalesAndPurchase. If you click Ignore it will proceed without changing mapping.";
                        DialogResult dialogResult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);

                        // Cancel on the group warning returns with the grid values already written
                        // into the selected mapping but not saved.
                        if (Convert.ToString(dialogResult) == "Cancel")
                        {
                            return;
                        }
                        if (Convert.ToString(dialogResult) == "Ignore")
                        {
                            if (!SalesOrPurchasePriceFlag)
                            {
                                // This second warning covers a mapping that also has both price
                                // fields set. Only a second Ignore leads to Save.
                                message = "This Item Other charge mapping contains invalid mapping fields .Please either select SalesOrPurchasePrice or SalesOrPurchasePricePercent.If you have not selected SalesOrPurchasePrice then select SalesOrPurchasePricePercent. If you click Ignore it will proceed without changing mapping.";
                                dialogResult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);

                                if (Convert.ToString(dialogResult) == "Cancel")
                                {
                                    return;
                                }
                                if (Convert.ToString(dialogResult) == "Ignore")
                                {
                                    // Save persists the mapping with the values written during the
                                    // grid pass. The trimmed name-box text is then added to the
                                    // combo, and a success message formatted with the mapping's
                                    // Name is shown.
                                    SelectedMapping.Save();
                                    flag = true;
                                    comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                                    MessageBox.Show(string.Format(MessageCodes.GetValue("ZaldaBex MSG007"), SelectedMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                                }
                            }
                            else
                            {



                                // Only the group rule was broken, so Ignore on the first warning
                                // is enough to save.
                                SelectedMapping.Save();
                                flag = true;
                                comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                                MessageBox.Show(string.Format(MessageCodes.GetValue("ZaldaBex MSG007"), SelectedMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                    }
                    else if (!SalesOrPurchasePriceFlag)
                    {
                        // Reached when the groups are not mixed but both price fields are mapped.
                        // One Ignore saves, and Cancel returns without saving.
                        string message = "This Item Other charge mapping contains invalid mapping fields .Please either select SalesOrPurchasePrice or SalesOrPurchasePricePercent.If you have not selected SalesOrPurchasePrice then select SalesOrPurchasePricePercent. If you click Ignore it will proceed without changing mapping.";
                        DialogResult dialogResult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);

                        if (Convert.ToString(dialogResult) == "Cancel")
                        {
                            return;
                        }
                        if (Convert.ToString(dialogResult) == "Ignore")
                        {

                            SelectedMapping.Save();
                            flag = true;
                            comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                            MessageBox.Show(string.Format(MessageCodes.GetValue("ZaldaBex MSG007"), SelectedMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                        }
                    }
                    else
                    {

                        // No rule is broken, so the mapping is saved without a prompt. Trim
                        // already strips both ends, so the combo gets the same text as in the
                        // other branches.
                        SelectedMapping.Save();
                        flag = true;
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                        MessageBox.Show(string.Format(MessageCodes.GetValue("ZaldaBex MSG007"), SelectedMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    // Nothing is mapped. The message is shown and the method returns before Save,
                    // leaving the dialog open.
                    MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Reached after any edit-mode save branch. It is also reached after a warning
                // answered with something other than Cancel or Ignore, in which case nothing was
                // saved.
                DialogResult = DialogResult.OK;
                Close();

            }
            else
            {
                // New mode builds a fresh mapping and sets its name, import type and mapping type
                // before any grid value is written.
                UserMappings objUserMapping = new UserMappings();

                if (objUserMapping != null)
                {
                    // The extra TrimStart and TrimEnd after Trim leave the name unchanged. Whether
                    // the name is blank is only checked later, after the grid pass.
                    objUserMapping.Name = textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                    // ImType stores the text form of the import type currently selected in the
                    // CommonUtilities singleton.
                    objUserMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    objUserMapping.MappingType = ConnectedSoft;
                    // This is the same grid pass as in edit mode, but it writes into the new
                    // object. It has no column check against the test sheet, and its Name case
                    // tests the constant differently.
                    foreach (DataGridViewRow nextTagElement in dataGridViewMapping.Rows)
                    {
                        string TagItem = nextTagElement.Cells[0].Value.ToString();

                        DialogResult dialogResult;

                        switch (TagItem)
                        {

                            case "Name":

                                if (nextTagElement.Cells[1].Value != null || nextTagElement.Cells[2].Value != null)
                                {
                                    // Unlike edit mode, only a null constant is tested here. A
                                    // constant holding an empty string skips both the clearing and
                                    // the warning, so the Name row passes with its column
                                    // untouched.
                                    if (nextTagElement.Cells[2].Value != null)
                                    {
                                        if (nextTagElement.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            nextTagElement.Cells[1].Value = null;
                                        }
                                    }
                                    else if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        // Reached with a null constant, so the outer test
                                        // guarantees the column cell is non-null. Its blank or
                                        // '<None>' value triggers the same warning and
                                        // m_CustomerNameIndex handling as in edit mode.
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            string message = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            dialogResult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);

                                            if (Convert.ToString(dialogResult) == "Cancel")
                                            {
                                                // Cancel returns before the new mapping is stored
                                                // anywhere or saved. Only the grid cells changed so
                                                // far stay changed.
                                                m_CustomerNameIndex = 0;
                                                nextTagElement.Cells[1].Value = null;
                                                return;
                                            }

                                            if (Convert.ToString(dialogResult) == "Ignore")
                                            {
                                                m_CustomerNameIndex = 1;
                                                nextTagElement.Cells[1].Value = null;
                                            }
                                        }
                                        nextTagElement.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    // Both Name cells are null. The same prompt applies, and
                                    // afterwards the row always ends with two null cells.
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string message = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        dialogResult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);

                                        if (Convert.ToString(dialogResult) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            nextTagElement.Cells[1].Value = null;
                                            return;
                                        }

                                        if (Convert.ToString(dialogResult) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            nextTagElement.Cells[1].Value = null;
                                        }
                                    }
                                    nextTagElement.Cells[1].Value = null;

                                }
                                break;
                            case "IsActive":
                                if (nextTagElement.Cells[1].Value != null)
                                {
                                    if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                        nextTagElement.Cells[1].Value = null;
                                }
                                break;
                            case "ParentFullName":
                                if (nextTagElement.Cells[1].Value != null)
                                {
                                    if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                        nextTagElement.Cells[1].Value = null;
                                }
                                break;
                            case "IsTaxInclude":
                                if (nextTagElement.Cells[1].Value != null)
                                {
                                    if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                        nextTagElement.Cells[1].Value = null;
                                }
                                break;
                            case "SalesTaxCodeFullName":
                                if (nextTagElement.Cells[1].Value != null)
                                {
                                    if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                        nextTagElement.Cells[1].Value = null;
                                }
                                break;
                            case "SalesOrPurchaseDesc":
                                if (nextTagElement.Cells[1].Value != null)
                                {
                                    if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                        nextTagElement.Cells[1].Value = null;
                                }
                                break;
                            case "SalesOrPurchasePrice":
                                if (nextTagElement.Cells[1].Value != null)
                                {
                                    if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                        nextTagElement.Cells[1].Value = null;
                                }
                                break;
                            case "SalesOrPurchasePricePercent":
                                if (nextTagElement.Cells[1].Value != null)
                                {
                                    if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                        nextTagElement.Cells[1].Value = null;
                                }
                                break;
                            case "SalesOrPurchaseAccountFullName":
                                if (nextTagElement.Cells[1].Value != null)
                                {
                                    if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                        nextTagElement.Cells[1].Value = null;
                                }
                                break;
                            case "SalesAndPurchaseSalesDesc":
                                if (nextTagElement.Cells[1].Value != null)
                                {
                                    if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                        nextTagElement.Cells[1].Value = null;
                                }
                                break;
                            case "SalesAndPurchaseSalesPrice":
                                if (nextTagElement.Cells[1].Value != null)
                                {
                                    if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                        nextTagElement.Cells[1].Value = null;
                                }
                                break;
                            case "SalesAndPurchaseIncomeAccountFullName":
                                if (nextTagElement.Cells[1].Value != null)
                                {
                                    if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                        nextTagElement.Cells[1].Value = null;
                                }
                                break;
                            case "SalesAndPurchasePurchaseDesc":
                                if (nextTagElement.Cells[1].Value != null)
                                {
                                    if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                        nextTagElement.Cells[1].Value = null;
                                }
                                break;
                            case "SalesAndPurchasePurchaseCost":
                                if (nextTagElement.Cells[1].Value != null)
                                {
                                    if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                        nextTagElement.Cells[1].Value = null;
                                }
                                break;
                            case "SalesAndPurchasePurchaseTaxCodeFullName":
                                if (nextTagElement.Cells[1].Value != null)
                                {
                                    if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                        nextTagElement.Cells[1].Value = null;
                                }
                                break;
                            case "SalesAndPurchaseExpenseAccountFullName":
                                if (nextTagElement.Cells[1].Value != null)
                                {
                                    if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                        nextTagElement.Cells[1].Value = null;
                                }
                                break;
                            case "SalesAndPurchasePrefVendorFullName":
                                if (nextTagElement.Cells[1].Value != null)
                                {
                                    if (nextTagElement.Cells[1].Value.ToString() == "<None>" || nextTagElement.Cells[1].Value.ToString() == string.Empty)
                                        nextTagElement.Cells[1].Value = null;
                                }
                                break;
                        }

                        // The same constant-over-column rule as in edit mode applies, so a
                        // non-empty constant leaves Mappings with an empty string for that tag.
                        if (nextTagElement.Cells[2].Value != null)
                        {
                            if (nextTagElement.Cells[2].Value.ToString() != string.Empty)
                            {
                                nextTagElement.Cells[1].Value = null;
                            }

                        }
                        objUserMapping.Mappings.Set(nextTagElement.Cells[0].Value.ToString(), nextTagElement.Cells[1].Value == null ? string.Empty : nextTagElement.Cells[1].Value.ToString());
                        objUserMapping.ConstantMappings.Set(nextTagElement.Cells[0].Value.ToString(), nextTagElement.Cells[2].Value == null ? string.Empty : nextTagElement.Cells[2].Value.ToString());
                        objUserMapping.FunctionMappings.Set(nextTagElement.Cells[0].Value.ToString(), nextTagElement.Cells[3].Value == null ||
                            nextTagElement.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : nextTagElement.Cells[3].Value.ToString());

                        // Rows count as mapped by the same null test as in edit mode. The markers
                        // set below feed the same group and price checks.
                        if (nextTagElement.Cells[1].Value == null && nextTagElement.Cells[2].Value == null)
                        {
                            BeforeMappingNameString += "0";

                        }

                        else
                        {
                            BeforeMappingNameString += "1";

                            switch (nextTagElement.Cells[0].Value.ToString())
                            {
                                case "SalesOrPurchaseDesc":
                                    SalesOrPurchaseDescIndex = 1;
                                    break;
                                case "SalesOrPurchasePrice":
                                    SalesOrPurchasePriceIndex = 1;
                                    break;
                                case "SalesOrPurchasePricePercent":
                                    SalesOrPurchasePricePercentIndex = 1;
                                    break;
                                case "SalesOrPurchaseAccountFullName":
                                    SalesOrPurchaseAccountFullNameIndex = 1;
                                    break;
                                case "SalesAndPurchaseSalesDesc":
                                    SalesAndPurchaseSalesDescIndex = 1;
                                    break;
                                case "SalesAndPurchaseSalesPrice":
                                    SalesAndPurchaseSalesPriceIndex = 1;
                                    break;
                                case "SalesAndPurchaseIncomeAccountFullName":
                                    SalesAndPurchaseIncomeAccountFullNameIndex = 1;
                                    break;
                                case "SalesAndPurchasePurchaseDesc":
                                    SalesAndPurchasePurchaseDescIndex = 1;
                                    break;
                                case "SalesAndPurchasePurchaseCost":
                                    SalesAndPurchasePurchaseCostIndex = 1;
                                    break;
                                case "SalesAndPurchasePurchaseTaxCodeFullName":
                                    SalesAndPurchasePurchaseTaxCodeFullNameIndex = 1;
                                    break;
                                case "SalesAndPurchaseExpenseAccountFullName":
                                    SalesAndPurchaseExpenseAccountFullNameIndex = 1;
                                    break;
                                case "SalesAndPurchasePrefVendorFullName":
                                    SalesAndPurchasePrefVendorFullNameIndex = 1;
                                    break;
                            }
                        }

                    }

                    // When no row is mapped, the final else shows a message and returns without
                    // saving or changing the shared selection.
                    if (BeforeMappingNameString.Contains("1"))
                    {

                        bool SalesOrPurchaseFlag = true;
                        bool SalesOrPurchasePriceFlag = true;

                        if (SalesOrPurchaseDescIndex == 1 || SalesOrPurchasePriceIndex == 1 || SalesOrPurchasePricePercentIndex == 1 || SalesOrPurchaseAccountFullNameIndex == 1)
                        {
                            if (
                                SalesAndPurchaseSalesDescIndex == 1 ||
                                SalesAndPurchaseSalesPriceIndex == 1 ||
                                SalesAndPurchaseIncomeAccountFullNameIndex == 1 ||
                                SalesAndPurchasePurchaseDescIndex == 1 ||
                                SalesAndPurchasePurchaseCostIndex == 1 ||
                                SalesAndPurchasePurchaseTaxCodeFullNameIndex == 1 ||
                                SalesAndPurchaseExpenseAccountFullNameIndex == 1 ||
                                SalesAndPurchasePrefVendorFullNameIndex == 1
                                )
                            {
                                SalesOrPurchaseFlag = false;
                            }
                        }

                        if (SalesOrPurchasePriceIndex == 1 && SalesOrPurchasePricePercentIndex == 1)
                            SalesOrPurchasePriceFlag = false;

                        // Every new-mode save branch repeats the same steps: make the new mapping
                        // the shared selection, reject a blank or duplicate name, then save and
                        // list the name.
                        if (!SalesOrPurchaseFlag)
                        {
                            string message = "This Item Other charge mapping contains invalid mapping fields .Please either select SalesOrPurchase or SalesAndPurchase.If you have not selected SalesOrPurchase then select SalesAndPurchase. If you click Ignore it will proceed without changing mapping.";
                            DialogResult dialogResult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);

                            if (Convert.ToString(dialogResult) == "Cancel")
                            {
                                return;
                            }
                            if (Convert.ToString(dialogResult) == "Ignore")
                            {
                                if (!SalesOrPurchasePriceFlag)
                                {
                                    message = "This Item Other charge mapping contains invalid mapping fields .Please either select SalesOrPurchasePrice or SalesOrPurchasePricePercent.If you have not selected SalesOrPurchasePrice then select SalesOrPurchasePricePercent. If you click Ignore it will proceed without changing mapping.";
                                    dialogResult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);

                                    if (Convert.ToString(dialogResult) == "Cancel")
                                    {
                                        return;
                                    }
                                    if (Convert.ToString(dialogResult) == "Ignore")
                                    {
                                        // The new mapping becomes the shared selection before the
                                        // name checks. It therefore stays selected even when a
                                        // check below returns without saving.
                                        CommonUtilities.GetInstance().SelectedMapping = objUserMapping;


                                        // A name that trims to empty shows a warning looked up by
                                        // code and moves focus to the name box. The grid values
                                        // already written into the object are kept only in memory.
                                        if (textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                                        {
                                            MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG017"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            textBoxMappingName.Focus();
                                            return;
                                        }
                                        // Names are compared lower-cased and trimmed on both
                                        // sides, so ' Charges ' clashes with 'charges'. The scan
                                        // stops at the first null entry, so entries after a null
                                        // slot are not compared.
                                        if (MappingsList != null)
                                        {
                                            for (int i = 0; i < MappingsList.Length; i++)
                                            {
                                                if (MappingsList[i] == null)
                                                    break;

                                                if (MappingsList[i].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                                {
                                                    MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG026"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    return;
                                                }
                                            }
                                        }

                                        // Save runs only after both name checks pass. The success
                                        // message uses the mapping's Name, which was taken from
                                        // the name box before the grid pass.
                                        objUserMapping.Save();
                                        flag = true;
                                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                                        MessageBox.Show(string.Format(MessageCodes.GetValue("ZaldaBex MSG007"), objUserMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }
                                }
                                else
                                {
                                    // Only the group rule was broken and Ignore was chosen, so the
                                    // name checks and the save follow directly.
                                    CommonUtilities.GetInstance().SelectedMapping = objUserMapping;


                                    if (textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG017"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        textBoxMappingName.Focus();
                                        return;
                                    }
                                    if (MappingsList != null)
                                    {
                                        for (int i = 0; i < MappingsList.Length; i++)
                                        {
                                            if (MappingsList[i] == null)
                                                break;

                                            if (MappingsList[i].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                            {
                                                MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG026"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                return;
                                            }
                                        }
                                    }

                                    objUserMapping.Save();
                                    flag = true;
                                    comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                                    MessageBox.Show(string.Format(MessageCodes.GetValue("ZaldaBex MSG007"), objUserMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                            }
                        }
                        else if (!SalesOrPurchasePriceFlag)
                        {
                            // Only the price rule was broken. One Ignore leads to the name checks
                            // and the save, and Cancel returns with nothing saved.
                            string message = "This Item Other charge mapping contains invalid mapping fields .Please either select SalesOrPurchasePrice or SalesOrPurchasePricePercent.If you have not selected SalesOrPurchasePrice then select SalesOrPurchasePricePercent. If you click Ignore it will proceed without changing mapping.";
                            DialogResult dialogResult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);

                            if (Convert.ToString(dialogResult) == "Cancel")
                            {
                                return;
                            }
                            if (Convert.ToString(dialogResult) == "Ignore")
                            {
                                CommonUtilities.GetInstance().SelectedMapping = objUserMapping;


                                if (textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                                {
                                    MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG017"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    textBoxMappingName.Focus();
                                    return;
                                }
                                if (MappingsList != null)
                                {
                                    for (int i = 0; i < MappingsList.Length; i++)
                                    {
                                        if (MappingsList[i] == null)
                                            break;

                                        if (MappingsList[i].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                        {
                                            MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG026"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            return;
                                        }
                                    }
                                }

                                objUserMapping.Save();
                                flag = true;
                                comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                                MessageBox.Show(string.Format(MessageCodes.GetValue("ZaldaBex MSG007"), objUserMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            // No rule is broken, so the name checks and the save run without a
                            // prompt.
                            CommonUtilities.GetInstance().SelectedMapping = objUserMapping;


                            if (textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                            {
                                MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG017"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                textBoxMappingName.Focus();
                                return;
                            }
                            if (MappingsList != null)
                            {
                                for (int i = 0; i < MappingsList.Length; i++)
                                {
                                    if (MappingsList[i] == null)
                                        break;

                                    if (MappingsList[i].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG026"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                            }

                            objUserMapping.Save();
                            flag = true;
                            comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                            MessageBox.Show(string.Format(MessageCodes.GetValue("ZaldaBex MSG007"), objUserMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                    }
                    else
                    {
                        // Nothing is mapped in the new grid. The unsaved object is dropped and the
                        // dialog stays open.
                        MessageBox.Show(MessageCodes.GetValue("ZaldaBex MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // New mode closes with OK after any branch that did not return. An answer other
                // than Cancel or Ignore also lands here, without a save.
                DialogResult = DialogResult.OK;
                Close();
            }

        }

    }

}

/*
 * Saves the current mapping grid under a new name, with one method for item other charges and one
 * for item payments. Both methods first refuse the save when the first combo entry is selected and
 * the name box is hidden. They then ask for a name through MessageMapping and, when sheet columns
 * and a selected mapping are available, check that each mapped column exists in TestSheetName.
 * Next they walk the grid rows, cleaning each row's cells in place and writing them into a new
 * UserMappings. The other-charge method also flags which pricing fields are mapped and warns about
 * clashing combinations. A save needs at least one mapped row and a name not already in
 * MappingsList, and it ends by setting flag and adding the name to the combo box.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using BriveVel;
using System.Collections.ObjectModel;
namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// Saves the grid as a new other-charge mapping. Row cells are cleaned in place in the
        /// grid, so the grid keeps that cleanup even when the method later returns without saving.
        /// Besides filling the UserMappings, it sets a 0/1 flag for each pricing field. These flags
        /// reject a mapping that mixes SalesOrPurchase and SalesAndPurchase fields, or that maps
        /// both SalesOrPurchasePrice and SalesOrPurchasePricePercent, unless the user picks Ignore
        /// on the warning.
        /// </summary>
        protected void SaveAsItemOtherChargeMapping()
        {
            // Gets one character per grid row: "1" when the row has a column or a constant, "0"
            // otherwise. For three rows where only the second is mapped, it ends as "010". Later
            // code only checks whether it contains a "1".
            string strMapped = string.Empty;
            // Each of these twelve flags becomes 1 when its like-named row is mapped, and they
            // feed the group checks after the row loop.
            int SalesOrPurchaseDesc = 0;
            int SalesOrPurchasePrice = 0;
            int SalesOrPurchasePricePercent = 0;
            int SalesOrPurchaseAccountFullName = 0;
            int SalesAndPurchaseSalesDesc = 0;
            int SalesAndPurchaseSalesPrice = 0;
            int SalesAndPurchaseIncomeAccountFullName = 0;
            int SalesAndPurchasePurchaseDesc = 0;
            int SalesAndPurchasePurchaseCost = 0;
            int SalesAndPurchasePurchaseTaxCodeFullName = 0;
            int SalesAndPurchaseExpenseAccountFullName = 0;
            int SalesAndPurchasePrefVendorFullName = 0;

            #region CheckDefaultMapping

            // Blocks the save when the first combo entry is selected and the name text box is
            // hidden. It shows a MessageCodes error, and nothing else changes.
            if (this.comboBoxMappingNames.SelectedIndex == 0 && !this.textBoxMappingName.Visible)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            #endregion
            // The dialog supplies the new name through mapName. Any result other than OK ends the
            // method with nothing saved.
            MessageMapping mapping = new MessageMapping();
            DialogResult result = mapping.ShowDialog();
            if (result == DialogResult.OK)
            {
                string name = mapping.mapName;
                // The selected mapping, if any, serves as the base: its Mappings collection and
                // MappingType are copied into the new object below.
                UserMappings oUserMapsRef = CommonUtilities.GetInstance().SelectedMapping;
                UserMappings oUserMaps = new UserMappings();
                BriveVel.ExcellUtility oExcelLUtility = BriveVel.ExcellUtility.GetInstance();
                // Column headers of the sheet TestSheetName, used to confirm that each column
                // named in the grid is present.
                Collection<string> columns = BriveVel.ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                // The column check runs only when both the sheet columns and a selected mapping
                // exist; otherwise the save goes on without it.
                if (columns != null && oUserMapsRef != null)
                {
                    // With an empty grid the loop body never runs, so this stays false and the
                    // warning below fires.
                    bool columnFound = false;
                    // The loop stops at the first mapped column missing from the sheet. That
                    // leaves columnFound false, and the warning below blocks the save.
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        // A row with no column, where GridColumn returns an empty string, counts
                        // as found, so unmapped rows do not block the save.
                        if (GridColumn(i) != string.Empty)
                        {
                            columnFound = columns.Contains(GridColumn(i));
                        }
                        else
                        {
                            columnFound = true;
                        }
                        if (!columnFound)
                            break;
                    }
                    // A missing column stops the method before oUserMaps gets any row values or is
                    // saved.
                    if (!columnFound)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                // The saved name comes from the dialog, not from textBoxMappingName. The text box
                // is only tested for emptiness in New mode, just before saving.
                oUserMaps.Name = mapping.mapName;
                if (oUserMapsRef != null)
                {
                    // The NameValueCollection constructor copies the selected mapping's entries,
                    // so the Set calls below change the copy, not the selected mapping.
                    // ConstantMappings and FunctionMappings are not copied here and keep whatever
                    // the new UserMappings starts with.
                    oUserMaps.Mappings = new System.Collections.Specialized.NameValueCollection(oUserMapsRef.Mappings);
                    oUserMaps.MappingType = oUserMapsRef.MappingType;
                }
                // Cells are used by position, as the three Set calls below show: 0 holds the field
                // name, 1 the source column, 2 a constant value and 3 a function.
                foreach (DataGridViewRow dr in this.dataGridViewMapping.Rows)
                {

                    #region CustCheck

                    // Normalises the column cell per field, turning "<None>" or an empty string
                    // into null so it is stored as empty and counts as unmapped. Fields not listed
                    // in this switch keep their cell as it is.
                    switch (dr.Cells[0].Value.ToString())
                    {
                        // Name is required. With neither a column nor a constant, the user is
                        // warned. Cancel aborts the whole save, while Ignore sets
                        // m_CustomerNameIndex to 1 so later blank Name rows pass without a prompt.
                        // On every path that does not abort, the column cell ends up null.
                        case "Name":
                            if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                            {
                                // m_CustomerNameIndex is not a local, so its value outlives this
                                // call. This method only sets it back to 0 on Cancel, which is
                                // reached only while it is already 0.
                                if (m_CustomerNameIndex == 0)
                                {
                                    string s2 = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult d = CommonUtilities.ShowMappingMessage(s2, MessageBoxIcon.Warning);
                                    // The dialog result is compared by its enum name. A result
                                    // other than Cancel or Ignore falls through, and the row is
                                    // cleared as with Ignore but without setting the index.
                                    if (Convert.ToString(d) == "Cancel")
                                    {
                                        // On Cancel the method returns before any row is stored.
                                        // Rows already visited stay cleaned in the grid.
                                        m_CustomerNameIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    if (Convert.ToString(d) == "Ignore")
                                    {
                                        m_CustomerNameIndex = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                // Clears the cell on every path through this branch, including
                                // when the prompt was skipped because the index was already 1.
                                dr.Cells[1].Value = null;
                            }
                            else if (dr.Cells[2].Value == null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string s2 = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult d = CommonUtilities.ShowMappingMessage(s2, MessageBoxIcon.Warning);
                                        if (Convert.ToString(d) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dr.Cells[1].Value = null;
                                            return;
                                        }
                                        if (Convert.ToString(d) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    dr.Cells[1].Value = null;
                                }
                            }
                            else if (dr.Cells[2].Value.ToString() != string.Empty)
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;
                        // The remaining cases share one rule: a column of "<None>" or an empty
                        // string becomes null. A null cell is left alone.
                        case "IsActive":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ParentFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "IsTaxInclude":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesTaxCodeFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        // The pricing fields are cleaned the same way, which matters because the
                        // group flags below treat a row as mapped based on these cells.
                        case "SalesOrPurchaseDesc":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesOrPurchasePrice":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesOrPurchasePricePercent":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesOrPurchaseAccountFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesAndPurchaseSalesDesc":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesAndPurchaseSalesPrice":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesAndPurchaseIncomeAccountFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesAndPurchasePurchaseDesc":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesAndPurchasePurchaseCost":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesAndPurchasePurchaseTaxCodeFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesAndPurchaseExpenseAccountFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesAndPurchasePrefVendorFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                    }

                    #endregion
                    // For every field, not only Name, a non-empty constant wins over a column, so
                    // no row stores both.
                    if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty)
                    {
                        dr.Cells[1].Value = null;
                    }
                    // NameValueCollection.Set replaces any value copied from the selected mapping
                    // under this field name, so grid values override the base. Null cells are
                    // stored as empty strings.
                    oUserMaps.Mappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                    oUserMaps.ConstantMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                    // A function of "<None>" is stored as an empty string, the same as a missing
                    // one.
                    oUserMaps.FunctionMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dr.Cells[3].Value.ToString());

                    #region For One To Many
                    // Only null counts as unmapped here. A constant cell holding an empty string
                    // is not null, so such a row with no column still adds "1" and sets its flag.
                    if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                    {
                        strMapped += "0";
                    }
                    else
                    {
                        strMapped += "1";
                        // Marks which pricing field this mapped row belongs to. Fields outside the
                        // two groups only add to strMapped.
                        switch (dr.Cells[0].Value.ToString())
                        {
                            case "SalesOrPurchaseDesc":
                                SalesOrPurchaseDesc = 1;
                                break;
                            case "SalesOrPurchasePrice":
                                SalesOrPurchasePrice = 1;
                                break;
                            case "SalesOrPurchasePricePercent":
                                SalesOrPurchasePricePercent = 1;
                                break;
                            case "SalesOrPurchaseAccountFullName":
                                SalesOrPurchaseAccountFullName = 1;
                                break;
                            case "SalesAndPurchaseSalesDesc":
                                SalesAndPurchaseSalesDesc = 1;
                                break;
                            case "SalesAndPurchaseSalesPrice":
                                SalesAndPurchaseSalesPrice = 1;
                                break;
                            case "SalesAndPurchaseIncomeAccountFullName":
                                SalesAndPurchaseIncomeAccountFullName = 1;
                                break;
                            case "SalesAndPurchasePurchaseDesc":
                                SalesAndPurchasePurchaseDesc = 1;
                                break;
                            case "SalesAndPurchasePurchaseCost":
                                SalesAndPurchasePurchaseCost = 1;
                                break;
                            case "SalesAndPurchasePurchaseTaxCodeFullName":
                                SalesAndPurchasePurchaseTaxCodeFullName = 1;
                                break;
                            case "SalesAndPurchaseExpenseAccountFullName":
                                SalesAndPurchaseExpenseAccountFullName = 1;
                                break;
                            case "SalesAndPurchasePrefVendorFullName":
                                SalesAndPurchasePrefVendorFullName = 1;
                                break;
                        }
                    }
                    #endregion
                }

                #region OneToManyNew

                // Warning texts for the dialogs below: the first is shown when both groups are
                // mixed. The second is shown when the user ignores that and the two price fields
                // also clash. The third is shown for a price clash alone.
                string sof = "This Item Other Charge mapping contains invalid mapping fields .Please either select SalesOrPurchase or SalesAndPurchase." +
                                  "If you have not selected SalesOrPurchase then select SalesAndPurchase. If you click Ignore it will proceed without changing mapping.";
                string salespursp = "This Item Other Charge mapping contains invalid mapping fields .Please either select SalesOrPurchasePrice or SalesOrPurchasePricePercent." +
                              "If you have not selected SalesOrPurchasePrice then select SalesOrPurchasePricePercent. If you click Ignore it will proceed without changing mapping.";
                string salesPriceOrPercent = "This Item Other charge mapping contains invalid mapping fields .Please either select SalesOrPurchasePrice or SalesOrPurchasePricePercent." +
                              "If you have not selected SalesOrPurchasePrice then select SalesOrPurchasePricePercent. If you click Ignore it will proceed without changing mapping.";

                // Without any mapped row nothing is saved, and an information message is shown
                // instead.
                if (strMapped.Contains("1"))
                {
                    // groupsValid goes false when at least one SalesOrPurchase field and at least
                    // one SalesAndPurchase field are both mapped. flags goes false when both the
                    // price and the price percent are mapped. For example, mapping
                    // SalesOrPurchasePrice and SalesAndPurchaseSalesDesc gives groupsValid false
                    // and flags true.
                    bool groupsValid = true, flags = true;

                    if (SalesOrPurchaseDesc == 1 || SalesOrPurchasePrice == 1 || SalesOrPurchasePricePercent == 1 || SalesOrPurchaseAccountFullName == 1)
                    {
                        if (SalesAndPurchaseSalesDesc == 1 || SalesAndPurchaseSalesPrice == 1 || SalesAndPurchaseIncomeAccountFullName == 1 || SalesAndPurchasePurchaseDesc == 1 ||
                                     SalesAndPurchasePurchaseCost == 1 || SalesAndPurchasePurchaseTaxCodeFullName == 1 || SalesAndPurchaseExpenseAccountFullName == 1 || SalesAndPurchasePrefVendorFullName == 1)
                        {
                            groupsValid = false;
                        }
                    }
                    if (SalesOrPurchasePrice == 1 && SalesOrPurchasePricePercent == 1)
                    {
                        flags = false;
                    }
                    // The group warning comes first, and only Ignore on it leads on to the price
                    // check. Cancel, or any other result on either warning, returns without
                    // saving. Each path that gets past the warnings ends in the same save
                    // sequence.
                    if (!groupsValid)
                    {
                        DialogResult da = CommonUtilities.ShowMappingMessage(sof, MessageBoxIcon.Warning);
                        if (Convert.ToString(da) == "Cancel")
                        {
                            return;
                        }
                        if (Convert.ToString(da) == "Ignore")
                        {
                            // After Ignore, a price clash raises a second warning. Without a
                            // clash, the method goes straight to the save sequence in the else
                            // branch.
                            if (flags == false)
                            {
                                da = CommonUtilities.ShowMappingMessage(salespursp, MessageBoxIcon.Warning);
                                if (Convert.ToString(da) == "Cancel")
                                {
                                    return;
                                }
                                if (Convert.ToString(da) == "Ignore")
                                {
                                    // In New mode the name text box must hold text, even though
                                    // the saved name comes from the dialog.
                                    if (m_Mode == MappingMode.New && this.textBoxMappingName.Text.Trim() == string.Empty)
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                    // Compares names case-insensitively and after trimming. The
                                    // scan stops at the first null entry, so MappingsList is read
                                    // only from its start up to that entry.
                                    if (MappingsList != null)
                                    {
                                        for (int i = 0; i < MappingsList.Length; i++)
                                        {
                                            if (MappingsList[i] == null)
                                                break;
                                            if (MappingsList[i].ToString().ToLower().Trim() == name.ToLower().Trim())
                                            {
                                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                return;
                                            }
                                        }
                                    }
                                    // Records the current import type on the mapping before Save
                                    // writes it.
                                    oUserMaps.ImType = BriveVel.CommonUtilities.GetInstance().SelectedImportType.ToString();
                                    oUserMaps.Save();
                                    // flag is set only after Save returns, and then the new name
                                    // is added to the combo box list.
                                    flag = true;
                                    this.comboBoxMappingNames.Items.Add(oUserMaps.Name);
                                    // The success text from MessageCodes is used as a format
                                    // string, with the mapping name filling {0}.
                                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), oUserMaps.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }
                                else
                                    return;

                            }
                            else
                            {
                                // Same save sequence as above, reached when the groups clash, the
                                // user chose Ignore and the two price fields do not clash.
                                if (m_Mode == MappingMode.New && this.textBoxMappingName.Text.Trim() == string.Empty)
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                                if (MappingsList != null)
                                {
                                    for (int i = 0; i < MappingsList.Length; i++)
                                    {
                                        if (MappingsList[i] == null)
                                            break;
                                        if (MappingsList[i].ToString().ToLower().Trim() == name.ToLower().Trim())
                                        {
                                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            return;
                                        }
                                    }
                                }
                                oUserMaps.ImType = BriveVel.CommonUtilities.GetInstance().SelectedImportType.ToString();
                                oUserMaps.Save();
                                flag = true;
                                this.comboBoxMappingNames.Items.Add(oUserMaps.Name);
                                MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), oUserMaps.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }

                        }
                        else
                            return;
                    }
                    else
                    {
                        // The groups are consistent, so only the price and price-percent clash can
                        // still stop the save here.
                        if (flags == false)
                        {
                            // Cancel returns at once; Ignore saves despite the clash; any other
                            // result returns without saving.
                            DialogResult da = CommonUtilities.ShowMappingMessage(salesPriceOrPercent, MessageBoxIcon.Warning);
                            if (Convert.ToString(da) == "Cancel")
                            {
                                return;
                            }
                            if (Convert.ToString(da) == "Ignore")
                            {
                                if (m_Mode == MappingMode.New && this.textBoxMappingName.Text.Trim() == string.Empty)
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                                if (MappingsList != null)
                                {
                                    for (int i = 0; i < MappingsList.Length; i++)
                                    {
                                        if (MappingsList[i] == null)
                                            break;
                                        if (MappingsList[i].ToString().ToLower().Trim() == name.ToLower().Trim())
                                        {
                                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            return;
                                        }
                                    }
                                }
                                oUserMaps.ImType = BriveVel.CommonUtilities.GetInstance().SelectedImportType.ToString();
                                oUserMaps.Save();
                                flag = true;
                                this.comboBoxMappingNames.Items.Add(oUserMaps.Name);
                                MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), oUserMaps.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                            else
                                return;
                        }
                        else
                        {
                            // Neither check failed, so the mapping goes through the name checks
                            // and is saved with no warning.
                            if (m_Mode == MappingMode.New && this.textBoxMappingName.Text.Trim() == string.Empty)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                            if (MappingsList != null)
                            {
                                for (int i = 0; i < MappingsList.Length; i++)
                                {
                                    if (MappingsList[i] == null)
                                        break;
                                    if (MappingsList[i].ToString().ToLower().Trim() == name.ToLower().Trim())
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                            }
                            oUserMaps.ImType = BriveVel.CommonUtilities.GetInstance().SelectedImportType.ToString();
                            oUserMaps.Save();
                            flag = true;
                            this.comboBoxMappingNames.Items.Add(oUserMaps.Name);
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), oUserMaps.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }

                    }
                }
                else
                {
                    // Reached when each row had both its column and its constant null after
                    // cleanup.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
                #endregion
            }

            else
                return;
        }
        /// <summary>
        /// Saves the grid as a new item payment mapping. It follows the same steps as the
        /// other-charge save: the default check, the name dialog, the column check, row cleanup and
        /// the three collections. It has no group validation, so any mapped row is enough to reach
        /// the name checks and the save.
        /// </summary>
        protected void SaveAsItemPaymentMapping()
        {
            // The same 0/1 record per row, where only whether it contains a "1" is checked.
            string strMapped = string.Empty;
            #region CheckDefaultMapping

            if (this.comboBoxMappingNames.SelectedIndex == 0 && !this.textBoxMappingName.Visible)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            #endregion
            MessageMapping mapping = new MessageMapping();
            DialogResult result = mapping.ShowDialog();
            if (result == DialogResult.OK)
            {
                string name = mapping.mapName;
                UserMappings oUserMapsRef = CommonUtilities.GetInstance().SelectedMapping;
                UserMappings oUserMaps = new UserMappings();
                BriveVel.ExcellUtility oExcelLUtility = BriveVel.ExcellUtility.GetInstance();
                Collection<string> columns = BriveVel.ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                // As in the other-charge save, the sheet column check runs only when both the
                // columns and a selected mapping exist.
                if (columns != null && oUserMapsRef != null)
                {
                    // Stops at the first missing column. An empty grid also leaves this false and
                    // blocks the save.
                    bool columnFound = false;
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        if (GridColumn(i) != string.Empty)
                        {
                            columnFound = columns.Contains(GridColumn(i));
                        }
                        else
                        {
                            columnFound = true;
                        }
                        if (!columnFound)
                            break;
                    }
                    if (!columnFound)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                oUserMaps.Name = mapping.mapName;
                if (oUserMapsRef != null)
                {
                    // Copies the selected mapping's column entries, so the Set calls below do not
                    // touch the selected mapping itself.
                    oUserMaps.Mappings = new System.Collections.Specialized.NameValueCollection(oUserMapsRef.Mappings);
                    oUserMaps.MappingType = oUserMapsRef.MappingType;
                }
                foreach (DataGridViewRow dr in this.dataGridViewMapping.Rows)
                {
                    #region CustCheck

                    // Same cleanup as in the other-charge save, applied to the payment fields.
                    switch (dr.Cells[0].Value.ToString())
                    {
                        // Name is required here too, and it shares m_CustomerNameIndex with the
                        // other-charge save. After Ignore in either method, this prompt is skipped
                        // in both.
                        case "Name":
                            if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                            {
                                if (m_CustomerNameIndex == 0)
                                {
                                    string s2 = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult d = CommonUtilities.ShowMappingMessage(s2, MessageBoxIcon.Warning);
                                    if (Convert.ToString(d) == "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        dr.Cells[1].Value = null;
                                        return;
                                    }
                                    if (Convert.ToString(d) == "Ignore")
                                    {
                                        m_CustomerNameIndex = 1;
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                dr.Cells[1].Value = null;
                            }
                            else if (dr.Cells[2].Value == null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string s2 = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult d = CommonUtilities.ShowMappingMessage(s2, MessageBoxIcon.Warning);
                                        if (Convert.ToString(d) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dr.Cells[1].Value = null;
                                            return;
                                        }
                                        if (Convert.ToString(d) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    dr.Cells[1].Value = null;
                                }
                            }
                            else if (dr.Cells[2].Value.ToString() != string.Empty)
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;
                        // Other payment fields: a column of "<None>" or an empty string becomes
                        // null, and a null cell is left alone.
                        case "IsActive":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ItemDesc":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "DepositToAccountFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "PaymentMethodFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }
                            break;
                    }
                    #endregion
                    // A non-empty constant wins over a column, so the row stores only the
                    // constant.
                    if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty)
                    {
                        dr.Cells[1].Value = null;
                    }
                    // Set overrides any value copied from the base mapping, and null cells become
                    // empty strings.
                    oUserMaps.Mappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                    oUserMaps.ConstantMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                    oUserMaps.FunctionMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dr.Cells[3].Value.ToString());

                    // As in the other-charge save, a constant holding an empty string is not null,
                    // so the row counts as mapped.
                    if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                    {
                        strMapped += "0";
                    }
                    else
                    {
                        strMapped += "1";
                    }
                }
                // At least one mapped row is needed; otherwise only the information message below
                // is shown.
                if (strMapped.Contains("1"))
                {
                    // In New mode the name text box must not be blank, even though the saved name
                    // comes from the dialog.
                    if (m_Mode == MappingMode.New && this.textBoxMappingName.Text.Trim() == string.Empty)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // Case-insensitive, trimmed duplicate check that reads MappingsList only up to
                    // its first null entry.
                    if (MappingsList != null)
                    {
                        for (int i = 0; i < MappingsList.Length; i++)
                        {
                            if (MappingsList[i] == null)
                                break;
                            if (MappingsList[i].ToString().ToLower().Trim() == name.ToLower().Trim())
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }
                    // Records the import type, saves, then sets flag and adds the name to the
                    // combo box before confirming with the formatted success message.
                    oUserMaps.ImType = BriveVel.CommonUtilities.GetInstance().SelectedImportType.ToString();
                    oUserMaps.Save();
                    flag = true;
                    this.comboBoxMappingNames.Items.Add(oUserMaps.Name);
                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), oUserMaps.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Each row ended with both its column and its constant null, so nothing is
                    // saved.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
    }
}

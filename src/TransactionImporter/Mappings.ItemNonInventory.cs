/*
 * Validates the item field mapping grid and stores it either as a new named mapping or into the
 * mapping already selected on the shared CommonUtilities instance. Each grid row holds a field
 * name in cell 0, a source column in cell 1, a constant in cell 2 and a function in cell 3. Rows
 * are first normalised. Each row is then written into the Mappings, ConstantMappings and
 * FunctionMappings collections, and marked as mapped or unmapped. Two rules are then checked: the
 * SalesOrPurchase and SalesAndPurchase field groups must not be mixed, and Price and PricePercent
 * must not both be used. New mappings are saved through SaveNewItemNonInventoryMapping. Edited
 * mappings are saved directly. Both paths share m_CustomerNameIndex, the flag field and the
 * mapping name list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using Path = System.IO.Path;

using QBNonInventoryItemCategory=System.Collections.Generic.Dictionary<string, string>;

using BriveVel;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// To save Non Inventory Item 
        /// </summary>
        protected void SaveItemNonInventoryMapping()
        {
            // Gets one character per grid row, in row order: "1" when the row's column or constant
            // cell is not null after normalising, "0" otherwise. For example, rows that are
            // mapped, blank, mapped give "101". Only whether a "1" occurs anywhere is tested, so
            // the order has no effect on the outcome.
            string IsMappingSequenceCorrect = string.Empty;

            #region Valiables
            // Each of these twelve ints stays 0 or becomes 1. The first four are set by the four
            // SalesOrPurchase rows, in the switch that runs after a row is stored, and only when
            // that row counts as mapped.
            int sod = 0;
            int sop = 0;
            int sopp = 0;
            int sopa = 0;

            // These eight are set the same way by the SalesAndPurchase rows. Any one of them at 1
            // together with any of the four above counts as a group conflict.
            int sasd = 0;
            int sasp = 0;
            int sasia = 0;
            int sapd = 0;
            int sapc = 0;
            int sapiptfn = 0;
            int sapeafn = 0;
            int sapvdfn = 0;

            #endregion
            // Outside New mode, the first entry of the name list is refused with an error, and the
            // method returns before any row is read or stored.
            if (m_Mode != MappingMode.New)
            {
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            // In New mode a fresh mapping is built, checked and handed to the save helper. Every
            // exit either returns with the form still open or closes it with OK.
            if (m_Mode == MappingMode.New)
            {
                #region New Mapping
                UserMappings newMapping = new UserMappings();
                if (newMapping != null)
                {
                    // The name is trimmed here. The save helper rejects an empty name and checks
                    // for duplicates against the same trimmed text box value.
                    newMapping.Name = textBoxMappingName.Text.Trim();
                    newMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    newMapping.MappingType = ConnectedSoft;

                    // Cell 0 of every row is read with ToString and no null check, so every row
                    // must carry a field name.
                    foreach (DataGridViewRow mappingRow in dataGridViewMapping.Rows)
                    {
                        switch (mappingRow.Cells[0].Value.ToString())
                        {
                            // Name is the only field whose blank state triggers a warning. A
                            // non-empty constant wins and clears the column. A real column keeps
                            // the row. Anything else falls through to the prompt below.
                            case "Name":
                                if (mappingRow.Cells[1].Value != null || mappingRow.Cells[2].Value != null)
                                {
                                    // Break only leaves the switch; the code after it still stores
                                    // this row, now with the constant and an empty column.
                                    if (mappingRow.Cells[2].Value != null && mappingRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        mappingRow.Cells[1].Value = null;
                                        break;
                                    }
                                    // A column other than "<None>" or empty is kept, so the row is
                                    // stored and counted as mapped.
                                    if (mappingRow.Cells[1].Value != null && mappingRow.Cells[1].Value.ToString() != "<None>" && mappingRow.Cells[1].Value.ToString() != string.Empty)
                                    {
                                        break;
                                    }
                                }
                                // A value of 0 means the blank-Name warning has not been ignored.
                                // Because this is a field, an Ignore sets it to 1 and the prompt
                                // is skipped in later saves on this form, until a Cancel puts it
                                // back to 0.
                                if (m_CustomerNameIndex == 0)
                                {
                                    string message = "This  Name mapping can not left blank or None."
                                                     + "If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult dr = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);

                                    // The dialog result is compared by its enum name text. Cancel
                                    // returns with nothing saved and the form still open.
                                    if (Convert.ToString(dr) == "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        mappingRow.Cells[1].Value = null;
                                        return;
                                    }
                                    // After Ignore the Name row is stored with an empty column,
                                    // and it counts as unmapped unless its constant cell is
                                    // non-null.
                                    if (Convert.ToString(dr) == "Ignore")
                                    {
                                        m_CustomerNameIndex = 1;
                                        mappingRow.Cells[1].Value = null;
                                    }
                                }
                                // Reached for every Name row that has neither a real column nor a
                                // non-empty constant, even when the prompt was skipped. This means
                                // a "<None>" choice is stored as an empty string.
                                mappingRow.Cells[1].Value = null;
                                break;

                            // These fields are optional. A column of "<None>" or empty becomes
                            // null, so the row counts as unmapped unless it has a non-null
                            // constant.
                            case "IsActive":
                            case "ParentFullName":
                            case "ManufacturerPartNumber":
                            case "UnitOfMeasureSetFullName":
                            case "IsTaxInclude":
                            case "SalesTaxCodeFullName":
                            case "SalesOrPurchaseDesc":
                            case "SalesOrPurchasePrice":
                            case "SalesOrPurchasePricePercent":
                            case "SalesOrPurchaseAccountFullName":
                            case "SalesAndPurchaseSalesDesc":
                            case "SalesAndPurchaseSalesPrice":
                            case "SalesAndPurchaseIncomeAccountFullName":
                            case "SalesAndPurchasePurchaseDesc":
                            case "SalesAndPurchasePurchaseCost":
                            case "SalesAndPurchasePurchaseTaxCodeFullName":
                            case "SalesAndPurchaseExpenseAccountFullName":
                            case "SalesAndPurchasePrefVendorFullName":
                                if (mappingRow.Cells[1].Value != null)
                                {
                                    if (mappingRow.Cells[1].Value.ToString() == "<None>"
                                        || mappingRow.Cells[1].Value.ToString() == string.Empty)
                                        mappingRow.Cells[1].Value = null;
                                }
                                break;

                            // Rows with any other field name are not normalised. Their cell 1 is
                            // stored as it is, so a "<None>" value there is kept and the row
                            // counts as mapped.
                            default:
                                break;
                        }
                        //Setting the Value as Null to enable saving of Mappings
                        if ((mappingRow.Cells[2].Value != null) && (mappingRow.Cells[2].Value.ToString() != string.Empty))
                        {
                            // This applies to every field, not only Name. For example, a row with
                            // column "Price" and constant "10" is stored with an empty column and
                            // the constant "10".
                            mappingRow.Cells[1].Value = null;
                        }
                        // Every row gets a Set call in all three collections, mapped or not, keyed
                        // by its field name. Null cells become empty strings.
                        newMapping.Mappings.Set(mappingRow.Cells[0].Value.ToString(), (mappingRow.Cells[1].Value == null ? string.Empty : mappingRow.Cells[1].Value.ToString()));
                        newMapping.ConstantMappings.Set(mappingRow.Cells[0].Value.ToString(), (mappingRow.Cells[2].Value == null ? string.Empty : mappingRow.Cells[2].Value.ToString()));
                        // A function of "<None>" is stored as an empty string, the same as a null
                        // function cell.
                        newMapping.FunctionMappings.Set(mappingRow.Cells[0].Value.ToString(), (mappingRow.Cells[3].Value == null || (mappingRow.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : mappingRow.Cells[3].Value.ToString()));
                        // Only null in both cells makes a row unmapped, and a constant cell
                        // holding an empty string still counts as mapped. The continue skips the
                        // switch below, so unmapped rows never raise a group flag.
                        if (mappingRow.Cells[1].Value == null && mappingRow.Cells[2].Value == null)
                        {
                            IsMappingSequenceCorrect = IsMappingSequenceCorrect + "0";
                            continue;
                        }
                        else
                        {
                            IsMappingSequenceCorrect = IsMappingSequenceCorrect + "1";
                        }
                        // Raises the flag for each sales group field that reached this point,
                        // meaning it has a column or constant. Fields outside the two groups
                        // change nothing here.
                        switch (mappingRow.Cells[0].Value.ToString())
                        {
                            case "SalesOrPurchaseDesc":
                                sod = 1;
                                break;
                            case "SalesOrPurchasePrice":
                                sop = 1;
                                break;
                            case "SalesOrPurchasePricePercent":
                                sopp = 1;
                                break;
                            case "SalesOrPurchaseAccountFullName":
                                sopa = 1;
                                break;
                            case "SalesAndPurchaseSalesDesc":
                                sasd = 1;
                                break;
                            case "SalesAndPurchaseSalesPrice":
                                sasp = 1;
                                break;
                            case "SalesAndPurchaseIncomeAccountFullName":
                                sasia = 1;
                                break;
                            case "SalesAndPurchasePurchaseDesc":
                                sapd = 1;
                                break;
                            case "SalesAndPurchasePurchaseCost":
                                sapc = 1;
                                break;
                            case "SalesAndPurchasePurchaseTaxCodeFullName":
                                sapiptfn = 1;
                                break;
                            case "SalesAndPurchaseExpenseAccountFullName":
                                sapeafn = 1;
                                break;
                            case "SalesAndPurchasePrefVendorFullName":
                                sapvdfn = 1;
                                break;

                            default:
                                break;
                        }
                    }

                    // With no mapped row at all, the else branch shows the MSG035 message and
                    // returns without saving.
                    if (IsMappingSequenceCorrect.Contains("1"))
                    {
                        // Both start true, meaning no conflict, and are set false when the
                        // matching rule is broken.
                        bool isSalesAndPurchaseselected = true;
                        bool isSorhpPriceOrPricePercentSelected = true;
                        // This conflict needs at least one of the four SalesOrPurchase fields and
                        // at least one of the eight SalesAndPurchase fields. For example,
                        // SalesOrPurchaseDesc mapped to a column and SalesAndPurchaseSalesPrice
                        // given a constant set the two ints at 26 and 32 to 1, which makes the
                        // first bool false.
                        if ((sod == 1 || sop == 1 || sopp == 1 || sopa == 1))
                        {
                            if (sasd == 1 || sasp == 1 || sasia == 1 || sapd == 1 || sapc == 1 || sapiptfn == 1 || sapeafn == 1 || sapvdfn == 1)
                            {
                                isSalesAndPurchaseselected = false;
                            }
                        }
                        // This second rule is broken only when both Price and PricePercent rows
                        // are mapped. Either one alone passes.
                        if (sop == 1 && sopp == 1)
                        {
                            isSorhpPriceOrPricePercentSelected = false;
                        }
                        // The group conflict is asked about first. The price conflict is only
                        // raised after the user chose Ignore on the first warning.
                        if (!isSalesAndPurchaseselected)
                        {
                            string message = "This Item Non Inventory mapping contains invalid mapping fields ."
                                             + "Please either select SalesOrPurchase or SalesAndPurchase."
                                             + "If you have not selected SalesOrPurchase then select SalesAndPurchase. "
                                             + "If you click Ignore it will proceed without changing mapping.";
                            DialogResult dr1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                            // Cancel leaves the form open with nothing saved, and the new mapping
                            // object is dropped.
                            if (Convert.ToString(dr1) == "Cancel")
                            {
                                return;
                            }
                            if (Convert.ToString(dr1) == "Ignore")
                            {
                                // When both rules are broken, the user must choose Ignore twice
                                // before the mapping is saved.
                                if (!isSorhpPriceOrPricePercentSelected)
                                {
                                    message = "This Item Non Inventory mapping contains invalid mapping fields ."
                                              + "Please either select SalesOrPurchasePrice or SalesOrPurchasePricePercent."
                                              + "If you have not selected SalesOrPurchasePrice then select SalesOrPurchasePricePercent. "
                                              + "If you click Ignore it will proceed without changing mapping.";
                                    dr1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dr1) == "Cancel")
                                    {
                                        return;
                                    }
                                    if (Convert.ToString(dr1) == "Ignore")
                                    {
                                        // False is passed after a group conflict was ignored. The
                                        // helper then refuses a name that already exists instead
                                        // of taking its replace path. A false return keeps the
                                        // form open.
                                        if (!SaveNewItemNonInventoryMapping(newMapping, false))
                                            return;
                                    }
                                }
                                else
                                {
                                    // Only the group conflict was present and ignored, so the save
                                    // uses the same non-replacing mode.
                                    if (!SaveNewItemNonInventoryMapping(newMapping, false))
                                        return;
                                }
                            }
                        }
                        else if (!isSorhpPriceOrPricePercentSelected)
                        {
                            // Only the price rule is broken. Ignore saves with replaceExisting
                            // true.
                            string message = "This Item Non Inventory mapping contains invalid mapping fields ."
                                             + "Please either select SalesOrPurchasePrice or SalesOrPurchasePricePercent."
                                             + "If you have not selected SalesOrPurchasePrice then select SalesOrPurchasePricePercent. "
                                             + "If you click Ignore it will proceed without changing mapping.";
                            DialogResult dr1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                            if (Convert.ToString(dr1) == "Cancel")
                            {
                                return;
                            }
                            if (Convert.ToString(dr1) == "Ignore")
                            {
                                // True lets the helper call Remove on a matching name when del is
                                // enabled, instead of refusing it.
                                if (!SaveNewItemNonInventoryMapping(newMapping, true))
                                    return;
                            }
                        }
                        else
                        {
                            // Neither rule is broken, so the mapping is saved with replaceExisting
                            // true.
                            if (!SaveNewItemNonInventoryMapping(newMapping, true))
                                return;
                        }
                    }
                    else
                    {
                        // MSG035 is shown when every row was unmapped. The form stays open so the
                        // user can map at least one field.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // On the save paths the helper has already placed newMapping in
                // CommonUtilities.SelectedMapping before the form closes with OK.
                DialogResult = DialogResult.OK;
                this.Close();
                return;
                #endregion
            }

            // Edit mode changes the object held as SelectedMapping through the Set calls below,
            // and saves that same object.
            UserMappings objMappings = CommonUtilities.GetInstance().SelectedMapping;
            // With no selected mapping there is nothing to update, so the form closes with OK and
            // nothing is saved.
            if (objMappings == null)
            {
                DialogResult = DialogResult.OK;
                this.Close();
                return;
            }
            GetInstance();
            ExcellUtility objExcel = ExcellUtility.GetInstance();
            // Column names come from the test sheet. Each column chosen in the grid must still
            // exist there before the mapping is updated.
            Collection<string> columnNames = objExcel.GetColumnNames(TestSheetName);
            // If the sheet returns no column list, the column check is skipped and saving goes on.
            if (columnNames != null && objMappings != null)
            {
                // With an empty grid the loop never runs and flag stays false, so the missing
                // column warning is shown even though no column was chosen.
                bool flag = false;
                // The check uses the columns chosen in the grid, which the loop below stores.
                // Unmapped rows pass. The loop stops at the first column that is missing from the
                // sheet.
                for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                {
                    if (GridColumn(i) != string.Empty)
                        flag = columnNames.Contains(GridColumn(i));
                    else
                        flag = true;

                    if (!flag)
                        break;
                }
                // For example, a row choosing "Qty" on a sheet whose columns are "Name" and
                // "Price" ends the loop with flag false. The warning then shows and the method
                // returns before any Set call changes the selected mapping.
                if (!flag)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            // Set false only by Cancel on a conflict warning. The method then returns at the check
            // near the end, which keeps the form open.
            bool IsSuccess = true;
            // Applies the same row rules as New mode, but writes straight into objMappings. The
            // Set calls run before the rules are checked, so a later Cancel or MSG035 return
            // leaves the new values on the selected mapping object without Save being called.
            foreach (DataGridViewRow mappingRow in dataGridViewMapping.Rows)
            {
                switch (mappingRow.Cells[0].Value.ToString())
                {
                    #region "Case Name"
                    // The Name rules are the same as in New mode. m_CustomerNameIndex is shared
                    // with that path, so an earlier Ignore there also suppresses this prompt.
                    case "Name":
                        if (mappingRow.Cells[1].Value != null || mappingRow.Cells[2].Value != null)
                        {
                            if (mappingRow.Cells[2].Value != null && mappingRow.Cells[2].Value.ToString() != string.Empty)
                            {
                                mappingRow.Cells[1].Value = null;
                                break;
                            }
                            if (mappingRow.Cells[1].Value != null && mappingRow.Cells[1].Value.ToString() != "<None>" && mappingRow.Cells[1].Value.ToString() != string.Empty)
                            {
                                break;
                            }
                        }
                        if (m_CustomerNameIndex == 0)
                        {
                            string message = "This  Name mapping can not left blank or None."
                                             + "If you click Ignore it will proceed without adding this field in mapping.";
                            DialogResult dr = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);

                            if (Convert.ToString(dr) == "Cancel")
                            {
                                m_CustomerNameIndex = 0;
                                mappingRow.Cells[1].Value = null;
                                // This return happens part way through the loop. Rows above Name
                                // in the grid have already had their Set calls on objMappings.
                                return;
                            }
                            if (Convert.ToString(dr) == "Ignore")
                            {
                                m_CustomerNameIndex = 1;
                                mappingRow.Cells[1].Value = null;
                            }
                        }
                        mappingRow.Cells[1].Value = null;
                        break;

                    #endregion
                    #region Case IsActive
                    //Is Active Mapping
                    case "IsActive":
                        // Each optional field from here to the default case uses the same rule. A
                        // "<None>" or empty column becomes null, so only a non-null constant can
                        // still make the row count as mapped.
                        if (mappingRow.Cells[1].Value != null)
                        {
                            if (mappingRow.Cells[1].Value.ToString() == "<None>"
                                || mappingRow.Cells[1].Value.ToString() == string.Empty)
                                mappingRow.Cells[1].Value = null;
                        }
                        break;
                    #endregion
                    #region Case Parent Mapping
                    // Parent
                    case "ParentFullName":
                        if (mappingRow.Cells[1].Value != null)
                        {
                            if (mappingRow.Cells[1].Value.ToString() == "<None>"
                                || mappingRow.Cells[1].Value.ToString() == string.Empty)
                                mappingRow.Cells[1].Value = null;
                        }
                        break;
                    #endregion
                    #region Case ManufacturerPartNumber Mapping
                    // ManufacturerPartNumber
                    case "ManufacturerPartNumber":
                        if (mappingRow.Cells[1].Value != null)
                        {
                            if (mappingRow.Cells[1].Value.ToString() == "<None>"
                                || mappingRow.Cells[1].Value.ToString() == string.Empty)
                                mappingRow.Cells[1].Value = null;
                        }
                        break;
                    #endregion
                    #region Case UnitOfMeasurementSetRefFull Mapping
                    // UnitOfMeasurementSetRefFull
                    case "UnitOfMeasureSetFullName":
                        if (mappingRow.Cells[1].Value != null)
                        {
                            if (mappingRow.Cells[1].Value.ToString() == "<None>"
                                || mappingRow.Cells[1].Value.ToString() == string.Empty)
                                mappingRow.Cells[1].Value = null;
                        }
                        break;
                    #endregion
                    #region Case IsTaxIncluded Mapping
                    // IsTaxIncluded
                    case "IsTaxInclude":
                        if (mappingRow.Cells[1].Value != null)
                        {
                            if (mappingRow.Cells[1].Value.ToString() == "<None>"
                                || mappingRow.Cells[1].Value.ToString() == string.Empty)
                                mappingRow.Cells[1].Value = null;
                        }
                        break;
                    #endregion
                    #region Case SalesTaxCode Mapping
                    // SalesTaxCode
                    case "SalesTaxCodeFullName":
                        if (mappingRow.Cells[1].Value != null)
                        {
                            if (mappingRow.Cells[1].Value.ToString() == "<None>"
                                || mappingRow.Cells[1].Value.ToString() == string.Empty)
                                mappingRow.Cells[1].Value = null;
                        }
                        break;
                    #endregion

                    #region "Case SalesOrPurchase.Description"
                    case "SalesOrPurchaseDesc":
                        // The four SalesOrPurchase fields start here. Their state after
                        // normalising decides the first four flags and the price rule.
                        if (mappingRow.Cells[1].Value != null)
                        {
                            if (mappingRow.Cells[1].Value.ToString() == "<None>"
                                || mappingRow.Cells[1].Value.ToString() == string.Empty)
                                mappingRow.Cells[1].Value = null;
                        }

                        break;

                    #endregion

                    #region "Case SalesOrPurchase.Price"
                    case "SalesOrPurchasePrice":
                        if (mappingRow.Cells[1].Value != null)
                        {
                            if (mappingRow.Cells[1].Value.ToString() == "<None>"
                                || mappingRow.Cells[1].Value.ToString() == string.Empty)
                                mappingRow.Cells[1].Value = null;
                        }
                        break;

                    #endregion

                    #region "Case SalesOrPurchase.PricePercent"
                    case "SalesOrPurchasePricePercent":
                        if (mappingRow.Cells[1].Value != null)
                        {
                            if (mappingRow.Cells[1].Value.ToString() == "<None>"
                                || mappingRow.Cells[1].Value.ToString() == string.Empty)
                                mappingRow.Cells[1].Value = null;
                        }
                        break;

                    #endregion

                    #region "Case SalesOrPurchase.AccountRef.FullName"
                    case "SalesOrPurchaseAccountFullName":
                        if (mappingRow.Cells[1].Value != null)
                        {
                            if (mappingRow.Cells[1].Value.ToString() == "<None>"
                                || mappingRow.Cells[1].Value.ToString() == string.Empty)
                                mappingRow.Cells[1].Value = null;
                        }

                        break;

                    #endregion

                    #region "SalesAndPurchase.SalesDesc"
                    case "SalesAndPurchaseSalesDesc":
                        // The eight SalesAndPurchase fields start here. Any of them mapped
                        // alongside a SalesOrPurchase field breaks the group rule.
                        if (mappingRow.Cells[1].Value != null)
                        {
                            if (mappingRow.Cells[1].Value.ToString() == "<None>"
                                || mappingRow.Cells[1].Value.ToString() == string.Empty)
                                mappingRow.Cells[1].Value = null;
                        }

                        break;

                    #endregion

                    #region "Case  SalesAndPurchase.SalesPrice"
                    case "SalesAndPurchaseSalesPrice":

                        if (mappingRow.Cells[1].Value != null)
                        {
                            if (mappingRow.Cells[1].Value.ToString() == "<None>"
                                || mappingRow.Cells[1].Value.ToString() == string.Empty)
                                mappingRow.Cells[1].Value = null;
                        }
                        break;

                    #endregion

                    #region "Case SalesAndPurchase.IncomeAccountRef.FullName"
                    case "SalesAndPurchaseIncomeAccountFullName":
                        if (mappingRow.Cells[1].Value != null)
                        {
                            if (mappingRow.Cells[1].Value.ToString() == "<None>"
                                || mappingRow.Cells[1].Value.ToString() == string.Empty)
                                mappingRow.Cells[1].Value = null;
                        }

                        break;
                    #endregion

                    #region "Case SalesAndPurchase.PurchaseDesc"
                    case "SalesAndPurchasePurchaseDesc":
                        if (mappingRow.Cells[1].Value != null)
                        {
                            if (mappingRow.Cells[1].Value.ToString() == "<None>"
                                || mappingRow.Cells[1].Value.ToString() == string.Empty)
                                mappingRow.Cells[1].Value = null;
                        }
                        break;
                    #endregion

                    #region "Case SalesAndPurchase.PurchaseCost"
                    case "SalesAndPurchasePurchaseCost":
                        if (mappingRow.Cells[1].Value != null)
                        {
                            if (mappingRow.Cells[1].Value.ToString() == "<None>"
                                || mappingRow.Cells[1].Value.ToString() == string.Empty)
                                mappingRow.Cells[1].Value = null;
                        }

                        break;
                    #endregion

                    #region "Case SalesAndPurchase.PurchaseTaxCode.FullName"
                    case "SalesAndPurchasePurchaseTaxCodeFullName":
                        if (mappingRow.Cells[1].Value != null)
                        {
                            if (mappingRow.Cells[1].Value.ToString() == "<None>"
                                || mappingRow.Cells[1].Value.ToString() == string.Empty)
                                mappingRow.Cells[1].Value = null;
                        }

                        break;

                    #endregion

                    #region "Case SalesAndPurchase.ExpenseAccountRef.FullName"

                    case "SalesAndPurchaseExpenseAccountFullName":
                        if (mappingRow.Cells[1].Value != null)
                        {
                            if (mappingRow.Cells[1].Value.ToString() == "<None>"
                                || mappingRow.Cells[1].Value.ToString() == string.Empty)
                                mappingRow.Cells[1].Value = null;
                        }

                        break;

                    #endregion

                    #region "Case SalesAndPurchase.PrefVendorRef.FullName"

                    case "SalesAndPurchasePrefVendorFullName":
                        if (mappingRow.Cells[1].Value != null)
                        {
                            if (mappingRow.Cells[1].Value.ToString() == "<None>" || mappingRow.Cells[1].Value.ToString() == string.Empty)
                                mappingRow.Cells[1].Value = null;
                        }

                        break;

                    #endregion

                    #region "Default"

                    default:
                        // As in New mode, other field names keep cell 1 as it is, including
                        // "<None>".
                        break;

                    #endregion
                }
                //////Refurnishing the DataGridView Plus Setting the Value as Null to enable saving of Mappings
                if ((mappingRow.Cells[2].Value != null) && (mappingRow.Cells[2].Value.ToString() != string.Empty))
                {
                    // A non-empty constant clears the column for every field here too, so the
                    // stored row keeps only the constant.
                    mappingRow.Cells[1].Value = null;
                }
                // These calls change the selected mapping object in memory. Nothing is written out
                // until Save is called below.
                objMappings.Mappings.Set(mappingRow.Cells[0].Value.ToString(), (mappingRow.Cells[1].Value == null ? string.Empty : mappingRow.Cells[1].Value.ToString()));
                objMappings.ConstantMappings.Set(mappingRow.Cells[0].Value.ToString(), (mappingRow.Cells[2].Value == null ? string.Empty : mappingRow.Cells[2].Value.ToString()));
                //// To Add FUNCTIONS to MAPPING
                objMappings.FunctionMappings.Set(mappingRow.Cells[0].Value.ToString(), (mappingRow.Cells[3].Value == null || (mappingRow.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : mappingRow.Cells[3].Value.ToString()));
                // A row unmapped after normalising adds "0" and skips the flag switch.
                if (mappingRow.Cells[1].Value == null && mappingRow.Cells[2].Value == null)
                {
                    IsMappingSequenceCorrect = IsMappingSequenceCorrect + "0";
                    continue;
                }
                else
                {
                    IsMappingSequenceCorrect = IsMappingSequenceCorrect + "1";
                }
                // Flags are raised only for mapped rows in the two sales groups, exactly as in New
                // mode.
                switch (mappingRow.Cells[0].Value.ToString())
                {
                    case "SalesOrPurchaseDesc":
                        sod = 1;
                        break;
                    case "SalesOrPurchasePrice":
                        sop = 1;
                        break;
                    case "SalesOrPurchasePricePercent":
                        sopp = 1;
                        break;
                    case "SalesOrPurchaseAccountFullName":
                        sopa = 1;
                        break;
                    case "SalesAndPurchaseSalesDesc":
                        sasd = 1;
                        break;
                    case "SalesAndPurchaseSalesPrice":
                        sasp = 1;
                        break;
                    case "SalesAndPurchaseIncomeAccountFullName":
                        sasia = 1;
                        break;
                    case "SalesAndPurchasePurchaseDesc":
                        sapd = 1;
                        break;
                    case "SalesAndPurchasePurchaseCost":
                        sapc = 1;
                        break;
                    case "SalesAndPurchasePurchaseTaxCodeFullName":
                        sapiptfn = 1;
                        break;
                    case "SalesAndPurchaseExpenseAccountFullName":
                        sapeafn = 1;
                        break;
                    case "SalesAndPurchasePrefVendorFullName":
                        sapvdfn = 1;
                        break;

                    default:
                        break;
                }
            }
            // With no mapped row the MSG035 message is shown and the method returns, though the
            // Set calls above have already run.
            if (IsMappingSequenceCorrect.Contains("1"))
            {
                bool isSalesAndPurchaseselected = true;
                bool isSorhpPriceOrPricePercentSelected = true;
                // For example, a constant in SalesOrPurchaseAccountFullName together with a column
                // in SalesAndPurchasePurchaseCost breaks the group rule.
                if ((sod == 1 || sop == 1 || sopp == 1 || sopa == 1))
                {
                    if (sasd == 1 || sasp == 1 || sasia == 1 || sapd == 1 || sapc == 1 || sapiptfn == 1 || sapeafn == 1 || sapvdfn == 1)
                    {
                        isSalesAndPurchaseselected = false;
                    }
                }
                // The price rule applies here just as in New mode.
                if (sop == 1 && sopp == 1)
                {
                    isSorhpPriceOrPricePercentSelected = false;
                }
                if (!isSalesAndPurchaseselected)
                {
                    string message = "This Item Non Inventory mapping contains invalid mapping fields ."
                                     + "Please either select SalesOrPurchase or SalesAndPurchase."
                                     + "If you have not selected SalesOrPurchase then select SalesAndPurchase. "
                                     + "If you click Ignore it will proceed without changing mapping.";
                    // Unlike New mode, Cancel sets IsSuccess instead of returning straight away.
                    // The return happens at the IsSuccess check.
                    DialogResult dr1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                    if (Convert.ToString(dr1) == "Cancel")
                    {
                        IsSuccess = false;
                    }
                    if (Convert.ToString(dr1) == "Ignore")
                    {
                        if (!isSorhpPriceOrPricePercentSelected)
                        {
                            message = "This Item Non Inventory mapping contains invalid mapping fields ."
                                      + "Please either select SalesOrPurchasePrice or SalesOrPurchasePricePercent."
                                      + "If you have not selected SalesOrPurchasePrice then select SalesOrPurchasePricePercent. "
                                      + "If you click Ignore it will proceed without changing mapping.";
                            dr1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                            if (Convert.ToString(dr1) == "Cancel")
                            {
                                IsSuccess = false;
                            }
                            if (Convert.ToString(dr1) == "Ignore")
                            {
                                // Saves the updated object and adds the trimmed text box name to
                                // the name list. The confirmation uses objMappings.Name, which is
                                // not read from the text box here.
                                objMappings.Save();
                                flag = true;
                                comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                                MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), objMappings.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            // Reached after Ignore on the group conflict when the price rule
                            // holds. It saves the same way as the path above.
                            objMappings.Save();
                            flag = true;
                            comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), objMappings.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
                else
                {
                    // With no group conflict, only the price rule can still need a confirmation
                    // before saving.
                    if (!isSorhpPriceOrPricePercentSelected)
                    {
                        string message = "This Item Non Inventory mapping contains invalid mapping fields ."
                                         + "Please either select SalesOrPurchasePrice or SalesOrPurchasePricePercent."
                                         + "If you have not selected SalesOrPurchasePrice then select SalesOrPurchasePricePercent. "
                                         + "If you click Ignore it will proceed without changing mapping.";
                        DialogResult dr1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                        if (Convert.ToString(dr1) == "Cancel")
                        {
                            IsSuccess = false;
                        }
                        if (Convert.ToString(dr1) == "Ignore")
                        {
                            // The price conflict was ignored, so the mapping is saved and
                            // confirmed.
                            objMappings.Save();
                            flag = true;
                            comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), objMappings.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        // Neither rule is broken, so the mapping is saved without any prompt.
                        objMappings.Save();
                        flag = true;
                        // TrimStart, TrimEnd and Trim together give the same text as Trim alone.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), objMappings.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            else
            {
                // MSG035 means no row had a column or constant. The method returns with the form
                // open.
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // A Cancel on any conflict warning ends here, with nothing saved and the form open.
            if (!IsSuccess)
            {
                return;
            }
            // Reached after a save, or after the dialogs ended without a Cancel. The form then
            // closes with OK.
            DialogResult = DialogResult.OK;
            this.Close();
            return;
        }

        /// <summary>
        /// Saves a newly created Non Inventory Item mapping after checking its name.
        /// Returns false when the mapping was not saved and the form has to stay open.
        /// </summary>
        private bool SaveNewItemNonInventoryMapping(UserMappings newMapping, bool replaceExisting)
        {
            // SelectedMapping is set before any check. On a false return the shared instance still
            // points at this unsaved mapping.
            CommonUtilities.GetInstance().SelectedMapping = newMapping;
            // Whitespace-only text such as "   " trims to empty and is refused, and focus moves
            // back to the name box.
            if (textBoxMappingName.Text.Trim() == string.Empty)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxMappingName.Focus();
                return false;
            }
            // When MappingsList is null, no duplicate check is made and the mapping is saved
            // directly.
            if (MappingsList != null)
            {
                // The scan stops at the first null entry, so any names after a null are never
                // compared.
                for (int i = 0; i < MappingsList.Length; i++)
                {
                    if (MappingsList[i] == null)
                        break;

                    // When replaceExisting and del.Enabled are both true, a matching name calls
                    // Remove on newMapping and the scan goes on without refusing. In every other
                    // case a matching name is refused.
                    if (replaceExisting && del.Enabled)
                    {
                        // Names are compared lowercased and trimmed. For example, " Parts " and
                        // "parts" both become "parts" and match.
                        if (MappingsList[i].ToString().ToLower().Trim() == textBoxMappingName.Text.ToLower().Trim())
                            newMapping.Remove();
                    }
                    else if (MappingsList[i].ToString().ToLower().Trim() == textBoxMappingName.Text.ToLower().Trim())
                    {
                        // The duplicate warning returns false, so nothing is saved and the caller
                        // keeps the form open.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
            }
            // Saving sets the flag field, adds the trimmed name to the name list and confirms with
            // newMapping.Name. The true return lets the caller close the form with OK.
            newMapping.Save();
            flag = true;
            comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), newMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return true;
        }
    }
}

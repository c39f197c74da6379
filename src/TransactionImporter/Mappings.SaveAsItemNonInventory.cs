/*
 * Saves the field mapping shown in the grid under a new name that the user types into a
 * MessageMapping dialog. It stops early in several cases: no mapping is selected, the dialog is
 * not confirmed, a chosen column is missing from the test sheet, no field is filled, or the name
 * is already taken. Before saving, it copies the selected mapping's entries and then overwrites
 * each grid row's source column, constant and function. The Sales-or-Purchase and
 * Sales-and-Purchase field groups must not be mixed, and price and price percent must not both be
 * set, unless the user chooses Ignore. It shares m_CustomerNameIndex, flag, MappingsList and the
 * mapping-name combo box with the rest of the form.
 */
using System;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using BriveVel;
namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        #region Custom Methods

        /// <summary>
        /// when Item NonInventory mapping is changed then save it as a new mapping
        /// </summary>
        protected void SaveAsItemNonInventoryMapping()
        {
            #region Variable Declaration
            // Gets one character per grid row: "0" when the row has neither a source column nor a
            // constant, otherwise "1". For example, three rows with only the second one filled
            // give "010". The string is only checked later for whether it contains any "1".
            string strConstantMappingValues = string.Empty;
            // These flags start at 0. Each one becomes 1 when its row has a source column or a
            // constant, and they are read only by the group-conflict checks after the loop.
            int isItemNonInventorySalesOrPurchaseDesc = 0;
            int isItemNonInventorySalesOrPurchasePrice = 0;
            int isItemNonInventorySalesOrPurchasePricePercent = 0;
            int isItemNonInventorySalesOrPurchaseAccountFullName = 0;
            int isItemNonInventorySalesAndPurchaseSalesDesc = 0;
            int isItemNonInventorySalesAndPurchaseSalesPrice = 0;
            int isItemNonInventorySalesAndPurchaseIncomeAccountFullName = 0;
            int isItemNonInventorySalesAndPurchasePurchaseDesc = 0;
            int isItemNonInventorySalesAndPurchasePurchaseCost = 0;
            int isItemNonInventorySalesAndPurchasePurchaseTaxCodeFullName = 0;
            int isItemNonInventorySalesAndPurchaseExpenseAccountFullName = 0;
            int isItemNonInventorySalesAndPurchasePrefVendorFullName = 0;
            #endregion
            #region Code

            // Index 0 in the combo box with the name box hidden means there is no mapping to base
            // the copy on, so the save stops.
            if (comboBoxMappingNames.SelectedIndex == 0 && !textBoxMappingName.Visible)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            MessageMapping messageMapping = new MessageMapping();
            // Any result other than OK, such as closing the dialog, ends the save without changes.
            DialogResult dialogResult = messageMapping.ShowDialog();
            if (dialogResult != DialogResult.OK)
            {
                return;
            }

            // This name is used later for the duplicate check against MappingsList.
            string newMappingName = messageMapping.mapName;
            UserMappings selectedMapping = CommonUtilities.GetInstance().SelectedMapping;
            UserMappings newMapping = new UserMappings();
            GetInstance();
            // The null checks below skip the column check entirely when the sheet gives no names
            // or no mapping is selected.
            Collection<string> columnNames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);

            // Each non-empty column chosen in the grid must still exist in the test sheet.
            // Empty entries count as found, and the first missing column stops the loop.
            if (columnNames != null && selectedMapping != null)
            {
                bool isColumnFound = false;
                for (int index = 0; index < dataGridViewMapping.Rows.Count; index++)
                {
                    if (GridColumn(index) != string.Empty)
                    {
                        isColumnFound = columnNames.Contains(GridColumn(index));
                    }
                    else
                    {
                        isColumnFound = true;
                    }
                    if (!isColumnFound)
                    {
                        break;
                    }
                }
                // With zero grid rows, isColumnFound keeps its initial false, so this message also
                // appears for an empty grid.
                if (!isColumnFound)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }

            newMapping.Name = messageMapping.mapName;
            if (selectedMapping != null)
            {
                // Copying first keeps entries whose keys have no row in the grid. Grid rows then
                // replace matching keys through Set in the loop below.
                newMapping.Mappings = new System.Collections.Specialized.NameValueCollection(selectedMapping.Mappings);
                newMapping.MappingType = selectedMapping.MappingType;
            }

            foreach (DataGridViewRow row in dataGridViewMapping.Rows)
            {
                // Cell 0 holds the field name used as the key in all three collections. Cell 1
                // holds the chosen source column, cell 2 the constant and cell 3 the function.
                switch (row.Cells[0].Value.ToString())
                {
                    case "Name":
                        // A Name row with no constant and no usable column prompts the user only
                        // while m_CustomerNameIndex is 0. Once Ignore sets it to 1, later saves
                        // clear the cell without asking. Cancel aborts the whole save. Any other
                        // result falls through and the column cell is cleared.
                        if (row.Cells[2].Value == null)
                        {
                            if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                            {
                                if (m_CustomerNameIndex == 0)
                                {
                                    string nameMessage = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult nameResult = CommonUtilities.ShowMappingMessage(nameMessage, MessageBoxIcon.Exclamation);
                                    // The dialog result is compared by its enum name, so "Cancel"
                                    // matches DialogResult.Cancel.
                                    if (Convert.ToString(nameResult) == "Cancel")
                                    {
                                        m_CustomerNameIndex = 0;
                                        row.Cells[1].Value = null;
                                        return;
                                    }
                                    if (Convert.ToString(nameResult) == "Ignore")
                                    {
                                        m_CustomerNameIndex = 1;
                                        row.Cells[1].Value = null;
                                    }
                                }
                                row.Cells[1].Value = null;
                            }
                        }
                        else if (row.Cells[2].Value.ToString() != string.Empty)
                        {
                            // A non-empty constant replaces the column for Name. The check after
                            // this switch does the same for every row.
                            row.Cells[1].Value = null;
                        }
                        break;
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
                        // For these optional fields, "<None>" or an empty column is turned into
                        // null so that the row counts as unset in the check below. Field names not
                        // listed here keep their cell 1 value as it is.
                        if (row.Cells[1].Value != null)
                        {
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                            {
                                row.Cells[1].Value = null;
                            }
                        }
                        break;
                }

                // A non-empty constant always wins over a source column, so the column is dropped
                // and only the constant is stored.
                if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                {
                    row.Cells[1].Value = null;
                }

                // Null cells are stored as empty strings. A function of "<None>" is also stored as
                // an empty string, so every key gets a value in all three collections.
                newMapping.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                newMapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                newMapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : row.Cells[3].Value.ToString());

                // Only null in both cells counts as unset here. A constant cell holding an empty
                // string still adds "1".
                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                {
                    strConstantMappingValues += "0";
                }
                else
                {
                    strConstantMappingValues += "1";
                    // Only the twelve Sales-or-Purchase and Sales-and-Purchase fields are tracked.
                    // Other filled rows only add "1" to the string.
                    switch (row.Cells[0].Value.ToString())
                    {
                        case "SalesOrPurchaseDesc":
                            isItemNonInventorySalesOrPurchaseDesc = 1;
                            break;
                        case "SalesOrPurchasePrice":
                            isItemNonInventorySalesOrPurchasePrice = 1;
                            break;
                        case "SalesOrPurchasePricePercent":
                            isItemNonInventorySalesOrPurchasePricePercent = 1;
                            break;
                        case "SalesOrPurchaseAccountFullName":
                            isItemNonInventorySalesOrPurchaseAccountFullName = 1;
                            break;
                        case "SalesAndPurchaseSalesDesc":
                            isItemNonInventorySalesAndPurchaseSalesDesc = 1;
                            break;
                        case "SalesAndPurchaseSalesPrice":
                            isItemNonInventorySalesAndPurchaseSalesPrice = 1;
                            break;
                        case "SalesAndPurchaseIncomeAccountFullName":
                            isItemNonInventorySalesAndPurchaseIncomeAccountFullName = 1;
                            break;
                        case "SalesAndPurchasePurchaseDesc":
                            isItemNonInventorySalesAndPurchasePurchaseDesc = 1;
                            break;
                        case "SalesAndPurchasePurchaseCost":
                            isItemNonInventorySalesAndPurchasePurchaseCost = 1;
                            break;
                        case "SalesAndPurchasePurchaseTaxCodeFullName":
                            isItemNonInventorySalesAndPurchasePurchaseTaxCodeFullName = 1;
                            break;
                        case "SalesAndPurchaseExpenseAccountFullName":
                            isItemNonInventorySalesAndPurchaseExpenseAccountFullName = 1;
                            break;
                        case "SalesAndPurchasePrefVendorFullName":
                            isItemNonInventorySalesAndPurchasePrefVendorFullName = 1;
                            break;
                    }
                }
            }

            // This rejects a mapping where every row is unset, and also a grid with no rows, where
            // the string stays empty.
            if (!strConstantMappingValues.Contains("1"))
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            bool isValidSalesMapping = true;
            bool isValidPriceMapping = true;

            // The sales mapping is invalid when at least one Sales-or-Purchase field and at least
            // one Sales-and-Purchase field are both filled. For example, SalesOrPurchaseDesc
            // together with SalesAndPurchaseSalesPrice sets it to false, while either group on its
            // own passes.
            if (isItemNonInventorySalesOrPurchaseDesc == 1 || isItemNonInventorySalesOrPurchasePrice == 1 || isItemNonInventorySalesOrPurchasePricePercent == 1 || isItemNonInventorySalesOrPurchaseAccountFullName == 1)
            {
                if (isItemNonInventorySalesAndPurchaseSalesDesc == 1 || isItemNonInventorySalesAndPurchaseSalesPrice == 1 || isItemNonInventorySalesAndPurchaseIncomeAccountFullName == 1 || isItemNonInventorySalesAndPurchasePurchaseDesc == 1 || isItemNonInventorySalesAndPurchasePurchaseCost == 1 || isItemNonInventorySalesAndPurchasePurchaseTaxCodeFullName == 1 || isItemNonInventorySalesAndPurchaseExpenseAccountFullName == 1 || isItemNonInventorySalesAndPurchasePrefVendorFullName == 1)
                {
                    isValidSalesMapping = false;
                }
            }
            // Price and price percent are alternatives to each other, so having both filled is
            // flagged.
            if (isItemNonInventorySalesOrPurchasePrice == 1 && isItemNonInventorySalesOrPurchasePricePercent == 1)
            {
                isValidPriceMapping = false;
            }

            if (!isValidSalesMapping)
            {
                string salesMessage = "This Item Non Inventory mapping contains invalid mapping fields .Please either select SalesOrPurchase or SalesAndPurchase.If you have not selected SalesOrPurchase then select SalesAndPurchase. If you click Ignore it will proceed without changing mapping.";
                DialogResult salesResult = CommonUtilities.ShowMappingMessage(salesMessage, MessageBoxIcon.Exclamation);
                // Only Ignore lets the save continue with the mapping unchanged. Cancel and any
                // other result end the save.
                if (Convert.ToString(salesResult) == "Cancel")
                {
                    return;
                }
                if (Convert.ToString(salesResult) != "Ignore")
                {
                    return;
                }
            }

            if (!isValidPriceMapping)
            {
                string priceMessage = "This Item Non Inventory mapping contains invalid mapping fields .Please either select SalesOrPurchasePrice or SalesOrPurchasePricePercent.If you have not selected SalesOrPurchasePrice then select SalesOrPurchasePricePercent. If you click Ignore it will proceed without changing mapping.";
                DialogResult priceResult = CommonUtilities.ShowMappingMessage(priceMessage, MessageBoxIcon.Exclamation);
                // This works the same way as the sales check: only Ignore continues. If both
                // checks fail, the user is asked twice.
                if (Convert.ToString(priceResult) == "Cancel")
                {
                    return;
                }
                if (Convert.ToString(priceResult) != "Ignore")
                {
                    return;
                }
            }

            // In New mode, the form's own name box must hold text, even though the saved name
            // comes from the dialog. This check runs after the prompts above, so the user may
            // already have answered them before the save is refused here.
            if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (MappingsList != null)
            {
                // The scan stops at the first null entry, so names after a gap are not compared.
                // Matching ignores case and surrounding spaces, so " Sales " conflicts with
                // "sales".
                for (int index = 0; index < MappingsList.Length; index++)
                {
                    if (MappingsList[index] == null)
                    {
                        break;
                    }
                    if (MappingsList[index].ToLower().Trim() == newMappingName.ToLower().Trim())
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
            }

            // The import type currently selected is stored with the mapping.
            newMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
            newMapping.Save();
            // flag is set only on this path, after Save has returned.
            flag = true;
            // The new name is appended to the combo box, and the current selection is left as it
            // was.
            comboBoxMappingNames.Items.Add(newMapping.Name);
            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), newMapping.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            #endregion
        }

        #endregion
    }
}

/*
 * Builds an inventory adjustment mapping from the grid on this form and saves it under a name
 * taken from a MessageMapping dialog. Grid rows are first checked against the test sheet's column
 * names. Each field is then normalized: blank or "<None>" columns become null, a non-empty
 * constant replaces the column, and AccountRefFullName, RefNumber and TxnDate can raise warnings
 * that offer Cancel or Ignore. Each row is written into the column, constant and function
 * collections of a new UserMappings, keyed by field name. Before saving, the mapped quantity and
 * value fields must form an allowed combination and the name must not repeat an existing one.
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
        #region Functions

        /// <summary>
        /// To Store mappings as inventory adjustment to database
        /// </summary>
        // ReSharper disable once InconsistentNaming
        protected void SaveAsInventoryAdjustment()
        {
            // Holds one character per grid row: "1" when the row has a column or constant after
            // normalization and "0" otherwise. Only whether it contains any "1" is used later, so
            // a grid where no row holds data is never saved.
            string lRowList = string.Empty;
            // These four are used as 0/1 flags that record which quantity and value adjustment
            // fields hold data. Their combination decides whether the mapping is accepted without
            // a warning.
            int qtyAdjNewQty = 0;
            int qtyAdjdQtyDifference = 0;
            int valAdjqty = 0;
            int valAdjValue = 0;

          

            // Refuses to continue when the first entry of the mapping list is selected and the
            // name box is hidden.
            if (comboBoxMappingNames.SelectedIndex == 0 && !textBoxMappingName.Visible)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            MessageMapping messageMapping = new MessageMapping();
            // The name for the new mapping comes from this modal dialog. Any result other than OK
            // skips everything below and only shows the closing information message.
            DialogResult result = messageMapping.ShowDialog();

            if (result == DialogResult.OK)
            {
                string modeMapName = messageMapping.mapName;

                // The currently selected mapping is the starting point: its column mappings are
                // copied into the new one, and when it is null the sheet column check below is
                // skipped.
                UserMappings sInventoryMapList = CommonUtilities.GetInstance().SelectedMapping;
                var mapList = new UserMappings();

                GetInstance();
                // Column names are read from the sheet named by TestSheetName, to confirm that
                // each column chosen in the grid exists there.
                Collection<string> sheetColumnNamesCollection = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
              
                // When either the sheet columns or the selected mapping is null, the column check
                // is skipped entirely and the save goes on.
                if (sheetColumnNamesCollection != null && sInventoryMapList != null)
                {
                    bool mapNameInSheetCollection = false;
                    // Walks the grid rows in order and stops at the first row whose chosen column
                    // is not among the sheet's column names.
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        if (GridColumn(i) != string.Empty)
                        {
                            mapNameInSheetCollection = sheetColumnNamesCollection.Contains(GridColumn(i));
                        }
                        else
                        {
                            // A row with no chosen column, such as one that uses only a constant,
                            // needs no match and counts as found.
                            mapNameInSheetCollection = true;
                        }
                        //this is to check that if mapping name is not found in the list then show notification message and exit from process.
                        if (!mapNameInSheetCollection)
                        {
                            break;
                        }
                    }

                    // The flag holds the result for the last entry examined. If the grid
                    // is empty the loop never runs, the flag stays false and the save is refused.
                    if (!mapNameInSheetCollection)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                // The new mapping takes the dialog name. Because the selected mapping's entries
                // are copied first, any key that has no grid row keeps its earlier column value.
                mapList.Name = messageMapping.mapName;
                if (sInventoryMapList != null)
                    mapList.Mappings = new System.Collections.Specialized.NameValueCollection(sInventoryMapList.Mappings);

                // Each row holds the field name in column 0, the chosen sheet column in column 1,
                // a constant in column 2 and a function in column 3. Column 0 is read without a
                // null check, so every row needs a field name.
                foreach (DataGridViewRow dataRow in dataGridViewMapping.Rows)
                {
                    #region Account RefFullName code block

                    // Normalizes column 1 for each field. The grid cells are changed in place, so
                    // these changes stay visible even when the method later returns without
                    // saving.
                    switch (dataRow.Cells[0].Value.ToString())
                    {
                        case "AccountRefFullName":
                            // This branch runs when the column or the constant is present. With
                            // neither, the else branch below treats the field as blank.
                            if (dataRow.Cells[1].Value != null || dataRow.Cells[2].Value != null) //Not Null
                            {
                                if (dataRow.Cells[2].Value == null)// Constant value 
                                {
                                    if (dataRow.Cells[1].Value.ToString() == "<None>"
                                        || dataRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        // m_AccountIndex stays 0 until the user picks Ignore, so
                                        // the warning is shown once. After Ignore it is 1, and
                                        // later blank AccountRefFullName rows are cleared without
                                        // a prompt, in this and later calls, while it stays 1.
                                        if (m_AccountIndex == 0)
                                        {
                                            string ErrorMessage = "This AccountRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult res = CommonUtilities.ShowMappingMessage(ErrorMessage, MessageBoxIcon.Warning);
                                            
                                            // DialogResult is compared by its enum name. Cancel
                                            // resets the flag, clears the column and ends the
                                            // method before anything is saved.
                                            if (System.Convert.ToString(res) == "Cancel")
                                            {
                                                m_AccountIndex = 0;
                                                dataRow.Cells[1].Value = null; return;
                                            }

                                            // Ignore sets the flag so that the warning is not
                                            // shown again for this field.
                                            if (System.Convert.ToString(res) == "Ignore")
                                            {
                                                m_AccountIndex = 1;
                                                dataRow.Cells[1].Value = null;
                                            }
                                        }

                                        // Whatever the answer, a blank or "<None>" selection is
                                        // stored as null, which becomes an empty string in the
                                        // saved mapping.
                                        dataRow.Cells[1].Value = null;
                                    }
                                }
                                else if (dataRow.Cells[2].Value.ToString() != string.Empty)// Constant value 
                                {
                                    // A non-empty constant takes precedence over any column
                                    // selection for this field.
                                    dataRow.Cells[1].Value = null;
                                }
                            }
                            else
                            {
                                // Neither a column nor a constant is set, so the same once-only
                                // warning as above applies.
                                if (m_AccountIndex == 0)
                                {
                                    string ErrorMessage = "This AccountRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult res = CommonUtilities.ShowMappingMessage(ErrorMessage, MessageBoxIcon.Warning);

                                    if (System.Convert.ToString(res) == "Cancel")
                                    {
                                        m_AccountIndex = 0;
                                        dataRow.Cells[1].Value = null;
                                        return;
                                    }

                                    if (System.Convert.ToString(res) == "Ignore")
                                    {
                                        m_AccountIndex = 1;
                                        dataRow.Cells[1].Value = null;
                                    }
                                }

                                dataRow.Cells[1].Value = null;
                            }
                            break;

                        #endregion

                        // TxnDate blanks are cleared without a warning. Only a non-empty constant
                        // is checked to see whether it is a date.
                        case "TxnDate":
                            if (dataRow.Cells[1].Value != null || dataRow.Cells[2].Value != null)
                            {
                                if (dataRow.Cells[2].Value == null) // constants
                                {
                                    if (dataRow.Cells[1].Value.ToString() == "<None>"
                                        || dataRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                    }
                                }
                                else if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                {
                                    var dateTimeOut = DateTime.MinValue;
                                    // TryParse uses the current culture, so what it accepts
                                    // depends on the machine's regional settings.
                                    bool valid = DateTime.TryParse(dataRow.Cells[2].Value.ToString(), out dateTimeOut);
                                    if (!valid)
                                    {
                                        bool validDateFormat = false;
                                        try
                                        {
                                            // A constant that the current culture rejects is still
                                            // accepted when it matches day/month/four-digit-year
                                            // in the invariant culture. A day-first value
                                            // therefore passes even on a month-first system.
                                            DateTime.ParseExact(dataRow.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                            validDateFormat = true;
                                        }
                                        catch
                                        {
                                            validDateFormat = false;
                                        }
                                        // This break leaves the switch, so a valid day-first date
                                        // raises no warning and goes on to the shared code after
                                        // the switch.
                                        if (validDateFormat)
                                            break;
                                        string ErrorMessage = "This TxnDate constant value ("
                                                              + dataRow.Cells[2].Value.ToString() +
                                                              ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult res = CommonUtilities.ShowMappingMessage(ErrorMessage, MessageBoxIcon.Warning);

                                        // Cancel clears both the column and the constant in the
                                        // grid and stops without saving.
                                        if (System.Convert.ToString(res) == "Cancel")
                                        {
                                            dataRow.Cells[1].Value = null;
                                            dataRow.Cells[2].Value = null;
                                            return;
                                        }
                                        else if (System.Convert.ToString(res) == "Ignore")
                                        {
                                            // Ignore keeps the constant that failed to parse and
                                            // clears only the column, so the constant is still
                                            // saved.
                                            dataRow.Cells[1].Value = null;
                                        }
                                    }
                                }
                            }
                            break;

                        // RefNumber follows the same pattern as AccountRefFullName, with its own
                        // once-only warning flag, m_RefNumIndex.
                        case "RefNumber":
                            if (dataRow.Cells[1].Value != null || dataRow.Cells[2].Value != null)
                            {
                                //Not Null 
                                if (dataRow.Cells[2].Value == null)
                                {
                                    if (dataRow.Cells[1].Value.ToString() == "<None>"
                                        || dataRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_RefNumIndex == 0)
                                        {
                                            var errMsg = "This RefNumber mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult res = CommonUtilities.ShowMappingMessage(errMsg, MessageBoxIcon.Warning);

                                            if (System.Convert.ToString(res) == "Cancel")
                                            {
                                                m_RefNumIndex = 0;
                                                dataRow.Cells[1].Value = null;
                                                return;
                                            }

                                            if (System.Convert.ToString(res) == "Ignore")
                                            {
                                                m_RefNumIndex = 1;
                                                dataRow.Cells[1].Value = null;
                                            }

                                        }

                                        dataRow.Cells[1].Value = null;
                                    }
                                }
                                else if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                {
                                    dataRow.Cells[1].Value = null;
                                }
                            }
                            else
                            {
                                if (m_RefNumIndex == 0)
                                {
                                    var errMsg = "This RefNumber mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult res = CommonUtilities.ShowMappingMessage(errMsg, MessageBoxIcon.Warning);

                                    if (System.Convert.ToString(res) == "Cancel")
                                    {
                                        m_RefNumIndex = 0;
                                        dataRow.Cells[1].Value = null;
                                        return;
                                    }

                                    if (System.Convert.ToString(res) == "Ignore")
                                    {
                                        m_RefNumIndex = 1;
                                        dataRow.Cells[1].Value = null;
                                    }
                                }

                                dataRow.Cells[1].Value = null;
                            }
                            break;
                        // The remaining fields are optional: a blank or "<None>" column becomes
                        // null with no warning, and their constants are left untouched here.
                        case "InventorySiteRefFullName":
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[1].Value.ToString() == "<None>" ||
                                    dataRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "CustomerRefFullName":
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[1].Value.ToString() == "<None>" ||
                                    dataRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataRow.Cells[1].Value = null;
                                }
                            }
                            break;

                        case "ClassRefFullName":
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[1].Value.ToString() == "<None>" ||
                                    dataRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataRow.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "Memo":
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[1].Value.ToString() == "<None>" ||
                                    dataRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ItemRefFullName":
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[1].Value.ToString() == "<None>" ||
                                    dataRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "QuantityAdjNewQuantity":
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[1].Value.ToString() == "<None>" ||
                                    dataRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "QuantityDifference":
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[1].Value.ToString() == "<None>" ||
                                    dataRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ValueAdjNewQuantity":
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[1].Value.ToString() == "<None>" ||
                                    dataRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ValueAdjQuantityDifference":
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[1].Value.ToString() == "<None>" ||
                                    dataRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ValueAdjuNewValue":
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[1].Value.ToString() == "<None>" ||
                                    dataRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ValueAdjuValueDifference":
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[1].Value.ToString() == "<None>" ||
                                    dataRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataRow.Cells[1].Value = null;
                                }
                            }
                            break;
                    }


                    // Applies to every row, including fields the switch does not name: a non-empty
                    // constant always clears the column selection.
                    if (dataRow.Cells[2].Value != null && dataRow.Cells[2].Value.ToString() != string.Empty)
                    {
                        dataRow.Cells[1].Value = null;
                    }

                    // Set replaces any value copied from the selected mapping, so each grid field
                    // ends up with exactly one column entry. A null column is stored as an empty
                    // string.
                    mapList.Mappings.Set(dataRow.Cells[0].Value.ToString(),
                                         (dataRow.Cells[1].Value == null ? string.Empty : dataRow.Cells[1].Value.ToString())
                                         );

                    // Constants are stored even when empty, so every grid field gets a key in
                    // ConstantMappings.
                    mapList.ConstantMappings.Set(dataRow.Cells[0].Value.ToString(), (dataRow.Cells[2].Value == null
                                             ? string.Empty
                                             : dataRow.Cells[2].Value.ToString()));

                    // A function of "<None>" is stored as an empty string, the same as no function
                    // at all.
                    mapList.FunctionMappings.Set(dataRow.Cells[0].Value.ToString(), (dataRow.Cells[3].Value == null || dataRow.Cells[3].Value.ToString().Equals("<None>")
                                             ? string.Empty
                                             : dataRow.Cells[3].Value.ToString()));

                    // Only null is checked here. A constant that is an empty string rather than
                    // null still counts as data and adds "1".
                    if (dataRow.Cells[1].Value == null && dataRow.Cells[2].Value == null)
                    {
                        lRowList += "0";
                    }
                    else
                    {
                        lRowList += "1";

                        // Records which quantity and value fields hold data. A flag is set only
                        // when the field name in column 0 matches a case label exactly.
                        switch (dataRow.Cells[0].Value.ToString())
                        {
                            case "QuantityAdjNewQuantity":
                                qtyAdjNewQty = 1;
                                break;
                            case "QuantityDifference":
                                qtyAdjdQtyDifference = 1;
                                break;
                            case "ValueAdjNewQuantity":
                                valAdjqty = 1;
                                break;
                            case "ValueAdjNewValue":
                                valAdjValue = 1;
                                break;
                        }
                    }
                }

                // When no row holds data, the method ends here without saving or showing any
                // message.
                if (lRowList.Contains("1"))
                {
                    bool isValid = true;

                    // Reading the flags as QuantityAdjNewQuantity, QuantityDifference,
                    // ValueAdjNewQuantity, ValueAdjNewValue, these checks allow one quantity field
                    // alone, the value pair together, or none. For example, 1000 passes every
                    // check. 0011 also passes, because the two value flags are equal. 1001 fails
                    // the last check, because 0 differs from 1.
                    if (qtyAdjNewQty == 1 && qtyAdjdQtyDifference == 1 && valAdjqty == 1 && valAdjValue == 1) //1111
                    {
                        isValid = false;
                    }
                    else if (qtyAdjNewQty == 1 && qtyAdjdQtyDifference == 1) //1100
                    {
                        isValid = false;
                    }
                    else if (qtyAdjNewQty == 1 && valAdjqty == 1 && valAdjqty == 1)  // 1011
                    {
                        isValid = false;
                    }
                    else if (qtyAdjdQtyDifference == 1 && valAdjqty == 1 && valAdjqty == 1)
                    {
                        isValid = false;
                    }
                    else if (valAdjqty != valAdjValue)
                    {
                        // The value quantity and the value must be mapped together. Either one
                        // alone makes the mapping invalid.
                        isValid = false;
                    }

                    if (!isValid)
                    {
                        string ErrorMessage = "This InventoryAdjustment mapping contains invalid mapping fields .Please either select QuantityAdjNewQuantity or QuantityAdjQuantityDifference or both (ValueAdjNewQuantity and ValueAdjNewValue).If you have not selected either QuantityAdjNewQuantity or QuantityAdjQuantityDifference then select valueAdjNewQuantity and valueAdjNewValue.If you click Ignore it will proceed without changing mapping.";
                        DialogResult res = CommonUtilities.ShowMappingMessage(ErrorMessage, MessageBoxIcon.Warning);

                        // Cancel, or any answer other than Ignore, stops without saving. Ignore
                        // keeps the mapping as built.
                        if (System.Convert.ToString(res) == "Cancel")
                        {
                            return;
                        }

                        if (System.Convert.ToString(res) != "Ignore")
                        {
                            return;
                        }
                    }

                    // In New mode the name box on the form must also be filled, even though the
                    // saved name comes from the dialog.
                    if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"),
                                        "Zed Axis", MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                        return;
                    }


                    // Scans the existing mapping names. A null entry ends the scan, so names after
                    // the first null are not compared.
                    if (MappingsList != null)
                    {
                        for (int i = 0; i < MappingsList.Length; i++)
                        {
                            if (MappingsList[i] == null)
                            {
                                break; //Check For null
                            }

                            // Names are compared trimmed and lower-cased, so " Stock " and "stock"
                            // count as the same name, and the save is refused.
                            if (MappingsList[i].ToString().ToLower().Trim() == modeMapName.ToLower().Trim())
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }

                    // The mapping is tagged with the currently selected import type before it is
                    // saved.
                    mapList.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    mapList.Save();
                    // After the save, flag is set and the name is added to the combo box so it can
                    // be picked at once. The confirmation message is formatted with the saved
                    // name.
                    flag = true;
                    comboBoxMappingNames.Items.Add(mapList.Name);
                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mapList.Name), "Zed Axis", MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                }
            }
            else
            {
                // Reached when the naming dialog returns anything other than OK. Nothing is saved.
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
            
            }

        }
        #endregion
    }
}

/*
 * Turns the rows of the mapping grid into a saved item-service mapping. In any mode other than New
 * it updates the mapping held as the shared selection in CommonUtilities; in New mode it builds a
 * fresh UserMappings named from the name box. Each row holds a field name in cell 0, a sheet
 * column in cell 1, a constant in cell 2 and a function in cell 3. Blanks and "<None>" become
 * null, a non-empty constant clears the column, and the three values are stored under the field
 * name. A string of 0s and 1s and a set of 0/1 flags, filled while the rows are read, then drive
 * the checks: at least one mapped row, no mix of SalesOrPurchase and SalesAndPurchase fields, and
 * not both price and price percent. The m_CustomerNameIndex field carries an ignored Name warning
 * from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using BriveVel;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// Reads the whole grid and saves it unless a check or a Cancel stops it. Every early
        /// return leaves the grid with whatever null values were already written into the rows
        /// processed so far, because the cleanup below changes the cells in place rather than
        /// working on copies. When no check returns, either branch ends by closing the form with
        /// DialogResult.OK.
        /// </summary>
        protected void SaveItemServiceMapping()
        {
            // Gets one character per grid row, in row order: '0' when the column cell and the
            // constant cell are both null after cleanup, '1' otherwise. For rows Name (mapped),
            // IsActive (blank) and SalesOrPurchaseDesc (mapped) it ends as "101". Only whether it
            // contains a '1' is tested later, so the order and the count of characters do not
            // matter.
            string isMap = string.Empty;
            // These twelve counters act as 0/1 flags, and each becomes 1 only when its row ends up
            // mapped. The first four cover the SalesOrPurchase fields (isSalesPrice stands for
            // SalesOrPurchasePrice and isPurchaseSalesPricePercent for
            // SalesOrPurchasePricePercent). The other eight cover the SalesAndPurchase fields.
            // After the row loop the two groups are compared with each other.
            int isSalesOrPurchaseDesc = 0;
            int isSalesPrice = 0;
            int isPurchaseSalesPricePercent = 0;
            int isSalesOrPurchaseAccountFullName = 0;
            int isSalesAndPurchaseSalesDesc = 0;
            int isSalesAndPurchaseSalesPrice = 0;
            int isSalesAndPurchaseIncomeAccountFullName = 0;
            int isSalesAndPurchasePurchaseDesc = 0;
            int isSalesAndPurchasePurchaseCost = 0;
            int isSalesAndPurchasePurchaseTaxCodeFullName = 0;
            int isSalesAndPurchaseExpenseAccountFullName = 0;
            int isSalesAndPurchasePrefVendor = 0;
            // Any mode other than New edits an existing mapping. New skips straight to the last
            // branch, which builds a mapping from scratch and does not run the sheet-column check
            // below.
            if (m_Mode != MappingMode.New)
            {
                // Outside New mode a mapping has to be picked in the combo. With its first entry
                // still selected, TIMSG006 is shown and the method returns before anything is read
                // or changed.
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            if (m_Mode != MappingMode.New)
            {
                // The mapping being edited comes from the CommonUtilities singleton, not from the
                // combo's text.
                UserMappings _SelectedMapping = CommonUtilities.GetInstance().SelectedMapping;
                if (_SelectedMapping != null)
                {
                    // Every column name chosen in the grid must still exist in the test sheet.
                    // Unmapped rows count as found. The scan stops at the first missing column.
                    // If the grid holds no rows, the flag stays false and
                    // the warning still shows. If the sheet returns no column list, the check is
                    // skipped entirely.
                    GetInstance();
                    System.Collections.ObjectModel.Collection<string> _ExcelSheetFields = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                    if (_ExcelSheetFields != null && _SelectedMapping != null)
                    {
                        Boolean _isFieldFoundInExcelSheet = false;
                        for (Int32 _MappingIndex = 0; _MappingIndex < dataGridViewMapping.Rows.Count; _MappingIndex++)
                        {
                            if (GridColumn(_MappingIndex) != string.Empty)
                            {
                                // Contains on the collection is an exact, case-sensitive string
                                // match. A column whose name now differs only in letter case
                                // therefore counts as missing.
                                _isFieldFoundInExcelSheet = _ExcelSheetFields.Contains(GridColumn(_MappingIndex));
                            }
                            else
                            {
                                _isFieldFoundInExcelSheet = true;
                            }
                            if (_isFieldFoundInExcelSheet == false)
                                break;
                        }
                        if (_isFieldFoundInExcelSheet == false)
                        {
                            // MSG028 is shown and the method returns before any row is stored, so
                            // the selected mapping keeps its previous values.
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                }
                else
                {
                    // With no shared selection there is nothing to update. The form closes with OK
                    // and nothing is saved.
                    DialogResult = DialogResult.OK;
                    this.Close();
                    return;
                }
                // Each row is cleaned up in place and then stored. The switch changes only cell 1,
                // and only for the field names it lists. Cell 0 must be non-null in every row,
                // because ToString is called on it directly and a null would throw.
                foreach (DataGridViewRow _Row in dataGridViewMapping.Rows)
                {

                    switch (_Row.Cells[0].Value.ToString())
                    {
                        case "Name":
                            // Name is the only field whose blank mapping raises a warning. It
                            // counts as blank when both cells are null, or when there is no
                            // constant and the column reads "<None>" or is empty. An empty-string
                            // constant with a null column takes the last branch and raises no
                            // warning.
                            if (_Row.Cells[1].Value == null && _Row.Cells[2].Value == null)
                            {
                                // m_CustomerNameIndex stays 0 until the user answers Ignore once.
                                // After that it stays 1, and later saves skip this warning. Cancel
                                // keeps it at 0 and leaves the method, so the next save asks
                                // again.
                                if (m_CustomerNameIndex == 0)
                                {
                                    String ErrorMessage = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(ErrorMessage, MessageBoxIcon.Warning);
                                    // The dialog result is compared by the text of its enum name.
                                    // Any result other than Cancel or Ignore falls through to
                                    // clearing the column, and the loop goes on.
                                    if (Convert.ToString(result) == ("Cancel"))
                                    {
                                        m_CustomerNameIndex = 0;
                                        _Row.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == ("Ignore"))
                                    {
                                        // Ignore records the answer and leaves the Name row
                                        // unmapped. The row still gets stored, with an empty
                                        // column value.
                                        m_CustomerNameIndex = 1;
                                        _Row.Cells[1].Value = null;
                                    }
                                }
                                // Whatever the answer, a blank Name row leaves this case with a
                                // null column cell. That cell is stored as an empty string below
                                // and adds '0' to isMap unless a constant is set.
                                _Row.Cells[1].Value = null;
                            }
                            else
                            {
                                if (_Row.Cells[2].Value == null)
                                {
                                    // Here the constant cell is null, so cell 1 is known to be
                                    // non-null. Only the placeholder text and the empty string
                                    // count as blank; any real column name passes without a
                                    // prompt.
                                    if (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            String ErrorMessage = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(ErrorMessage, MessageBoxIcon.Warning);
                                            // Same answer handling as the both-null case above:
                                            // Cancel leaves the method, and Ignore sets the shared
                                            // index so the warning is not shown again.
                                            if (Convert.ToString(result) == ("Cancel"))
                                            {
                                                m_CustomerNameIndex = 0;
                                                _Row.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == ("Ignore"))
                                            {
                                                m_CustomerNameIndex = 1;
                                                _Row.Cells[1].Value = null;
                                            }
                                        }
                                        _Row.Cells[1].Value = null;
                                    }

                                }
                                else
                                {
                                    // A non-empty constant wins over a column for Name. The
                                    // general rule after the switch would clear the column as
                                    // well.
                                    if (_Row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        _Row.Cells[1].Value = null;
                                    }

                                }
                            }
                            break;
                        // For the remaining listed fields the only cleanup is turning "<None>" or
                        // an empty string in the column into null, so the row counts as unmapped
                        // unless a constant is set. A cell that is already null is left as it is.
                        // Unlisted fields keep whatever the column holds.
                        case "IsActive":
                            if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                            {
                                _Row.Cells[1].Value = null;
                            }
                            break;
                        case "ParentFullName":
                            if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                            {
                                _Row.Cells[1].Value = null;
                            }
                            break;
                        case "UnitOfMeasureSetFullName":
                            if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                            {
                                _Row.Cells[1].Value = null;
                            }
                            break;
                        case "IsTaxInclude":
                            if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                            {
                                _Row.Cells[1].Value = null;
                            }
                            break;
                        case "SalesTaxCodeFullName":
                            if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                            {
                                _Row.Cells[1].Value = null;
                            }
                            break;
                        case "SalesOrPurchaseDesc":
                            if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                            {
                                _Row.Cells[1].Value = null;
                            }
                            break;
                        case "SalesOrPurchasePrice":
                            if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                            {
                                _Row.Cells[1].Value = null;
                            }
                            break;
                        case "SalesOrPurchasePricePercent":
                            if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                            {
                                _Row.Cells[1].Value = null;
                            }
                            break;
                        case "SalesOrPurchaseAccountFullName":
                            if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                            {
                                _Row.Cells[1].Value = null;
                            }
                            break;
                        case "SalesAndPurchaseSalesDesc":
                            if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                            {
                                _Row.Cells[1].Value = null;
                            }
                            break;
                        case "SalesAndPurchaseSalesPrice":
                            if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                            {
                                _Row.Cells[1].Value = null;
                            }
                            break;
                        case "SalesAndPurchaseIncomeAccountFullName":
                            if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                            {
                                _Row.Cells[1].Value = null;
                            }
                            break;
                        case "SalesAndPurchasePurchaseDesc":
                            if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                            {
                                _Row.Cells[1].Value = null;
                            }
                            break;
                        case "SalesAndPurchasePurchaseCost":
                            if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                            {
                                _Row.Cells[1].Value = null;
                            }
                            break;
                        case "SalesAndPurchasePurchaseTaxCodeFullName":
                            if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                            {
                                _Row.Cells[1].Value = null;
                            }
                            break;
                        case "SalesAndPurchaseExpenseAccountFullName":
                            if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                            {
                                _Row.Cells[1].Value = null;
                            }
                            break;
                        // Same placeholder cleanup as the cases above, written with the null test
                        // nested instead of combined.
                        case "SalesAndPurchasePredVendorFullName":
                            if (_Row.Cells[1].Value != null)
                            {
                                if (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    _Row.Cells[1].Value = null;
                                }
                            }
                            break;

                    }
                    // This runs for every row, listed in the switch or not. A non-empty constant
                    // clears the column cell, so a row never stores both. A row with column
                    // "Active" and constant "true" stores an empty column mapping and the constant
                    // "true".
                    if (_Row.Cells[2].Value != null)
                    {
                        if (_Row.Cells[2].Value.ToString() != string.Empty)
                        {
                            _Row.Cells[1].Value = null;
                        }
                    }
                    // The three stores are keyed by the field name in cell 0, and each gets an
                    // empty string for a null cell. The function in cell 3 is stored as typed and
                    // gets none of the placeholder cleanup.
                    _SelectedMapping.Mappings.Set(_Row.Cells[0].Value.ToString(), _Row.Cells[1].Value == null ? string.Empty : _Row.Cells[1].Value.ToString());
                    _SelectedMapping.ConstantMappings.Set(_Row.Cells[0].Value.ToString(), _Row.Cells[2].Value == null ? string.Empty : _Row.Cells[2].Value.ToString());
                    _SelectedMapping.FunctionMappings.Set(_Row.Cells[0].Value.ToString(), _Row.Cells[3].Value == null ? string.Empty : _Row.Cells[3].Value.ToString());

                    // Decides the row's character in isMap. Only the column and the constant
                    // count, not the function. A constant that holds an empty string is not null,
                    // so such a row adds '1'.
                    if (_Row.Cells[1].Value == null && _Row.Cells[2].Value == null)
                    {
                        isMap += "0";
                    }
                    else
                    {
                        isMap += "1";
                        // Records which group a mapped row belongs to. Rows not listed here, such
                        // as Name or IsActive, add to isMap but set no flag.
                        switch (_Row.Cells[0].Value.ToString())
                        {
                            case "SalesOrPurchaseDesc":
                                isSalesOrPurchaseDesc = 1;
                                break;
                            case "SalesOrPurchasePrice":
                                isSalesPrice = 1;
                                break;
                            case "SalesOrPurchasePricePercent":
                                isPurchaseSalesPricePercent = 1;
                                break;
                            case "SalesOrPurchaseAccountFullName":
                                isSalesOrPurchaseAccountFullName = 1;
                                break;
                            case "SalesAndPurchaseSalesDesc":
                                isSalesAndPurchaseSalesDesc = 1;
                                break;
                            case "SalesAndPurchaseSalesPrice":
                                isSalesAndPurchaseSalesPrice = 1;
                                break;
                            case "SalesAndPurchaseIncomeAccountFullName":
                                isSalesAndPurchaseIncomeAccountFullName = 1;
                                break;
                            case "SalesAndPurchasePurchaseDesc":
                                isSalesAndPurchasePurchaseDesc = 1;
                                break;
                            case "SalesAndPurchasePurchaseCost":
                                isSalesAndPurchasePurchaseCost = 1;
                                break;
                            case "SalesAndPurchasePurchaseTaxCodeFullName":
                                isSalesAndPurchasePurchaseTaxCodeFullName = 1;
                                break;
                            case "SalesAndPurchaseExpenseAccountFullName":
                                isSalesAndPurchaseExpenseAccountFullName = 1;
                                break;
                            case "SalesAndPurchasePrefVendorFullName":
                                isSalesAndPurchasePrefVendor = 1;
                                break;
                        }
                    }

                }
                if (isMap.Contains("1"))
                {
                    // A valid mapping must contain any one of the following 
                    // if ItemService has been selected then it must contain either 
                    // SalesOrPurchase or SalesAndPurchase
                    bool isAMapSelected = true;
                    bool isAPPMapSelected = true;

                    // isAMapSelected turns false only when at least one SalesOrPurchase flag and
                    // at least one SalesAndPurchase flag are both set. Mapping SalesOrPurchaseDesc
                    // together with SalesAndPurchaseSalesPrice trips it. Mapping fields from only
                    // one group, or from neither group, leaves it true.
                    if (isSalesOrPurchaseDesc == 1 ||
                        isSalesPrice == 1 ||
                        isPurchaseSalesPricePercent == 1 ||
                        isSalesOrPurchaseAccountFullName == 1)
                    {
                        if (isSalesAndPurchaseSalesDesc == 1 ||
                        isSalesAndPurchaseSalesPrice == 1 ||
                        isSalesAndPurchaseIncomeAccountFullName == 1 ||
                        isSalesAndPurchasePurchaseDesc == 1 ||
                        isSalesAndPurchasePurchaseCost == 1 ||
                        isSalesAndPurchasePurchaseTaxCodeFullName == 1 ||
                        isSalesAndPurchaseExpenseAccountFullName == 1 ||
                        isSalesAndPurchasePrefVendor == 1)
                        {
                            isAMapSelected = false;

                        }
                    }
                    // isAPPMapSelected turns false only when the SalesOrPurchasePrice row and the
                    // SalesOrPurchasePricePercent row are both mapped. Either one alone passes.
                    if (isSalesPrice == 1 && isPurchaseSalesPricePercent == 1) // Either of one should me mapped 
                    {
                        isAPPMapSelected = false;
                    }

                    // The two flags give four paths. A group clash is asked about first, and the
                    // price clash is asked about only after the user ignores the group clash. A
                    // Cancel at either prompt leaves without saving.
                    if (isAMapSelected == false)
                    {
                        String ErrorMessage = "This Item Service mapping contains invalid mapping fields .Please either select SalesOrPurchase or SalesAndPurchase.If you have not selected SalesOrPurchase then select SalesAndPurchase. If you click Ignore it will proceed without changing mapping.";
                        DialogResult result = CommonUtilities.ShowMappingMessage(ErrorMessage, MessageBoxIcon.Warning);
                        if (Convert.ToString(result) == ("Cancel"))
                        {
                            return;
                        }
                        else if (Convert.ToString(result) == ("Ignore"))
                        {
                            if (isAPPMapSelected == false)
                            {
                                ErrorMessage = "This Item Service mapping contains invalid mapping fields .Please either select SalesOrPurchasePrice or SalesOrPurchasePricePercent.If you have not selected SalesOrPurchasePrice then select SalesOrPurchasePricePercent. If you click Ignore it will proceed without changing mapping.";
                                result = CommonUtilities.ShowMappingMessage(ErrorMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(result) == ("Cancel"))
                                {
                                    return;
                                }
                                else if (Convert.ToString(result) == ("Ignore"))
                                {
                                    // Reached only after both warnings were ignored. The edited
                                    // mapping is saved with the conflicting fields as they are.
                                    _SelectedMapping.Save();
                                    flag = true;

                                    // The combo entry comes from the name box's trimmed text, not
                                    // from the mapping's Name, which is the value used in the
                                    // MSG007 confirmation.
                                    comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                                    MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), _SelectedMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                                }
                            }
                            else
                            {
                                // The group clash was ignored and there is no price clash, so the
                                // mapping is saved without a second prompt.
                                _SelectedMapping.Save();
                                flag = true;

                                comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                                MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), _SelectedMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                            }
                        }
                    }
                    else
                    {
                        // No group clash, so only the price clash can still hold up the save.
                        if (isAPPMapSelected == false)
                        {
                            String ErrorMessage = "This Item Service mapping contains invalid mapping fields .Please either select SalesOrPurchasePrice or SalesOrPurchasePricePercent.If you have not selected SalesOrPurchasePrice then select SalesOrPurchasePricePercent. If you click Ignore it will proceed without changing mapping.";
                            DialogResult result = CommonUtilities.ShowMappingMessage(ErrorMessage, MessageBoxIcon.Warning);
                            if (Convert.ToString(result) == ("Cancel"))
                            {
                                return;
                            }
                            else if (Convert.ToString(result) == ("Ignore"))
                            {
                                _SelectedMapping.Save();
                                flag = true;

                                comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                                MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), _SelectedMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            // Both checks passed. This is the plain save path for an edited
                            // mapping.
                            _SelectedMapping.Save();
                            flag = true;

                            // TrimStart and TrimEnd with an empty array trim white space, so this
                            // gives the same text as Trim alone.
                            comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart(new char[0]).TrimEnd(new char[0]).Trim());
                            MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), _SelectedMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
                else
                {
                    // Every row was blank, or the grid had no rows, so isMap has no '1'. MSG035 is
                    // shown and nothing is saved, and the form stays open.
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Closes the edit form with OK once the validation block has finished. Paths that
                // returned above never reach this line.
                DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // New mode builds a fresh mapping from the form. Its name is the trimmed name box,
                // its import type is the shared selected import type as text, and its mapping type
                // is ConnectedSoft as it stands.
                UserMappings _NewMapping = new UserMappings();
                if (_NewMapping != null)
                {
                    _NewMapping.Name = textBoxMappingName.Text.Trim().TrimStart(new char[0]).TrimEnd(new char[0]);
                    _NewMapping.ImType = (CommonUtilities.GetInstance().SelectedImportType).ToString();
                    _NewMapping.MappingType = ConnectedSoft;
                    // The row loop repeats the edit-mode cleanup and bookkeeping, this time on the
                    // new mapping. isMap and the flags are still empty and 0, because the edit
                    // branch did not run.
                    foreach (DataGridViewRow _Row in dataGridViewMapping.Rows)
                    {

                        switch (_Row.Cells[0].Value.ToString())
                        {
                            case "Name":
                                // The same Name rule as in edit mode. It shares
                                // m_CustomerNameIndex with that branch, so an earlier Ignore also
                                // suppresses the warning here.
                                if (_Row.Cells[1].Value == null && _Row.Cells[2].Value == null)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        String ErrorMessage = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(ErrorMessage, MessageBoxIcon.Warning);
                                        // Cancel leaves before anything is saved. The new mapping
                                        // object is simply dropped.
                                        if (Convert.ToString(result) == ("Cancel"))
                                        {
                                            m_CustomerNameIndex = 0;
                                            _Row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == ("Ignore"))
                                        {
                                            m_CustomerNameIndex = 1;
                                            _Row.Cells[1].Value = null;
                                        }
                                    }
                                    _Row.Cells[1].Value = null;
                                }
                                else
                                {
                                    if (_Row.Cells[2].Value == null)
                                    {
                                        if (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_CustomerNameIndex == 0)
                                            {
                                                String ErrorMessage = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult result = CommonUtilities.ShowMappingMessage(ErrorMessage, MessageBoxIcon.Warning);
                                                if (Convert.ToString(result) == ("Cancel"))
                                                {
                                                    m_CustomerNameIndex = 0;
                                                    _Row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(result) == ("Ignore"))
                                                {
                                                    m_CustomerNameIndex = 1;
                                                    _Row.Cells[1].Value = null;
                                                }
                                            }
                                            _Row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (_Row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            _Row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            // Turns a "<None>" or empty column into null so the row counts as
                            // unmapped unless a constant is set.
                            case "IsActive":
                                if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    _Row.Cells[1].Value = null;
                                }
                                break;
                            case "ParentFullName":
                                if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    _Row.Cells[1].Value = null;
                                }
                                break;
                            case "UnitOfMeasureSetFullName":
                                if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    _Row.Cells[1].Value = null;
                                }
                                break;
                            case "IsTaxInclude":
                                if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    _Row.Cells[1].Value = null;
                                }
                                break;
                            case "SalesTaxCodeFullName":
                                if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    _Row.Cells[1].Value = null;
                                }
                                break;
                            case "SalesOrPurchaseDesc":
                                if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    _Row.Cells[1].Value = null;
                                }
                                break;
                            case "SalesOrPurchasePrice":
                                if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    _Row.Cells[1].Value = null;
                                }
                                break;
                            case "SalesOrPurchasePricePercent":
                                if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    _Row.Cells[1].Value = null;
                                }
                                break;
                            case "SalesOrPurchaseAccountFullName":
                                if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    _Row.Cells[1].Value = null;
                                }
                                break;
                            case "SalesAndPurchaseSalesDesc":
                                if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    _Row.Cells[1].Value = null;
                                }
                                break;
                            case "SalesAndPurchaseSalesPrice":
                                if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    _Row.Cells[1].Value = null;
                                }
                                break;
                            case "SalesAndPurchaseIncomeAccountFullName":
                                if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    _Row.Cells[1].Value = null;
                                }
                                break;
                            case "SalesAndPurchasePurchaseDesc":
                                if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    _Row.Cells[1].Value = null;
                                }
                                break;
                            case "SalesAndPurchasePurchaseCost":
                                if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    _Row.Cells[1].Value = null;
                                }
                                break;
                            case "SalesAndPurchasePurchaseTaxCodeFullName":
                                if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    _Row.Cells[1].Value = null;
                                }
                                break;
                            case "SalesAndPurchaseExpenseAccountFullName":
                                if (_Row.Cells[1].Value != null && (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty))
                                {
                                    _Row.Cells[1].Value = null;
                                }
                                break;
                            case "SalesAndPurchasePredVendorFullName":
                                if (_Row.Cells[1].Value != null)
                                {
                                    if (_Row.Cells[1].Value.ToString() == "<None>" || _Row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        _Row.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }
                        // A non-empty constant clears the column for any row, exactly as in edit
                        // mode.
                        if (_Row.Cells[2].Value != null)
                        {
                            if (_Row.Cells[2].Value.ToString() != string.Empty)
                            {
                                _Row.Cells[1].Value = null;
                            }
                        }
                        // Stores the cleaned row under its field name in the new mapping, with
                        // empty strings in place of null cells.
                        _NewMapping.Mappings.Set(_Row.Cells[0].Value.ToString(), _Row.Cells[1].Value == null ? string.Empty : _Row.Cells[1].Value.ToString());
                        _NewMapping.ConstantMappings.Set(_Row.Cells[0].Value.ToString(), _Row.Cells[2].Value == null ? string.Empty : _Row.Cells[2].Value.ToString());
                        _NewMapping.FunctionMappings.Set(_Row.Cells[0].Value.ToString(), _Row.Cells[3].Value == null ? string.Empty : _Row.Cells[3].Value.ToString());
                        // Only the column and the constant decide between '0' and '1'. The
                        // function cell is ignored here too.
                        if (_Row.Cells[1].Value == null && _Row.Cells[2].Value == null)
                        {
                            isMap += "0";
                        }
                        else
                        {
                            isMap += "1";
                            // Sets the group flags for the new mapping's mapped rows. Rows outside
                            // both groups set none.
                            switch (_Row.Cells[0].Value.ToString())
                            {
                                case "SalesOrPurchaseDesc":
                                    isSalesOrPurchaseDesc = 1;
                                    break;
                                case "SalesOrPurchasePrice":
                                    isSalesPrice = 1;
                                    break;
                                case "SalesOrPurchasePricePercent":
                                    isPurchaseSalesPricePercent = 1;
                                    break;
                                case "SalesOrPurchaseAccountFullName":
                                    isSalesOrPurchaseAccountFullName = 1;
                                    break;
                                case "SalesAndPurchaseSalesDesc":
                                    isSalesAndPurchaseSalesDesc = 1;
                                    break;
                                case "SalesAndPurchaseSalesPrice":
                                    isSalesAndPurchaseSalesPrice = 1;
                                    break;
                                case "SalesAndPurchaseIncomeAccountFullName":
                                    isSalesAndPurchaseIncomeAccountFullName = 1;
                                    break;
                                case "SalesAndPurchasePurchaseDesc":
                                    isSalesAndPurchasePurchaseDesc = 1;
                                    break;
                                case "SalesAndPurchasePurchaseCost":
                                    isSalesAndPurchasePurchaseCost = 1;
                                    break;
                                case "SalesAndPurchasePurchaseTaxCodeFullName":
                                    isSalesAndPurchasePurchaseTaxCodeFullName = 1;
                                    break;
                                case "SalesAndPurchaseExpenseAccountFullName":
                                    isSalesAndPurchaseExpenseAccountFullName = 1;
                                    break;
                                case "SalesAndPurchasePrefVendorFullName":
                                    isSalesAndPurchasePrefVendor = 1;
                                    break;

                            }
                        }

                    }
                    // A new mapping also needs at least one mapped row. If it has none, MSG035 is
                    // shown at the end and nothing is saved.
                    if (isMap.Contains("1"))
                    {
                        bool isAMapSelected = true;
                        bool isAPPMapSelected = true;

                        // The same group test as in edit mode. Mapped fields from both the
                        // SalesOrPurchase group and the SalesAndPurchase group make isAMapSelected
                        // false.
                        if (isSalesOrPurchaseDesc == 1 ||
                        isSalesPrice == 1 ||
                        isPurchaseSalesPricePercent == 1 ||
                        isSalesOrPurchaseAccountFullName == 1)
                        {
                            if (isSalesAndPurchaseSalesDesc == 1 ||
                            isSalesAndPurchaseSalesPrice == 1 ||
                            isSalesAndPurchaseIncomeAccountFullName == 1 ||
                            isSalesAndPurchasePurchaseDesc == 1 ||
                            isSalesAndPurchasePurchaseCost == 1 ||
                            isSalesAndPurchasePurchaseTaxCodeFullName == 1 ||
                            isSalesAndPurchaseExpenseAccountFullName == 1 ||
                            isSalesAndPurchasePrefVendor == 1)
                            {
                                isAMapSelected = false;

                            }
                        }
                        // Mapping both SalesOrPurchasePrice and SalesOrPurchasePricePercent makes
                        // isAPPMapSelected false.
                        if (isSalesPrice == 1 && isPurchaseSalesPricePercent == 1) // Either of one should me mapped
                        {
                            isAPPMapSelected = false;
                        }


                        // The group clash is asked about first. Only after the user ignores it is
                        // the price clash checked, and a Cancel at either prompt leaves unsaved.
                        if (isAMapSelected == false)
                        {
                            String ErrorMessage = "This Item Service mapping contains invalid mapping fields .Please either select SalesOrPurchase or SalesAndPurchase.If you have not selected SalesOrPurchase then select SalesAndPurchase. If you click Ignore it will proceed without changing mapping.";
                            DialogResult result = CommonUtilities.ShowMappingMessage(ErrorMessage, MessageBoxIcon.Warning);
                            if (Convert.ToString(result) == ("Cancel"))
                            {
                                return;
                            }
                            else if (Convert.ToString(result) == ("Ignore"))
                            {
                                if (isAPPMapSelected == false)
                                {
                                    ErrorMessage = "This Item Service mapping contains invalid mapping fields .Please either select SalesOrPurchasePrice or SalesOrPurchasePricePercent.If you have not selected SalesOrPurchasePrice then select SalesOrPurchasePricePercent. If you click Ignore it will proceed without changing mapping.";
                                    result = CommonUtilities.ShowMappingMessage(ErrorMessage, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == ("Cancel"))
                                    {
                                        return;
                                    }
                                    else if (Convert.ToString(result) == ("Ignore"))
                                    {
                                        // The shared selection is switched to the new mapping
                                        // before the name checks. If one of those checks returns,
                                        // the selection still points at the unsaved mapping.
                                        CommonUtilities.GetInstance().SelectedMapping = _NewMapping;
                                        // A name that is empty or only white space is rejected
                                        // with MSG017, and focus moves back to the name box.
                                        if (textBoxMappingName.Text.Trim().TrimEnd(new char[0]).TrimStart(new char[0]) == String.Empty)
                                        {
                                            MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            textBoxMappingName.Focus();
                                            return;
                                        }
                                        // Duplicate check: MappingsList is scanned until its end
                                        // or its first null entry, and any entries after a null
                                        // are not compared. Names are compared lower-cased and
                                        // trimmed, so an existing "Items " matches a typed "items"
                                        // and the save stops with MSG026.
                                        if (MappingsList != null)
                                        {
                                            for (Int32 MappingsListIndex = 0; MappingsListIndex < MappingsList.Length; MappingsListIndex++)
                                            {
                                                if (MappingsList[MappingsListIndex] == null)
                                                    break;
                                                // On this path a matching name is always refused,
                                                // whatever the state of del.
                                                if (MappingsList[MappingsListIndex].ToString().ToLower().TrimStart(new char[0]).TrimEnd(new char[0]).Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd(new char[0]).TrimStart(new char[0]))
                                                {
                                                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    return;
                                                }
                                            }
                                        }
                                        // Saved only after the name checks pass. In this method
                                        // flag becomes true only right after a Save call.
                                        _NewMapping.Save();
                                        flag = true;

                                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart(new char[0]).TrimEnd(new char[0]).Trim());
                                        MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), _NewMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                                    }
                                }
                                else
                                {
                                    // The group clash was ignored and there is no price clash. The
                                    // same name checks and save follow as on the path above.
                                    CommonUtilities.GetInstance().SelectedMapping = _NewMapping;
                                    if (textBoxMappingName.Text.Trim().TrimEnd(new char[0]).TrimStart(new char[0]) == String.Empty)
                                    {
                                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        textBoxMappingName.Focus();
                                        return;
                                    }
                                    if (MappingsList != null)
                                    {
                                        for (Int32 MappingsListIndex = 0; MappingsListIndex < MappingsList.Length; MappingsListIndex++)
                                        {
                                            if (MappingsList[MappingsListIndex] == null)
                                                break;
                                            // Refuses any existing name equal to the typed one
                                            // once both are lower-cased and trimmed. del is not
                                            // consulted here.
                                            if (MappingsList[MappingsListIndex].ToString().ToLower().TrimStart(new char[0]).TrimEnd(new char[0]).Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd(new char[0]).TrimStart(new char[0]))
                                            {
                                                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                return;
                                            }
                                        }
                                    }
                                    _NewMapping.Save();
                                    flag = true;

                                    comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart(new char[0]).TrimEnd(new char[0]).Trim());
                                    MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), _NewMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                            }
                        }
                        else
                        {

                            // No group clash, so only the price clash is asked about before the
                            // save.
                            if (isAPPMapSelected == false)
                            {
                                String ErrorMessage = "This Item Service mapping contains invalid mapping fields .Please either select SalesOrPurchasePrice or SalesOrPurchasePricePercent.If you have not selected SalesOrPurchasePrice then select SalesOrPurchasePricePercent. If you click Ignore it will proceed without changing mapping.";
                                DialogResult result = CommonUtilities.ShowMappingMessage(ErrorMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(result) == ("Cancel"))
                                {
                                    return;
                                }
                                else if (Convert.ToString(result) == ("Ignore"))
                                {
                                    CommonUtilities.GetInstance().SelectedMapping = _NewMapping;
                                    if (textBoxMappingName.Text.Trim().TrimEnd(new char[0]).TrimStart(new char[0]) == String.Empty)
                                    {
                                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        textBoxMappingName.Focus();
                                        return;
                                    }
                                    if (MappingsList != null)
                                    {
                                        for (Int32 MappingsListIndex = 0; MappingsListIndex < MappingsList.Length; MappingsListIndex++)
                                        {
                                            if (MappingsList[MappingsListIndex] == null)
                                                break;
                                            // When del is disabled, a matching name is refused as
                                            // on the other paths. When del is enabled, a match
                                            // calls Remove on the new mapping instead and the loop
                                            // carries on. Save below still runs, so on this path a
                                            // duplicate name is not refused.
                                            if (!del.Enabled)
                                            {
                                                if (MappingsList[MappingsListIndex].ToString().ToLower().TrimStart(new char[0]).TrimEnd(new char[0]).Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd(new char[0]).TrimStart(new char[0]))
                                                {
                                                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    return;
                                                }

                                            }
                                            else
                                            {
                                                // This comparison lower-cases and trims both names,
                                                // the same test the disabled-del branch uses.
                                                if (MappingsList[MappingsListIndex].ToString().ToLower().Trim() == textBoxMappingName.Text.ToLower().Trim())
                                                    _NewMapping.Remove();
                                            }
                                        }
                                    }
                                    // Reached after the name checks. With del enabled this runs
                                    // even when the loop above found a matching name.
                                    _NewMapping.Save();
                                    flag = true;

                                    comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart(new char[0]).TrimEnd(new char[0]).Trim());
                                    MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), _NewMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                            }
                            else
                            {
                                // Both checks passed. This is the plain path for a new mapping,
                                // with the same del-dependent duplicate handling as the
                                // price-clash path above.
                                CommonUtilities.GetInstance().SelectedMapping = _NewMapping;
                                if (textBoxMappingName.Text.Trim().TrimEnd(new char[0]).TrimStart(new char[0]) == String.Empty)
                                {
                                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    textBoxMappingName.Focus();
                                    return;
                                }
                                if (MappingsList != null)
                                {
                                    for (Int32 MappingsListIndex = 0; MappingsListIndex < MappingsList.Length; MappingsListIndex++)
                                    {
                                        if (MappingsList[MappingsListIndex] == null)
                                            break;
                                        // With del disabled, a name already in MappingsList stops
                                        // the save with MSG026.
                                        if (!del.Enabled)
                                        {
                                            if (MappingsList[MappingsListIndex].ToString().ToLower().TrimStart(new char[0]).TrimEnd(new char[0]).Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd(new char[0]).TrimStart(new char[0]))
                                            {
                                                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                return;
                                            }

                                        }
                                        else
                                        {
                                            // With del enabled, a name match leads to Remove on
                                            // the new mapping, and the save that follows still
                                            // goes ahead.
                                            if (MappingsList[MappingsListIndex].ToString().ToLower().Trim() == textBoxMappingName.Text.ToLower().Trim())
                                                _NewMapping.Remove();
                                        }

                                    }
                                }
                                _NewMapping.Save();
                                flag = true;

                                comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart(new char[0]).TrimEnd(new char[0]).Trim());
                                MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), _NewMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                            }
                        }
                    }
                    else
                    {
                        // No row of the new mapping was mapped, so nothing is saved and the form
                        // stays open.
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // Closes the form with OK after the new-mapping validation block. Every Cancel or
                // failed check above has already returned.
                DialogResult = DialogResult.OK;
                this.Close();
            }


        }
    }
}

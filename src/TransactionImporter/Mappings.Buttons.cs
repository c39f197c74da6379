/*
 * Handles the buttons and grid events of the mapping form, where each grid row pairs a field key
 * (column 0) with a source column choice (column 1), a constant (column 2) and a function (column
 * 3). Save picks one save routine from the connected software, the file extension and the selected
 * import type. The XML save routine writes the grid either into the stored mapping picked in
 * comboBoxMappingNames or into a new mapping named in textBoxMappingName. The `flag` field is set
 * after any successful save so that Cancel still returns OK, and m_Mode decides between updating
 * and creating. Changing the import type stores it on the shared CommonUtilities instance and
 * rebuilds the mapping-name list, whose index 0 is always a placeholder that the save routines
 * treat as no selection.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using BriveVel;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        #region private Event Methods

        /// <summary>
        /// Refuses an empty grid, calls AddingConstantValues, then runs exactly one save routine.
        /// For QuickBooks with a non-XML file it picks by SelectedImportType. For QuickBooks with
        /// an XML file it always calls saveXmlMapping, whatever the import type. For MYOB it picks
        /// by SelectedMYOBImportType. An import type with no branch, or any other ConnectedSoft
        /// value, saves nothing and shows no message. Any exception from the chosen routine is
        /// logged and reported with a generic error box, and the form stays open.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty grid has nothing to map, so the method stops before
                // AddingConstantValues runs.
                if (dataGridViewMapping.Rows.Count == 0)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG036"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // This runs before the dispatch below, so every save routine sees whatever it
                // sets. It is inside the try, so its failures also take the logged-error path.
                AddingConstantValues();

                // ConnectedSoft is an exact, case-sensitive string comparison; only "QuickBooks"
                // and "MYOB" lead anywhere.
                if (ConnectedSoft == "QuickBooks")
                {
                    // The extension is compared without a dot and case-sensitively, so only
                    // exactly "xml" routes to saveXmlMapping; for example, "XML" would take the
                    // per-type branch instead.
                    if (CommonUtilities.GetInstance().BrowseFileExtension.Equals("xml") == false)
                    {
                        // SelectedImportType is the value that
                        // comboBoxTmportType_SelectedIndexChanged stored on the shared instance
                        // when the user picked a QuickBooks import type.
                        if (CommonUtilities.GetInstance().SelectedImportType == ImportType.Journal)
                        {
                            SaveJournalMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.Estimate)
                        {
                            SaveEstimateMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.Customer)
                        {
                            SaveCustomerMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.Vendor)
                        {
                            SaveVendorMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.Employee)
                        {
                            SaveEmployeeMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemDiscount)
                        {
                            SaveItemDiscountMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemFixedAsset)
                        {
                            SaveItemFixedAssetMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemGroup)
                        {
                            SaveItemGroupMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemInventory)
                        {
                            SaveItemInventoryMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemInventoryAssembly)
                        {
                            SaveItemInventoryAssemblyMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemNonInventory)
                        {
                            SaveItemNonInventoryMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemOtherCharge)
                        {
                            SaveItemOtherChargeMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemPayment)
                        {
                            SaveItemPaymentMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemReceipt)
                        {
                            SaveItemReceiptMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemSalesTax)
                        {
                            SaveItemSalesTaxMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemSalesTaxGroup)
                        {
                            SaveItemSalesTaxGroupMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemService)
                        {
                            SaveItemServiceMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ItemSubtotal)
                        {
                            SaveItemSubtotalMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.Invoice)
                        {
                            SaveInvoiceMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.SalesOrder)
                        {
                            SaveSalesOrderMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.SalesReceipt)
                        {
                            SaveSalesReceiptMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.Bill)
                        {
                            SaveBillMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.VendorCredits)
                        {
                            SaveVendorCreditMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.TimeTracking)
                        {
                            SaveTimeTrackingMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.CreditMemo)
                        {
                            SaveCreditMemoMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.Deposit)
                        {
                            SaveDepositMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.Check)
                        {
                            // ImportType.Check and, further down, BillPaymentCheck are served by
                            // the Cheque-named save methods.
                            SaveChequeMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.CreditCardCharge)
                        {
                            SaveCreditCardChargeMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.CreditCardCredit)
                        {
                            SaveCreditCardCreditMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.ReceivePayment)
                        {
                            SaveReceivePaymentMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.BillPaymentCreditCard)
                        {
                            SaveBillPaymentCreditCardMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.BillPaymentCheck)
                        {
                            SaveBillPaymentChequeMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.PriceLevel)
                        {
                            SavePriceLevelMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.InventoryAdjustment)
                        {
                            SaveInventoryAdjustmentMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.PurchaseOrder)
                        {
                            SavePurchaseOrderMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.TransferInventory)
                        {
                            SaveTransferInventoryMapping();
                        }
                        else if (CommonUtilities.GetInstance().SelectedImportType == ImportType.CustomFieldList)
                        {
                            SaveCustomFieldMapping();
                        }
                    }
                    else
                    {
                        // On this route the import type is only recorded when saveXmlMapping
                        // creates a new mapping, as that mapping's ImType.
                        saveXmlMapping();
                    }
                }
                else if (ConnectedSoft == "MYOB")
                {
                    // MYOB uses its own enum on the shared instance, and only the quote, order and
                    // invoice types are handled here.
                    if (CommonUtilities.GetInstance().SelectedMYOBImportType == MYOBImportType.MYOBQuote)
                    {
                        SaveMYOBQuoteMapping();
                    }
                    else if (CommonUtilities.GetInstance().SelectedMYOBImportType == MYOBImportType.MYOBOrder)
                    {
                        SaveMYOBOrderMapping();
                    }
                    else if (CommonUtilities.GetInstance().SelectedMYOBImportType == MYOBImportType.MYOBInvoice)
                    {
                        SaveMYOBInvoiceMapping();
                    }
                }

            }
            catch (Exception ex)
            {
                // The message is logged before the stack trace; the user sees only the generic
                // message, not the exception text.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
           
        }

        /// <summary>
        /// Saves the current grid as a copy under a new name taken from the MessageMapping dialog.
        /// The stored mapping selected in comboBoxMappingNames supplies Mappings and MappingType,
        /// and the grid rows are then written over them. The copy is saved only if at least one row
        /// has a column or a constant, any required name is present and the new name is not already
        /// in MappingsList.
        /// </summary>
        private void saveAsXmlMapping()
        {
            string columnCount = string.Empty;

            // Index 0 is the "<Select Mapping Name>" placeholder; with the name box hidden there
            // is neither a chosen mapping nor a typed name to work from.
            if (((comboBoxMappingNames.SelectedIndex == 0) && (textBoxMappingName.Visible == false)))
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            MessageMapping frm = new MessageMapping();
            // Any result other than OK ends the method with nothing saved and the grid untouched.
            DialogResult result = frm.ShowDialog();

            if (result == DialogResult.OK)
            {                
                string mapName = frm.mapName;                
                
                UserMappingsCollection mapping = new UserMappingsCollection();
                // Both the base mapping's Mappings and its MappingType are taken from this lookup,
                // when it finds a mapping.
                UserMappings selectedMapping = mapping.GetUserMapping(comboBoxMappingNames.Text);

                UserMappings mappingNew = new UserMappings();                
                mappingNew.Name = frm.mapName;
                // When the combo text matches no stored mapping, mappingNew keeps the Mappings and
                // MappingType of a freshly constructed UserMappings.
                if (selectedMapping != null)
                {
                    mappingNew.Mappings = selectedMapping.Mappings;
                    mappingNew.MappingType = selectedMapping.MappingType;    
                }
            
                // Row rules shared with saveXmlMapping: a column 1 value of "<None>" or empty
                // becomes null, and any non-empty constant in column 2 clears column 1, so a
                // constant wins over a column choice. These writes change the grid itself, not
                // only the saved copy.
                for (int mapIndex = 0; mapIndex < dataGridViewMapping.RowCount; mapIndex++)
                {
                    if (dataGridViewMapping.Rows[mapIndex].Cells[1].Value != null)
                    {
                        if (dataGridViewMapping.Rows[mapIndex].Cells[1].Value.ToString().Equals("<None>")
                            || dataGridViewMapping.Rows[mapIndex].Cells[1].Value.ToString() == string.Empty)
                        {
                            dataGridViewMapping.Rows[mapIndex].Cells[1].Value = null;
                        }
                    }

                    if (dataGridViewMapping.Rows[mapIndex].Cells[2].Value != null)
                    {
                        if (dataGridViewMapping.Rows[mapIndex].Cells[2].Value.ToString() != string.Empty)
                        {
                            // Example: a row with "Amount" in column 1 and "100" in column 2 ends
                            // with column 1 null, and saves "" in Mappings and "100" in
                            // ConstantMappingsXML.
                            dataGridViewMapping.Rows[mapIndex].Cells[1].Value = null;
                        }
                    }

                    // Column 0 of every row must be non-null, since ToString is called on it to
                    // form the key.
                    mappingNew.Mappings.Set(dataGridViewMapping.Rows[mapIndex].Cells[0].Value.ToString(), dataGridViewMapping.Rows[mapIndex].Cells[1].Value == null ? string.Empty : dataGridViewMapping.Rows[mapIndex].Cells[1].Value.ToString());                    
                    // ConstantMappingsXML is addressed by position: its key at index mapIndex is
                    // paired with grid row mapIndex, so the grid's row order must match that
                    // collection's key order.
                    mappingNew.ConstantMappingsXML.Set(mappingNew.ConstantMappingsXML.GetKey(mapIndex).ToString(), dataGridViewMapping.Rows[mapIndex].Cells[2].Value == null ? string.Empty : dataGridViewMapping.Rows[mapIndex].Cells[2].Value.ToString());                    
                    // A null function or the "<None>" choice is stored as an empty string.
                    mappingNew.FunctionMappings.Set(dataGridViewMapping.Rows[mapIndex].Cells[0].Value.ToString(), dataGridViewMapping.Rows[mapIndex].Cells[3].Value == null || dataGridViewMapping.Rows[mapIndex].Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dataGridViewMapping.Rows[mapIndex].Cells[3].Value.ToString());
                    
                    // columnCount holds one character per row: "1" when the row has a column or a
                    // constant, else "0". For example, rows (column, blank), (blank, blank),
                    // (blank, constant) give "101".
                    if (dataGridViewMapping.Rows[mapIndex].Cells[1].Value == null && dataGridViewMapping.Rows[mapIndex].Cells[2].Value == null)
                    {
                        columnCount += "0";
                    }
                    else
                    {
                        columnCount += "1";
                    }
                   
                }
                // At least one "1" is required; a string such as "000" means the mapping would be
                // empty, and it is rejected with an information message.
                if (columnCount.Contains("1"))
                {
                    // In mode 0 the name box must also be filled, even though the saved name comes
                    // from the dialog.
                    if (m_Mode == 0)
                    {
                        if (textBoxMappingName.Text.Trim() == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }

                    // The duplicate check is case-insensitive and trimmed against the dialog name;
                    // the first null entry ends the scan, so entries after it are not compared.
                    if (MappingsList != null)
                    {
                        for (int count = 0; count < MappingsList.Length; count++)
                        {
                            if (MappingsList[count] == null)
                            {
                                break;
                            }

                            if (MappingsList[count].ToString().ToLower().Trim() == mapName.ToLower().Trim())
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }
                        // Saving happens only after all the checks pass. Setting flag makes Cancel
                        // later return OK, and adding the name lets the user pick it without
                        // reloading the list.
                        mappingNew.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                        mappingNew.Save();
                        flag = true;
                        comboBoxMappingNames.Items.Add(mappingNew.Name);
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mappingNew.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);                    
                }
                else
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Writes the grid into a mapping and saves it, in one of two modes. When m_Mode is not
        /// New, it requires a real selection, loads the stored mapping by the combo text and
        /// overwrites its three maps from the grid. In New mode it builds a mapping named from
        /// textBoxMappingName, with ImType from SelectedImportType and MappingType from
        /// ConnectedSoft. Validation failures return early and leave the form open; after a save
        /// the form closes with DialogResult OK.
        /// </summary>
        private void saveXmlMapping()
        {
            string columnCount = string.Empty;
            if (m_Mode != MappingMode.New)
            {
                // Index 0 is the placeholder entry, so updating needs a real stored mapping
                // chosen.
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }


            if (m_Mode != MappingMode.New)
            {
                UserMappingsCollection mapping = new UserMappingsCollection();

                UserMappings selectedMapping = mapping.GetUserMapping(comboBoxMappingNames.Text);
                if (selectedMapping != null)
                {
                    // The row rules match saveAsXmlMapping: "<None>" or empty becomes null, and a
                    // constant clears the column choice. The loaded mapping object receives the
                    // values.
                    for (int mapIndex = 0; mapIndex < dataGridViewMapping.RowCount; mapIndex++)
                    {
                        if (dataGridViewMapping.Rows[mapIndex].Cells[1].Value != null)
                        {
                            if (dataGridViewMapping.Rows[mapIndex].Cells[1].Value.ToString().Equals("<None>")
                                || dataGridViewMapping.Rows[mapIndex].Cells[1].Value.ToString() == string.Empty)
                            {
                                dataGridViewMapping.Rows[mapIndex].Cells[1].Value = null;
                            }
                        }

                        if (dataGridViewMapping.Rows[mapIndex].Cells[2].Value != null)
                        {
                            if (dataGridViewMapping.Rows[mapIndex].Cells[2].Value.ToString() != string.Empty)
                            {
                                dataGridViewMapping.Rows[mapIndex].Cells[1].Value = null;
                            }
                        }

                        selectedMapping.Mappings.Set(dataGridViewMapping.Rows[mapIndex].Cells[0].Value.ToString(), dataGridViewMapping.Rows[mapIndex].Cells[1].Value == null ? string.Empty : dataGridViewMapping.Rows[mapIndex].Cells[1].Value.ToString());
                        // The constant key again comes from position mapIndex in
                        // ConstantMappingsXML, so row order and key order must agree.
                        selectedMapping.ConstantMappingsXML.Set(selectedMapping.ConstantMappingsXML.GetKey(mapIndex).ToString(), dataGridViewMapping.Rows[mapIndex].Cells[2].Value == null ? string.Empty : dataGridViewMapping.Rows[mapIndex].Cells[2].Value.ToString());
                        selectedMapping.FunctionMappings.Set(dataGridViewMapping.Rows[mapIndex].Cells[0].Value.ToString(), (dataGridViewMapping.Rows[mapIndex].Cells[3].Value == null || dataGridViewMapping.Rows[mapIndex].Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : dataGridViewMapping.Rows[mapIndex].Cells[3].Value.ToString());
                        // Same "0"/"1" per-row flag string as in saveAsXmlMapping; one "1" is
                        // enough to save.
                        if (dataGridViewMapping.Rows[mapIndex].Cells[1].Value == null && dataGridViewMapping.Rows[mapIndex].Cells[2].Value == null)
                        {
                            columnCount += "0";
                        }
                        else
                        {
                            columnCount += "1";
                        }
                    }

                    if (columnCount.Contains("1"))
                    {
                        // flag is set only after Save returns, so a save that throws leaves Cancel
                        // returning Cancel.
                        selectedMapping.Save();
                        flag = true;
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart(' ').TrimEnd(' ').Trim());
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), selectedMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // An all-"0" result returns before the close below, so the user can still
                        // fill in the grid.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                }
                // Closing with OK tells the form's caller that it should re-read the mappings.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                UserMappings mapping = new UserMappings();
                if (mapping != null)
                {
                    // The same trimmed text is used for the name, the empty check, the duplicate
                    // check and the new combo entry.
                    mapping.Name = textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                    // ImType is the enum's ToString, which is the string
                    // comboBoxTmportType_SelectedIndexChanged compares when it filters the names
                    // list.
                    mapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    mapping.MappingType = ConnectedSoft;
                    for (int mapIndex = 0; mapIndex < dataGridViewMapping.RowCount; mapIndex++)
                    {
                        if (dataGridViewMapping.Rows[mapIndex].Cells[1].Value != null)
                        {
                            if (dataGridViewMapping.Rows[mapIndex].Cells[1].Value.ToString().Equals("<None>")
                                || dataGridViewMapping.Rows[mapIndex].Cells[1].Value.ToString() == string.Empty)
                            {
                                dataGridViewMapping.Rows[mapIndex].Cells[1].Value = null;
                            }
                        }

                        if (dataGridViewMapping.Rows[mapIndex].Cells[2].Value != null)
                        {
                            if (dataGridViewMapping.Rows[mapIndex].Cells[2].Value.ToString() != string.Empty)
                            {
                                dataGridViewMapping.Rows[mapIndex].Cells[1].Value = null;
                            }
                        }

                        mapping.Mappings.Set(dataGridViewMapping.Rows[mapIndex].Cells[0].Value.ToString(), dataGridViewMapping.Rows[mapIndex].Cells[1].Value == null ? string.Empty : dataGridViewMapping.Rows[mapIndex].Cells[1].Value.ToString());
                        // The new mapping's ConstantMappingsXML keys are read by position, so the
                        // row order must match that collection's key order here as well.
                        mapping.ConstantMappingsXML.Set(mapping.ConstantMappingsXML.GetKey(mapIndex).ToString(), dataGridViewMapping.Rows[mapIndex].Cells[2].Value == null ? string.Empty : dataGridViewMapping.Rows[mapIndex].Cells[2].Value.ToString());
                        mapping.FunctionMappings.Set(dataGridViewMapping.Rows[mapIndex].Cells[0].Value.ToString(), (dataGridViewMapping.Rows[mapIndex].Cells[3].Value == null || dataGridViewMapping.Rows[mapIndex].Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : dataGridViewMapping.Rows[mapIndex].Cells[3].Value.ToString());
                        // Builds the per-row "0"/"1" flag string in the same way as the update
                        // branch.
                        if (dataGridViewMapping.Rows[mapIndex].Cells[1].Value == null && dataGridViewMapping.Rows[mapIndex].Cells[2].Value == null)
                        {
                            columnCount += "0";
                        }
                        else
                        {
                            columnCount += "1";
                        }
                    }

                    if (columnCount.Contains("1"))
                    {
                        // The mapping is published on the shared instance before the name checks,
                        // so it stays set there even when a check below returns without saving.
                        CommonUtilities.GetInstance().SelectedMapping = mapping;
                        // A blank name moves focus back to the name box so the user can type one
                        // and save again.
                        if (textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            textBoxMappingName.Focus();
                            return;
                        }

                        // Case-insensitive, trimmed comparison against existing names; scanning
                        // stops at the first null entry in MappingsList.
                        if (MappingsList != null)
                        {
                            for (int count = 0; count < MappingsList.Length; count++)
                            {
                                if (MappingsList[count] == null)
                                {
                                    break;
                                }

                                if (MappingsList[count].ToString().ToLower().Trim().TrimEnd().TrimStart() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }

                        // Saving happens only after the content, name and duplicate checks have
                        // all passed.
                        mapping.Save();
                        flag = true;
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim().TrimEnd().TrimStart());
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // This is reached only after a save, because every failed check above returns and
                // keeps the form open for correction.
                DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Clears SelectedMappingName on the shared instance. The form returns OK if any save
        /// succeeded during this session (flag), so the caller refreshes even when the user leaves
        /// through Cancel.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            CommonUtilities.GetInstance().SelectedMappingName = string.Empty;
            if (flag == true)
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
            this.Close();
        }

        /// <summary>
        /// Reapplies the same column 1 editability styling as dataGridViewMapping_CellEnter, then
        /// opens the HTML help page. Both steps swallow every exception, so a styling or launch
        /// failure gives no message.
        /// </summary>
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            try
            {
                DataGridViewCellStyle dgvstReadOnly = new DataGridViewCellStyle();
                dgvstReadOnly.ForeColor = Color.White;
                dgvstReadOnly.SelectionForeColor = Color.Gray;

                DataGridViewCellStyle dgvcsEditable = new DataGridViewCellStyle();
                dgvcsEditable.ForeColor = Color.Black;

                // Column 2 null or empty makes column 1 an editable dropdown with black text. Any
                // constant makes column 1 read-only, hides its dropdown button and draws its text
                // white.
                for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                {
                    if (dataGridViewMapping.Rows[i].Cells[2].Value == null)
                    {
                        // The cast needs every column 1 cell to be a DataGridViewComboBoxCell. A
                        // failed cast is caught by the empty catch, and the remaining rows keep
                        // their old style.
                        DataGridViewComboBoxCell comboCell = (DataGridViewComboBoxCell)dataGridViewMapping.Rows[i].Cells[1];
                        comboCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                        comboCell.Style = dgvcsEditable;
                        comboCell.ReadOnly = false;
                    }
                    else if (dataGridViewMapping.Rows[i].Cells[2].Value.ToString() == string.Empty)
                    {
                        DataGridViewComboBoxCell comboCell = (DataGridViewComboBoxCell)dataGridViewMapping.Rows[i].Cells[1];
                        comboCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                        comboCell.Style = dgvcsEditable;
                        comboCell.ReadOnly = false;
                    }
                    else
                    {
                        DataGridViewComboBoxCell comboCell = (DataGridViewComboBoxCell)dataGridViewMapping.Rows[i].Cells[1];
                        comboCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                        comboCell.Style = dgvstReadOnly;
                        comboCell.ReadOnly = true;
                    }
                }
            }
            catch 
            {
            }
            // open html help page
            try
            {
                // The path is built from the application's startup folder and passed to explorer
                // as its argument.
                System.Diagnostics.Process.Start("explorer", Application.StartupPath + "\\HELP\\TI_Help.htm");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reacts to a new import type by refreshing links and functions for it and resizing the
        /// grid. Unless MappingFlag is set, it also stores the choice on the shared instance for
        /// the connected software, reloads the stored mappings and rebuilds the names list. That
        /// list starts with the placeholder at index 0, followed by the mappings whose ImType
        /// equals the selected item's text.
        /// </summary>
        private void comboBoxTmportType_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetLinks(comboBoxTmportType.SelectedItem.ToString().Trim());
            // The function column's data source is cleared before SetFunctions runs for the new
            // type.
            DataGridViewColumnsFunction.DataSource = null;
            SetFunctions(comboBoxTmportType.SelectedItem.ToString().Trim());
            SetGridViewWidth("New");
            // When MappingFlag is true, everything below is skipped, so the shared import type and
            // the names list keep their current values.
            if (MappingFlag == false)
            {
                if (comboBoxTmportType.SelectedIndex != -1)
                {
                    if (ConnectedSoft == "QuickBooks")
                    {
                        // The cast means the combo's items must be values of the enum that matches
                        // ConnectedSoft.
                        CommonUtilities.GetInstance().SelectedImportType = (ImportType)comboBoxTmportType.SelectedItem;
                    }
                    else if (ConnectedSoft == "MYOB")
                    {
                        CommonUtilities.GetInstance().SelectedMYOBImportType = (MYOBImportType)comboBoxTmportType.SelectedItem;
                    }
                }

                UserMappingsCollection usermapping;
                // The same exact "xml" test as the Save button decides whether mappings come from
                // Load or from LoadXSL.
                if (CommonUtilities.GetInstance().BrowseFileExtension.Equals("xml") == false)
                {
                    usermapping = new UserMappingsCollection().Load();
                }
                else
                {
                    usermapping = new UserMappingsCollection().LoadXSL();
                }

                comboBoxMappingNames.Items.Clear();

                // This placeholder always sits at index 0, which both save routines treat as no
                // mapping chosen.
                comboBoxMappingNames.Items.Add("<Select Mapping Name>");
                foreach (UserMappings mapping in usermapping)
                {
                    // The match is an exact comparison of the enum's text with the stored ImType,
                    // which the save routines write with SelectedImportType.ToString().
                    if (comboBoxTmportType.SelectedItem.ToString() == mapping.ImType)
                    {
                        comboBoxMappingNames.Items.Add(mapping.Name);    
                    }
                    else
                    {
                        // Each stored mapping of another import type clears the grid rows.
                        dataGridViewMapping.Rows.Clear();
                    }
                }

                // In New mode the grid is rebuilt through SetMappGrid with an empty name after the
                // list is refilled.
                if (m_Mode == MappingMode.New)
                {
                    SetMappGrid(string.Empty);
                }
            }
        }

        /// <summary>
        /// Recomputes column 1 editability for every row whenever any cell is entered. A constant
        /// typed into column 2 therefore locks column 1 as soon as the user moves to another cell,
        /// and clearing the constant unlocks it again. Exceptions are swallowed, as in the help
        /// handler.
        /// </summary>
        private void dataGridViewMapping_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridViewCellStyle dgvstReadOnly = new DataGridViewCellStyle();
                dgvstReadOnly.ForeColor = Color.White;
                dgvstReadOnly.SelectionForeColor = Color.Gray;

                DataGridViewCellStyle dgvcsEditable = new DataGridViewCellStyle();

                dgvcsEditable.ForeColor = Color.Black;

                for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                {
                    // A null or empty constant leaves column 1 open for a column choice; any other
                    // text makes it read-only with white text and no dropdown button.
                    if (dataGridViewMapping.Rows[i].Cells[2].Value == null)
                    {
                        DataGridViewComboBoxCell comboCell = (DataGridViewComboBoxCell)dataGridViewMapping.Rows[i].Cells[1];
                        comboCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                        comboCell.Style = dgvcsEditable;
                        comboCell.ReadOnly = false;
                    }
                    else if (dataGridViewMapping.Rows[i].Cells[2].Value.ToString() == string.Empty)
                    {
                        DataGridViewComboBoxCell comboCell = (DataGridViewComboBoxCell)dataGridViewMapping.Rows[i].Cells[1];
                        comboCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                        comboCell.Style = dgvcsEditable;
                        comboCell.ReadOnly = false;
                    }
                    else
                    {
                        DataGridViewComboBoxCell comboCell = (DataGridViewComboBoxCell)dataGridViewMapping.Rows[i].Cells[1];
                        comboCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                        comboCell.Style = dgvstReadOnly;
                        comboCell.ReadOnly = true;
                    }
                }
            }
            catch 
            {
            }
        }

        #endregion

    }
}

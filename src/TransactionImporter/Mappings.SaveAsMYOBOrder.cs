/*
 * Saves the field mapping shown in the grid as a new, separately named mapping for an order
 * import. A name comes from a dialog, then each grid row's chosen sheet column is checked against
 * the test sheet's column names. Each row is then normalised in place: "<None>" or blank column
 * choices become null, and over-long or unparsable constant values prompt the user. Each row's
 * column, constant and function values are written into the new mapping, whose column entries
 * start as a copy of the selected mapping's. The mapping is saved only when some row keeps a
 * column or constant and the dialog's name is not already in MappingsList, and the name is then
 * added to the combo box.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using BriveVel;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {

        /// <summary>
        /// Takes no arguments and returns nothing. It reads the grid, the combo box, the name text
        /// box, m_Mode, MappingsList and TestSheetName, and on success sets flag and adds a combo
        /// item. A return from inside the row loop leaves the rows already visited with their cells
        /// rewritten, because the grid is edited in place rather than copied.
        /// </summary>
        protected void SaveAsMYOBOrder()
        {
            #region SaveAsMYOBOrder()
            // Holds one character per grid row: "1" when the row keeps a column or constant, "0"
            // when both are null. The check at the end uses it to decide whether anything is worth
            // saving.
            string strStatus = string.Empty;
            // Stops before the name dialog when the first combo entry is selected and the name
            // text box is hidden. With the text box visible, index 0 passes, and any other index
            // always passes.
            if (comboBoxMappingNames.SelectedIndex == 0 && !textBoxMappingName.Visible)
            {
                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The name for the copy comes from this dialog. mapName is read only after OK, and any
            // other result ends the method with nothing changed.
            MessageMapping dlg = new MessageMapping();
            DialogResult diaResult = dlg.ShowDialog();
            if (diaResult == DialogResult.OK)
            {
                // mappingname is the value the duplicate check near the end compares against
                // MappingsList; newMyob.Name is set from the same dlg.mapName.
                string mappingname = dlg.mapName;
                // The selected mapping comes from the shared CommonUtilities instance. When it is
                // null, the sheet column check below is skipped, and the copy keeps the Mappings
                // and MappingType its own constructor gave it.
                UserMappings selectedMyob = CommonUtilities.GetInstance().SelectedMapping;
                UserMappings newMyob = new UserMappings();

                _ = GetInstance();
                // Column names of the test sheet, used to confirm that each grid row names a
                // column that exists. A null result also skips that check.
                Collection<string> lstExcelColumns = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);

                // Both values must be non-null for the column check to run. If either is null, any
                // grid content goes straight on to the save loop.
                if (lstExcelColumns != null && selectedMyob != null)
                {
                    // isValid starts false, so a grid with no rows at all ends the loop
                    // still false and shows the warning below.
                    bool isValid = false;
                    for (int index = 0; index < dataGridViewMapping.Rows.Count; index++)
                    {
                        // GridColumn gives the column chosen for the row at this index. An empty
                        // string means no column was chosen, which counts as valid.
                        if (GridColumn(index) != string.Empty)
                        {
                            // Collection<string>.Contains uses default string equality, so the
                            // match is exact and case-sensitive: a row set to "amount" fails
                            // against a sheet column named "Amount".
                            isValid = (lstExcelColumns).Contains(GridColumn(index));
                        }
                        else
                        {
                            //None is valid
                            isValid = true;
                        }
                        // Worked case: with sheet columns A and B and grid rows naming A, nothing,
                        // then Z, the first two rows pass. The third sets isValid false and the
                        // loop stops there.
                        if (!isValid)
                        {
                            break;
                        }
                    }

                    // Rejects the whole save before any grid cell or mapping entry has been
                    // touched, so nothing needs undoing on this path.
                    if (!isValid)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                // The copy gets the name from the dialog and, when a mapping is selected, its type.
                // Its entries then start from that mapping's entries, and the grid then sets each
                // one field by field.
                newMyob.Name = dlg.mapName;
                // The NameValueCollection copy constructor builds a separate collection. The Set
                // calls in the row loop therefore change only the copy, never the selected
                // mapping's own entries.
                newMyob.Mappings = selectedMyob != null ? new System.Collections.Specialized.NameValueCollection(selectedMyob.Mappings) : newMyob.Mappings;
                newMyob.MappingType = selectedMyob != null ? selectedMyob.MappingType : newMyob.MappingType;

                // In each row, cell 1 holds the value saved to Mappings, cell 2 the one saved to
                // ConstantMappings and cell 3 the one saved to FunctionMappings. The switch
                // normalises or checks cells 1 and 2 before the row is written into the copy.
                foreach (DataGridViewRow dataGridRow in dataGridViewMapping.Rows)
                {
                    // Every row needs a non-null value in cell 0, since ToString is called on it
                    // here and again in the three Set calls. A field name that matches no case
                    // passes through the switch untouched and is still saved below.
                    switch (dataGridRow.Cells[0].Value.ToString())
                    {
                        // Most cases, like this one, only turn a cell 1 of "<None>" or an empty
                        // string into null. The row then counts as unmapped in strStatus and is
                        // saved as an empty string. A null cell 1 is left alone.
                        case "CoLastName":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "FirstName":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "AddressLine1":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "AddressLine2":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "AddressLine3":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "AddressLine4":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        // The phone and fax cases do the same cell 1 normalisation and then add a
                        // length check on the constant in cell 2.
                        case "Phone1":
                            if (dataGridRow.Cells[1].Value != null)
                            {
                                if (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataGridRow.Cells[1].Value = null;
                                }
                            }
                            // Only a constant longer than 21 characters prompts: 21 characters
                            // pass silently, 22 show the warning. An empty or null constant is
                            // never measured.
                            if (dataGridRow.Cells[2].Value != null && dataGridRow.Cells[2].Value.ToString() != string.Empty && dataGridRow.Cells[2].Value.ToString().Length > 21)
                            {
                                string message = "This Phone1 constant value (" + dataGridRow.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                // The reply is compared by its enum name, so only Cancel and
                                // Ignore act. Any other reply leaves both cells as they are and
                                // the row carries on.
                                DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                if (Convert.ToString(result) == "Cancel")
                                {
                                    // Cancel clears both cells of this row and leaves the whole
                                    // method, so nothing is saved and the copy is dropped. The
                                    // cleared cells and every earlier row's edits stay in the
                                    // grid.
                                    dataGridRow.Cells[1].Value = null;
                                    dataGridRow.Cells[2].Value = null;
                                    return;
                                }
                                else if (Convert.ToString(result) == "Ignore")
                                {
                                    // Ignore clears only cell 1. The long constant stays and is
                                    // saved as entered, and the check after the switch would clear
                                    // cell 1 anyway because the constant is non-empty.
                                    dataGridRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Phone2, Phone3 and Fax repeat Phone1's normalisation, its 21-character
                        // limit and its Cancel and Ignore handling; only the field named in the
                        // message differs.
                        case "Phone2":
                            if (dataGridRow.Cells[1].Value != null)
                            {
                                if (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataGridRow.Cells[1].Value = null;
                                }
                            }
                            if (dataGridRow.Cells[2].Value != null && dataGridRow.Cells[2].Value.ToString() != string.Empty && dataGridRow.Cells[2].Value.ToString().Length > 21)
                            {
                                string message = "This Phone2 constant value (" + dataGridRow.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                if (Convert.ToString(result) == "Cancel")
                                {
                                    dataGridRow.Cells[1].Value = null;
                                    dataGridRow.Cells[2].Value = null;
                                    return;
                                }
                                else if (Convert.ToString(result) == "Ignore")
                                {
                                    dataGridRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Phone3":
                            if (dataGridRow.Cells[1].Value != null)
                            {
                                if (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataGridRow.Cells[1].Value = null;
                                }
                            }
                            if (dataGridRow.Cells[2].Value != null && dataGridRow.Cells[2].Value.ToString() != string.Empty && dataGridRow.Cells[2].Value.ToString().Length > 21)
                            {
                                string message = "This Phone3 constant value (" + dataGridRow.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                if (Convert.ToString(result) == "Cancel")
                                {
                                    dataGridRow.Cells[1].Value = null;
                                    dataGridRow.Cells[2].Value = null;
                                    return;
                                }
                                else if (Convert.ToString(result) == "Ignore")
                                {
                                    dataGridRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Fax":
                            if (dataGridRow.Cells[1].Value != null)
                            {
                                if (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataGridRow.Cells[1].Value = null;
                                }
                            }
                            if (dataGridRow.Cells[2].Value != null && dataGridRow.Cells[2].Value.ToString() != string.Empty && dataGridRow.Cells[2].Value.ToString().Length > 21)
                            {
                                string message = "This Fax constant value (" + dataGridRow.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                if (Convert.ToString(result) == "Cancel")
                                {
                                    dataGridRow.Cells[1].Value = null;
                                    dataGridRow.Cells[2].Value = null;
                                    return;
                                }
                                else if (Convert.ToString(result) == "Ignore")
                                {
                                    dataGridRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Email":
                            if (dataGridRow.Cells[1].Value != null)
                            {
                                if (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataGridRow.Cells[1].Value = null;
                                }
                            }
                            // Email follows the phone pattern with a larger limit: a constant of
                            // 255 characters passes, and 256 or more prompts.
                            if (dataGridRow.Cells[2].Value != null && dataGridRow.Cells[2].Value.ToString() != string.Empty && dataGridRow.Cells[2].Value.ToString().Length > 255)
                            {
                                string message = "This Email constant value (" + dataGridRow.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                if (Convert.ToString(result) == "Cancel")
                                {
                                    dataGridRow.Cells[1].Value = null;
                                    dataGridRow.Cells[2].Value = null;
                                    return;
                                }
                                else if (Convert.ToString(result) == "Ignore")
                                {
                                    dataGridRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Inclusive":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "InvoiceNumber":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        // SaleDate, ShippingDate and ExpiryDate share this three-way check. If
                        // both cells are null, the row's checks are skipped. A null constant only
                        // normalises cell 1. A non-empty constant must parse as a date.
                        case "SaleDate":
                            // This break is needed because the next branch calls ToString on cell
                            // 1, which would throw if cell 1 were null along with the constant.
                            if (dataGridRow.Cells[1].Value == null && dataGridRow.Cells[2].Value == null)
                                break;
                            else if (dataGridRow.Cells[2].Value == null)
                            {
                                // Only a non-null cell 1 reaches this branch, since the both-null
                                // case has already broken out.
                                if (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataGridRow.Cells[1].Value = null;
                                }
                            }
                            else if ((dataGridRow.Cells[2].Value.ToString() != string.Empty))
                            {
                                // Only a non-empty constant gets here. A constant stored as an
                                // empty string skips all three branches and is saved as an empty
                                // constant. It still counts as set in strStatus because it is not
                                // null.
                                DateTime result;
                                // DateTime.TryParse uses the current culture. Any value it accepts
                                // ends the case with no prompt, and cell 1 is then cleared by the
                                // check after the switch.
                                if (DateTime.TryParse(dataGridRow.Cells[2].Value.ToString(), out result))
                                {
                                    break;
                                }

                                // A value the current culture rejects gets a second chance in the
                                // fixed form of two-digit day, two-digit month and four-digit year
                                // separated by slashes. It is read with the invariant culture, so
                                // that form is accepted whatever the machine's regional settings.
                                bool istrue = false;

                                try
                                {
                                    // ParseExact throws on a mismatch. The catch leaves istrue
                                    // false, and the parsed value itself is discarded.
                                    _ = DateTime.ParseExact(dataGridRow.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                    istrue = true;
                                }
                                catch
                                {
                                    istrue = false;
                                }

                                // Only a constant rejected by both parses reaches the prompt.
                                // Cancel and Ignore then act as in the phone cases, with Ignore
                                // keeping the unparsed constant in the saved mapping.
                                if (!istrue)
                                {
                                    string message = "This SaleDate constant value (" + dataGridRow.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dialogResult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dialogResult) == "Cancel")
                                    {
                                        dataGridRow.Cells[1].Value = null;
                                        dataGridRow.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(dialogResult) == "Ignore")
                                    {
                                        dataGridRow.Cells[1].Value = null;
                                    }
                                }

                            }
                            break;
                        case "CustomersNumber":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "ShipVia":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        // ItemNumber is the one field treated as required. A prompt comes for a
                        // row with neither column nor constant, or with a "<None>" or blank column
                        // and no constant, unless m_CustomerNameIndex is already non-zero.
                        case "ItemNumber":
                            if (dataGridRow.Cells[1].Value == null && dataGridRow.Cells[2].Value == null)
                            {

                                // m_CustomerNameIndex acts as a remembered answer. Ignore sets it
                                // to 1, and while it is not 0, later saves skip the prompt and
                                // just clear cell 1.
                                if (m_CustomerNameIndex == 0)
                                {
                                    string message = "This ItemNumber mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        // Cancel stores 0, so the next save attempt asks again. It
                                        // then clears cell 1 and abandons the save, like the other
                                        // Cancel branches.
                                        m_CustomerNameIndex = 0;
                                        dataGridRow.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(result) == "Ignore")
                                    {
                                        m_CustomerNameIndex = 1;
                                        dataGridRow.Cells[1].Value = null;
                                    }

                                }
                                dataGridRow.Cells[1].Value = null;
                            }
                            else if (dataGridRow.Cells[2].Value == null)
                            {
                                // The constant is null here, so cell 1 cannot be null as well. The
                                // prompt comes only when cell 1 holds "<None>" or an empty string;
                                // a real column choice passes untouched.
                                if (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string message = "This ItemNumber mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dataGridRow.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            dataGridRow.Cells[1].Value = null;
                                        }
                                    }
                                    // If the reply was not Cancel, a "<None>" or blank column ends
                                    // up null, so the row is saved as unmapped.
                                    dataGridRow.Cells[1].Value = null;
                                }
                            }
                            else if (dataGridRow.Cells[2].Value.ToString() != string.Empty)
                            {
                                // A non-empty constant wins over any column choice for ItemNumber,
                                // so no prompt is needed. An empty-string constant with a null
                                // column matches no branch and is saved without a prompt.
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "DeliveryStatus":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        // Quantity and the price, tax, freight and payment fields below get no
                        // numeric check; only the "<None>" and blank normalisation applies.
                        case "Quantity":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "Description":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "ExTaxPrice":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "IncTaxPrice":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "Discount":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "ExTaxTotal":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "IncTaxTotal":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "Comment":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "Memo":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "SalespersonLastName":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "SalespersonFirstName":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        // Same date handling as SaleDate: TryParse in the current culture, then
                        // the slash form with the invariant culture, then the prompt.
                        case "ShippingDate":
                            if (dataGridRow.Cells[1].Value == null && dataGridRow.Cells[2].Value == null)
                                break;
                            else if (dataGridRow.Cells[2].Value == null)
                            {
                                if (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataGridRow.Cells[1].Value = null;
                                }
                            }
                            else if ((dataGridRow.Cells[2].Value.ToString() != string.Empty))
                            {
                                DateTime result;
                                if (DateTime.TryParse(dataGridRow.Cells[2].Value.ToString(), out result))
                                {
                                    break;
                                }

                                bool istrue = false;

                                try
                                {
                                    DateTime.ParseExact(dataGridRow.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                    istrue = true;
                                }
                                catch
                                {
                                    istrue = false;
                                }

                                if (!istrue)
                                {
                                    string message = "This ShippingDate constant value (" + dataGridRow.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dialogResult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dialogResult) == "Cancel")
                                    {
                                        dataGridRow.Cells[1].Value = null;
                                        dataGridRow.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(dialogResult) == "Ignore")
                                    {
                                        dataGridRow.Cells[1].Value = null;
                                    }
                                }

                            }
                            break;
                        case "TaxCode":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "NonGSTLCTAmount":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "GSTAmount":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "LCTAmount":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "FreightExTaxAmount":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "FreightIncTaxAmount":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "FreightTaxCode":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "FreightNonGSTLCTAmount":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "FreightGSTAmount":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "FreightLCTAmount":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "PaymentIsDue":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "DiscountDays":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "BalanceDueDays":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "PercentDiscount":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "PercentMonthlyCharge":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "AmountPaid":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "PaymentMethod":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "PaymentNotes":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "CardNumber":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        // ExpiryDate reuses the SaleDate checks and prompt unchanged apart from
                        // the field named in the message.
                        case "ExpiryDate":
                            if (dataGridRow.Cells[1].Value == null && dataGridRow.Cells[2].Value == null)
                                break;
                            else if (dataGridRow.Cells[2].Value == null)
                            {
                                if (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataGridRow.Cells[1].Value = null;
                                }
                            }
                            else if ((dataGridRow.Cells[2].Value.ToString() != string.Empty))
                            {
                                DateTime result;
                                if (DateTime.TryParse(dataGridRow.Cells[2].Value.ToString(), out result))
                                {
                                    break;
                                }

                                bool istrue = false;

                                try
                                {
                                    DateTime.ParseExact(dataGridRow.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                    istrue = true;
                                }
                                catch
                                {
                                    istrue = false;
                                }

                                if (!istrue)
                                {
                                    string message = "This ExpiryDate constant value (" + dataGridRow.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";
                                    DialogResult dialogResult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dialogResult) == "Cancel")
                                    {
                                        dataGridRow.Cells[1].Value = null;
                                        dataGridRow.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(dialogResult) == "Ignore")
                                    {
                                        dataGridRow.Cells[1].Value = null;
                                    }
                                }

                            }
                            break;
                        case "AuthorisationCode":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "DrawerBSB":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "DrawerAccountNumber":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "DrawerAccountName":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "DrawerChequeNumber":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "Category":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        case "CardID":
                            if (dataGridRow.Cells[1].Value != null && (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty))
                            {
                                dataGridRow.Cells[1].Value = null;
                            }
                            break;
                        // RecordID only normalises cell 1, using a nested null test where the
                        // other simple cases use a combined one; the effect is the same.
                        case "RecordID":
                            if (dataGridRow.Cells[1].Value != null)
                            {
                                if (dataGridRow.Cells[1].Value.ToString() == "<None>" || dataGridRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataGridRow.Cells[1].Value = null;
                                }
                            }
                            break;
                    }

                    // Runs for every row after the switch. A non-empty constant always clears the
                    // column choice, so no row is saved with both a column and a non-empty
                    // constant. This is also why the Ignore branches need not keep cell 1.
                    if (dataGridRow.Cells[2].Value != null && dataGridRow.Cells[2].Value.ToString() != string.Empty)
                    {
                        dataGridRow.Cells[1].Value = null;
                    }

                    // NameValueCollection.Set replaces any value already stored under the field
                    // name, including one copied from the selected mapping, or adds the key if it
                    // is absent. A null cell is stored as an empty string. Keys that no grid row
                    // names keep the copied values.
                    newMyob.Mappings.Set(dataGridRow.Cells[0].Value.ToString(), dataGridRow.Cells[1].Value == null ? string.Empty : dataGridRow.Cells[1].Value.ToString());
                    // Constants go to a separate collection that this method does not seed from
                    // the selected mapping. Its grid-derived entries come only from the rows
                    // visited here.
                    newMyob.ConstantMappings.Set(dataGridRow.Cells[0].Value.ToString(), dataGridRow.Cells[2].Value == null ? string.Empty : dataGridRow.Cells[2].Value.ToString());
                    // A null or "<None>" function is stored as empty. Each visited row therefore
                    // gets an entry in all three collections, empty where nothing was chosen.
                    newMyob.FunctionMappings.Set(dataGridRow.Cells[0].Value.ToString(), dataGridRow.Cells[3].Value == null || dataGridRow.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dataGridRow.Cells[3].Value.ToString());

                    // The count uses the cells after all the clearing above. A row whose column
                    // was cleared by Ignore but whose constant was kept still counts as "1".
                    if (dataGridRow.Cells[1].Value == null && dataGridRow.Cells[2].Value == null)
                    {
                        // Worked case: four rows where only the third keeps a column give "0010".
                        // That contains "1" and leads to a save, while "0000" does not.
                        strStatus += "0";

                    }
                    else
                    {
                        strStatus += "1";

                    }
                }

                // Only the presence of some "1" matters, not its position or how many there are.
                // An empty grid that got past the column check leaves strStatus empty and falls to
                // the else branch.
                if (strStatus.Contains("1"))
                {
                    // In New mode, the name text box must hold more than whitespace, even though
                    // the saved name comes from the dialog. In any other mode this check is
                    // skipped and the duplicate check runs.
                    if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    else//Save As
                    {
                        // A null MappingsList skips the duplicate check and lets the save go
                        // ahead.
                        if (MappingsList != null)
                        {
                            for (int myobIndex = 0; myobIndex < MappingsList.Length; myobIndex++)
                            {
                                // The scan stops at the first null slot, so names stored after a
                                // null entry are never compared.
                                if (MappingsList[myobIndex] == null)
                                {
                                    break;
                                }
                                else
                                {
                                    // Both sides are lowered with ToLower and trimmed, so " Orders
                                    // " and "orders" count as the same name. ToLower follows the
                                    // current culture.
                                    if (MappingsList[myobIndex].ToString().ToLower().Trim() == mappingname.ToLower().Trim())
                                    {
                                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                            }
                        }
                    }

                    // The import type is read from the shared CommonUtilities instance at save
                    // time, not taken from the selected mapping.
                    newMyob.ImType = CommonUtilities.GetInstance().SelectedMYOBImportType.ToString();
                    // Reached only after a name was chosen, the grid passed every check and
                    // prompt, at least one row is set, and the name was not found in MappingsList.
                    newMyob.Save();
                    // flag is set only on this successful path; every earlier return leaves it as
                    // it was.
                    flag = true;
                    // Appends the new name to the combo list; the combo's current selection is not
                    // changed here.
                    comboBoxMappingNames.Items.Add(newMyob.Name);
                    // The message text is used as a format string, with the mapping name as its
                    // single argument.
                    MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), newMyob.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // When every row was left unmapped, nothing is saved, but the grid keeps
                    // whatever normalisation the loop applied.
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            #endregion

        }


        
    }
}

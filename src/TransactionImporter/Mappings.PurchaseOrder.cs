namespace TransactionImporter
{
    using System;
    using System.Windows.Forms;
    using BriveVel;
    public partial class Mappings : System.Windows.Forms.Form
    {
        /// <summary>
        /// Saves the purchase-order mapping shown in dataGridViewMapping. Edit mode checks the grid
        /// against the sheet's columns and writes into the selected mapping. New mode builds a
        /// fresh UserMappings and requires a non-empty, unused name. In both modes each row is
        /// normalised in place: "&lt;None&gt;" or empty column cells become null, and a non-empty
        /// constant clears the column. Required vendor and item fields prompt when unset, and date
        /// constants must parse. Any Cancel answer returns with the form open and nothing saved.
        /// </summary>
        protected void SavePurchaseOrderMapping()
        {
            // contant gains one character per grid row, in row order: "1" when the row ends with a
            // column or constant cell set, "0" otherwise. With three rows where only the second is
            // mapped, it reads "010". That contains "1", so the save goes ahead.
            String contant = String.Empty;

            // Edit and save-as-existing share this path; only MappingMode.New takes the branch
            // that builds a fresh mapping.
            if (m_Mode != MappingMode.New)
            {
                // Index 0 of comboBoxMappingNames counts as no mapping chosen. Edit mode refuses
                // to go on until a real entry is picked, and returns before any cell is changed.
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error); return;
                }
            }
            // This repeats the mode test so the combo guard above always runs first, before the
            // sheet is read.
            if (m_Mode != MappingMode.New)
            {
                // Edit mode writes straight into the mapping held as SelectedMapping. If a prompt
                // further down returns on Cancel, the Set calls already made for earlier rows
                // remain in mapp; only Save is skipped.
                BriveVel.UserMappings mapp = CommonUtilities.GetInstance().SelectedMapping;
                // When SelectedMapping is null this whole block is skipped. The form still falls
                // through to the close below, with DialogResult OK and nothing saved.
                if (mapp != null)
                {
                    // The sheet columns are read from TestSheetName on every save, so a sheet
                    // changed since the grid was filled is checked as it is now.
                    ExcellUtility _excelUtility = ExcellUtility.GetInstance();
                    System.Collections.ObjectModel.Collection<string> columns = _excelUtility.GetColumnNames(TestSheetName);
                    // When GetColumnNames returns null the column check is skipped entirely, and
                    // the rows are processed and saved without being compared with the sheet.
                    if (columns != null && mapp!=null)
                    {
                        bool Isvalid = false;
                        // Every grid row's source column must appear in the sheet's column list,
                        // and a row with no column name passes. The loop breaks at the first
                        // missing column, so Isvalid reflects that row. With zero rows Isvalid
                        // keeps its false start value, so the warning below shows and nothing is
                        // saved.
                        for (int Index = 0; Index < dataGridViewMapping.Rows.Count; Index++)
                        {
                            if (GridColumn(Index) != String.Empty)
                            {
                                // Collection<string>.Contains uses default string equality, which
                                // is ordinal and case-sensitive. "Amount" does not match a sheet
                                // column headed "amount".
                                Isvalid = columns.Contains(GridColumn(Index));
                            }
                            else
                            {
                                Isvalid = true;
                            }
                            if (!Isvalid) break;
                        }
                        // This check runs before any grid cell is changed, so returning here
                        // leaves the grid exactly as the user left it.
                        if (!Isvalid)
                        {
                            System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    foreach (System.Windows.Forms.DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        // Each row must have a non-null field name in cell 0, or ToString throws
                        // here. Cell 1 is the source column, cell 2 the constant and cell 3 the
                        // function; the grid needs all four cells.
                        switch (row.Cells[0].Value.ToString())
                        {
                            // VendorRefFullName is required, as is ItemRefFullName below. When
                            // neither a column nor a constant is set, the user is warned unless
                            // m_CustomerNameIndex is already 1. Ignore sets it to 1, so later
                            // saves on this form skip the warning. Cancel keeps it at 0 and stops
                            // the save. Any other answer goes on without the column.
                            case "VendorRefFullName":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string Message = "This Vendor Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        System.Windows.Forms.DialogResult CMSG = CommonUtilities.ShowMappingMessage(Message, System.Windows.Forms.MessageBoxIcon.Warning);
                                        // Convert.ToString on a DialogResult yields the enum
                                        // member name, so these tests compare against the text
                                        // "Cancel" and "Ignore".
                                        if (System.Convert.ToString(CMSG) == "Cancel")
                                        {
                                            // Leaving the gate at 0 means the next save attempt
                                            // asks again. Clearing cell 1 here changes only this
                                            // row; rows already processed keep their normalised
                                            // cells.
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (System.Convert.ToString(CMSG) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    // Runs whatever the answer, so a row with both cells empty
                                    // always leaves this case with no source column.
                                    row.Cells[1].Value = null;

                                }
                                else
                                    if (row.Cells[2].Value == null)
                                    {
                                        // Reaching here means cell 2 is null. Since the both-null
                                        // case was handled above, cell 1 must be non-null and
                                        // ToString cannot throw. "<None>" and an empty string both
                                        // count as no column chosen and lead to the same warning
                                        // as a blank row.
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_CustomerNameIndex == 0)
                                            {
                                                string Message = "This Vendor Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                System.Windows.Forms.DialogResult CMSG = CommonUtilities.ShowMappingMessage(Message, System.Windows.Forms.MessageBoxIcon.Warning);
                                                if (System.Convert.ToString(CMSG) == "Cancel")
                                                {
                                                    m_CustomerNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (System.Convert.ToString(CMSG) == "Ignore")
                                                {
                                                    row.Cells[1].Value = null;
                                                    m_CustomerNameIndex = 1;
                                                }
                                            }
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                            row.Cells[1].Value = null;
                                // In the branch just above, cell 2 is non-null. A non-empty
                                // constant clears the column; a constant holding an empty string
                                // leaves cell 1 as it was.
                                break;
                            case "ClassRefFullName":
                                // This is the rule for optional fields: "<None>" or an empty
                                // string in the column cell is stored as no column. The null test
                                // comes first because ToString on a null cell would throw. Cell 2
                                // is not touched here; the constant rule after the switch still
                                // applies.
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipToEntityRefFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "TemplateRefFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            // Date field. The outer test needs at least one cell set, so when cell
                            // 2 is null, cell 1 is non-null. The column cell is normalised as for
                            // optional fields, and a non-empty constant must read as a date.
                            case "TxnDate":
                                if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                            row.Cells[1].Value = null;
                                    }
                                    else
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime DtValue = new DateTime();
                                            // The date is tried with the current culture first,
                                            // then with a day-first invariant pattern. Under a
                                            // month-first culture, a value whose first field is 13
                                            // or more fails TryParse but can pass "dd/MM/yyyy".
                                            // Only the yes or no matters: DtValue and the
                                            // ParseExact result are both discarded, and the
                                            // constant is stored as typed.
                                            bool DtValid = DateTime.TryParse(row.Cells[2].Value.ToString(), out DtValue);
                                            bool Isdate = false;
                                            if (DtValid == false)
                                            {
                                                try
                                                {
                                                    // ParseExact throws on any mismatch, and the bare
                                                    // catch turns every exception into Isdate false. The
                                                    // exact pattern needs two-digit day and month, so
                                                    // single-digit forms fail this fallback.
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    Isdate = true;
                                                }
                                                catch
                                                {
                                                    Isdate = false;
                                                }
                                            }
                                            else Isdate = true;
                                            // The warning names the field and the rejected
                                            // constant taken from the row itself.
                                            if (Isdate == false)
                                            {
                                                string Message = "This " + row.Cells[0].Value + " constant value " + "(" + row.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to QuickBooks" + "." + "If Ignore it will proceed.";
                                                System.Windows.Forms.DialogResult CMSG = CommonUtilities.ShowMappingMessage(Message, System.Windows.Forms.MessageBoxIcon.Warning);
                                                // Cancel wipes both the column and the constant of
                                                // this row before returning. The rejected value is
                                                // therefore gone from the grid although nothing was
                                                // saved. Ignore clears only the column; the constant
                                                // is kept and stored as it is.
                                                if (System.Convert.ToString(CMSG) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null;
                                                    row.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (System.Convert.ToString(CMSG) == "Ignore")
                                                    row.Cells[1].Value = null;
                                            }
                                        }
                                }
                                break;
                            case "PurchaseOrderRefNumber":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorAddr1":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorAddr2":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorAddr3":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorAddr4":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorAddr5":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorCity":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorState":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorPostalCode":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorCountry":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorNote":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipAddr1":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipAddr2":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipAddr3":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipAddr4":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipAddr5":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipCity":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipState":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipPostalCode":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipCountry":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipNote":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "TermsRefFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "DueDate":
                                // DueDate follows the same date rule as TxnDate: normalise the
                                // column, then check that a non-empty constant parses.
                                if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                            row.Cells[1].Value = null;
                                    }
                                    else
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime DtValue = new DateTime();

                                            bool DtValid = DateTime.TryParse(row.Cells[2].Value.ToString(), out DtValue);
                                            bool Isdate = false;
                                            if (DtValid == false)
                                            {
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    Isdate = true;
                                                }
                                                catch
                                                {
                                                    Isdate = false;
                                                }
                                            }
                                            else Isdate = true;
                                            if (Isdate == false)
                                            {
                                                string Message = "This " + row.Cells[0].Value + " constant value " + "(" + row.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to QuickBooks" + "." + "If Ignore it will proceed.";
                                                System.Windows.Forms.DialogResult CMSG = CommonUtilities.ShowMappingMessage(Message, System.Windows.Forms.MessageBoxIcon.Warning);
                                                if (System.Convert.ToString(CMSG) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null;
                                                    row.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (System.Convert.ToString(CMSG) == "Ignore")
                                                    row.Cells[1].Value = null;
                                            }
                                        }
                                }
                                break;
                            // ExpectedDate follows the same date rule as TxnDate.
                            case "ExpectedDate":
                                if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                            row.Cells[1].Value = null;
                                    }
                                    else
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime DtValue = new DateTime();
                                            bool DtValid = DateTime.TryParse(row.Cells[2].Value.ToString(), out DtValue);
                                            bool Isdate = false;
                                            if (DtValid == false)
                                            {
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    Isdate = true;
                                                }
                                                catch
                                                {
                                                    Isdate = false;
                                                }
                                            }
                                            else Isdate = true;
                                            if (Isdate == false)
                                            {
                                                string Message = "This " + row.Cells[0].Value + " constant value " + "(" + row.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to QuickBooks" + "." + "If Ignore it will proceed.";
                                                System.Windows.Forms.DialogResult CMSG = CommonUtilities.ShowMappingMessage(Message, System.Windows.Forms.MessageBoxIcon.Warning);
                                                if (System.Convert.ToString(CMSG) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null;
                                                    row.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (System.Convert.ToString(CMSG) == "Ignore")
                                                    row.Cells[1].Value = null;
                                            }
                                        }
                                }
                                break;
                            case "ShipMethodRefFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "FOB":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Memo":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorMsg":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "IsToBeEmailed":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "IsToBePrinted":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "IsTaxIncluded":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "SalesTaxCodeRefFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Other1":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Other2":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ExchangeRate":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            // ItemRefFullName is required in the same way as VendorRefFullName,
                            // with its own gate m_ItemNameIndex. Ignore sets the gate to 1 so the
                            // warning is skipped on later saves; Cancel keeps it at 0 and returns.
                            case "ItemRefFullName":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_ItemNameIndex == 0)
                                    {
                                        string Message = "This Item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        System.Windows.Forms.DialogResult CMSG = CommonUtilities.ShowMappingMessage(Message, System.Windows.Forms.MessageBoxIcon.Warning);
                                        if (System.Convert.ToString(CMSG) == "Cancel")
                                        {
                                            m_ItemNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (System.Convert.ToString(CMSG) == "Ignore")
                                        {
                                            m_ItemNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                                else
                                    if (row.Cells[2].Value == null)
                                    {
                                        // As in the vendor case, cell 2 is null here, so cell 1 is
                                        // non-null, and "<None>" or empty starts the item warning.
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_ItemNameIndex == 0)
                                            {
                                                string Message = "This Item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                System.Windows.Forms.DialogResult CMSG = CommonUtilities.ShowMappingMessage(Message, System.Windows.Forms.MessageBoxIcon.Warning);
                                                if (System.Convert.ToString(CMSG) == "Cancel")
                                                {
                                                    m_ItemNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (System.Convert.ToString(CMSG) == "Ignore")
                                                {
                                                    m_ItemNameIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                            row.Cells[1].Value = null;
                                break;
                            case "ManufacturerPartNumber":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Description":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Quantity":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "UnitOfMeasure":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Rate":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "PurchaseOrdLineClassName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Amount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "CustomerRefFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            // ServiceDate follows the same date rule as TxnDate, including Cancel
                            // clearing both cells of the row.
                            case "ServiceDate":
                                if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                            row.Cells[1].Value = null;
                                    }
                                    else
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime DtValue = new DateTime();
                                            bool DtValid = DateTime.TryParse(row.Cells[2].Value.ToString(), out DtValue);
                                            bool Isdate = false;
                                            if (DtValid == false)
                                            {
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    Isdate = true;
                                                }
                                                catch
                                                {
                                                    Isdate = false;
                                                }
                                            }
                                            else Isdate = true;
                                            if (Isdate == false)
                                            {
                                                string Message = "This " + row.Cells[0].Value + " constant value " + "(" + row.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to QuickBooks" + "." + "If Ignore it will proceed.";
                                                System.Windows.Forms.DialogResult CMSG = CommonUtilities.ShowMappingMessage(Message, System.Windows.Forms.MessageBoxIcon.Warning);
                                                if (System.Convert.ToString(CMSG) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null;
                                                    row.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (System.Convert.ToString(CMSG) == "Ignore")
                                                    row.Cells[1].Value = null;
                                            }
                                        }
                                }
                                break;
                            case "PurchaseOrdLineSalesTaxCodeName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "OverrideItemAccountFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "POLineOther1":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "POLineOther2":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "OwnerID":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "DataExtName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "DataExtValue":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Phone":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Fax":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Email":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            // Field names with no case here keep cell 1 exactly as entered,
                            // "<None>" included. Only the constant rule below applies to them.
                            default:
                                break;
                        }

                        // The constant wins over the column for every field, listed or not. Any
                        // non-empty constant clears cell 1, so a row never stores both. A constant
                        // holding an empty string does not clear the column.
                        if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                        {
                            row.Cells[1].Value = null;
                        }
                        // The column cell is read after the constant rule, so a row with a
                        // constant stores an empty column. Null cells are written as empty strings
                        // in all three dictionaries, which are keyed by the field name in cell 0.
                        mapp.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                        mapp.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                        mapp.FunctionMappings.Set(row.Cells[0].Value.ToString(), row.Cells[3].Value == null ? string.Empty : row.Cells[3].Value.ToString());
                        // The tally tests for null, not emptiness. A constant cell holding an
                        // empty string is non-null and counts as "1". A function in cell 3 on its
                        // own counts as "0", so a grid with only functions cannot be saved.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            contant = contant + "0";
                        }
                        else
                        {
                            contant = contant + "1";
                        }
                    }
                    // Saving needs at least one row with a column or constant. Otherwise MSG035
                    // shows and the method returns, leaving the form open. flag is set only on the
                    // saved path.
                    if (contant.Contains("1"))
                    {
                        mapp.Save();
                        flag = true;
                        // The combo entry comes from the trimmed text box, while the confirmation
                        // uses mapp.Name. This line adds an entry on every save, edit mode
                        // included.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                        // MSG007 is used as a format string, with mapp.Name filling its first
                        // placeholder.
                        System.Windows.Forms.MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mapp.Name), MessageCodes.GetValue("ProductName"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"),
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                }
                // Reached after a successful save, and also when SelectedMapping was null. Every
                // early return above skips this and leaves the form open for another try.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            else
            {
                // New mode creates the mapping itself; the sheet column check from edit mode is
                // not made here. mapp cannot be null straight after new, so this block always
                // runs.
                BriveVel.UserMappings mapp = new BriveVel.UserMappings();
                if (mapp != null)
                {
                    // Name is taken from the trimmed text box before the empty-name check below. A
                    // blank name is therefore only reported after every row prompt has been
                    // answered.
                    mapp.Name = textBoxMappingName.Text.Trim();
                    // The import type is stored as the text form of SelectedImportType.
                    mapp.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    mapp.MappingType = ConnectedSoft;
                    // The per-row rules here mirror the edit branch exactly, and the two copies
                    // must be changed together. Cells are normalised in place, so even a later
                    // return leaves the grid altered.
                    foreach (System.Windows.Forms.DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        switch (row.Cells[0].Value.ToString())
                        {
                            // Same required-vendor rule as in edit mode, sharing the gate
                            // m_CustomerNameIndex. An earlier Ignore in either mode also silences
                            // the warning here.
                            case "VendorRefFullName":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string Message = "This Vendor Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        System.Windows.Forms.DialogResult CMSG = CommonUtilities.ShowMappingMessage(Message, System.Windows.Forms.MessageBoxIcon.Warning);
                                        if (System.Convert.ToString(CMSG) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (System.Convert.ToString(CMSG) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;

                                }
                                else
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_CustomerNameIndex == 0)
                                            {
                                                string Message = "This Vendor Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                System.Windows.Forms.DialogResult CMSG = CommonUtilities.ShowMappingMessage(Message, System.Windows.Forms.MessageBoxIcon.Warning);
                                                if (System.Convert.ToString(CMSG) == "Cancel")
                                                {
                                                    m_CustomerNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (System.Convert.ToString(CMSG) == "Ignore")
                                                {
                                                    row.Cells[1].Value = null;
                                                    m_CustomerNameIndex = 1;
                                                }
                                            }
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                            row.Cells[1].Value = null;
                                break;
                            case "ClassRefFullName":
                                // Optional field: "<None>" or an empty string is stored as no
                                // column, after a null test that keeps ToString from throwing.
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipToEntityRefFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "TemplateRefFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            // Date field, checked exactly as in the edit branch: current culture
                            // first, then "dd/MM/yyyy" in the invariant culture.
                            case "TxnDate":
                                if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                            row.Cells[1].Value = null;
                                    }
                                    else
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime DtValue = new DateTime();
                                            // Only whether the text parses matters; the constant
                                            // is stored as typed, never as a reformatted date.
                                            bool DtValid = DateTime.TryParse(row.Cells[2].Value.ToString(), out DtValue);
                                            bool Isdate = false;
                                            if (DtValid == false)
                                            {
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    Isdate = true;
                                                }
                                                catch
                                                {
                                                    Isdate = false;
                                                }
                                            }
                                            else Isdate = true;
                                            if (Isdate == false)
                                            {
                                                string Message = "This " + row.Cells[0].Value + " constant value " + "(" + row.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to QuickBooks" + "." + "If Ignore it will proceed.";
                                                System.Windows.Forms.DialogResult CMSG = CommonUtilities.ShowMappingMessage(Message, System.Windows.Forms.MessageBoxIcon.Warning);
                                                // Cancel clears both cells of this row and returns,
                                                // with nothing saved and SelectedMapping unchanged,
                                                // since it is assigned only after the tally.
                                                if (System.Convert.ToString(CMSG) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null;
                                                    row.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (System.Convert.ToString(CMSG) == "Ignore")
                                                    row.Cells[1].Value = null;
                                            }
                                        }
                                }
                                break;
                            case "PurchaseOrderRefNumber":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorAddr1":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorAddr2":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorAddr3":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorAddr4":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorAddr5":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorCity":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorState":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorPostalCode":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorCountry":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorNote":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipAddr1":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipAddr2":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipAddr3":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipAddr4":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipAddr5":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipCity":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipState":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipPostalCode":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipCountry":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ShipNote":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "TermsRefFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            // DueDate follows the same date rule as TxnDate.
                            case "DueDate":
                                if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                            row.Cells[1].Value = null;
                                    }
                                    else
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime DtValue = new DateTime();
                                            bool DtValid = DateTime.TryParse(row.Cells[2].Value.ToString(), out DtValue);
                                            bool Isdate = false;
                                            if (DtValid == false)
                                            {
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    Isdate = true;
                                                }
                                                catch
                                                {
                                                    Isdate = false;
                                                }
                                            }
                                            else Isdate = true;
                                            if (Isdate == false)
                                            {
                                                string Message = "This " + row.Cells[0].Value + " constant value " + "(" + row.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to QuickBooks" + "." + "If Ignore it will proceed.";
                                                System.Windows.Forms.DialogResult CMSG = CommonUtilities.ShowMappingMessage(Message, System.Windows.Forms.MessageBoxIcon.Warning);
                                                if (System.Convert.ToString(CMSG) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null;
                                                    row.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (System.Convert.ToString(CMSG) == "Ignore")
                                                    row.Cells[1].Value = null;
                                            }
                                        }
                                }
                                break;
                            // ExpectedDate follows the same date rule as TxnDate.
                            case "ExpectedDate":
                                if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                            row.Cells[1].Value = null;
                                    }
                                    else
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime DtValue = new DateTime();
                                            bool DtValid = DateTime.TryParse(row.Cells[2].Value.ToString(), out DtValue);
                                            bool Isdate = false;
                                            if (DtValid == false)
                                            {
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    Isdate = true;
                                                }
                                                catch
                                                {
                                                    Isdate = false;
                                                }
                                            }
                                            else Isdate = true;
                                            if (Isdate == false)
                                            {
                                                string Message = "This " + row.Cells[0].Value + " constant value " + "(" + row.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to QuickBooks" + "." + "If Ignore it will proceed.";
                                                System.Windows.Forms.DialogResult CMSG = CommonUtilities.ShowMappingMessage(Message, System.Windows.Forms.MessageBoxIcon.Warning);
                                                if (System.Convert.ToString(CMSG) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null;
                                                    row.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (System.Convert.ToString(CMSG) == "Ignore")
                                                    row.Cells[1].Value = null;
                                            }
                                        }
                                }
                                break;
                            case "ShipMethodRefFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "FOB":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Memo":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "VendorMsg":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "IsToBeEmailed":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "IsToBePrinted":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "IsTaxIncluded":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "SalesTaxCodeRefFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Other1":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Other2":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ExchangeRate":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            // Required item field, gated by m_ItemNameIndex exactly as in the edit
                            // branch.
                            case "ItemRefFullName":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_ItemNameIndex == 0)
                                    {
                                        string Message = "This Item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        System.Windows.Forms.DialogResult CMSG = CommonUtilities.ShowMappingMessage(Message, System.Windows.Forms.MessageBoxIcon.Warning);
                                        if (System.Convert.ToString(CMSG) == "Cancel")
                                        {
                                            m_ItemNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (System.Convert.ToString(CMSG) == "Ignore")
                                        {
                                            m_ItemNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                                else
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_ItemNameIndex == 0)
                                            {
                                                string Message = "This Item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                System.Windows.Forms.DialogResult CMSG = CommonUtilities.ShowMappingMessage(Message, System.Windows.Forms.MessageBoxIcon.Warning);
                                                if (System.Convert.ToString(CMSG) == "Cancel")
                                                {
                                                    m_ItemNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (System.Convert.ToString(CMSG) == "Ignore")
                                                {
                                                    m_ItemNameIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                            row.Cells[1].Value = null;
                                break;
                            case "ManufacturerPartNumber":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Description":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Quantity":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "UnitOfMeasure":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Rate":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "PurchaseOrdLineClassName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Amount":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "CustomerRefFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            // ServiceDate follows the same date rule as TxnDate.
                            case "ServiceDate":
                                if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                            row.Cells[1].Value = null;
                                    }
                                    else
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime DtValue = new DateTime();
                                            bool DtValid = DateTime.TryParse(row.Cells[2].Value.ToString(), out DtValue);
                                            bool Isdate = false;
                                            if (DtValid == false)
                                            {
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    Isdate = true;
                                                }
                                                catch
                                                {
                                                    Isdate = false;
                                                }
                                            }
                                            else Isdate = true;
                                            if (Isdate == false)
                                            {
                                                string Message = "This " + row.Cells[0].Value + " constant value " + "(" + row.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to QuickBooks" + "." + "If Ignore it will proceed.";
                                                System.Windows.Forms.DialogResult CMSG = CommonUtilities.ShowMappingMessage(Message, System.Windows.Forms.MessageBoxIcon.Warning);
                                                if (System.Convert.ToString(CMSG) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null;
                                                    row.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (System.Convert.ToString(CMSG) == "Ignore")
                                                    row.Cells[1].Value = null;
                                            }
                                        }
                                }
                                break;
                            case "PurchaseOrdLineSalesTaxCodeName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "OverrideItemAccountFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "POLineOther1":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "POLineOther2":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "OwnerID":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "DataExtName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "DataExtValue":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Phone":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Fax":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "Email":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            // Unlisted field names keep cell 1 as entered; only the constant rule
                            // below touches them.
                            default:
                                break;
                        }

                        // A non-empty constant clears the column for every field, so a stored row
                        // never has both a column and a constant.
                        if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                        {
                            row.Cells[1].Value = null;
                        }
                        // Null cells become empty strings, and the column cell is read after the
                        // constant rule above.
                        mapp.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                        mapp.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                        mapp.FunctionMappings.Set(row.Cells[0].Value.ToString(), row.Cells[3].Value == null ? string.Empty : row.Cells[3].Value.ToString());
                        // As in edit mode, a constant holding an empty string counts as "1", and a
                        // row with only a function counts as "0".
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            contant = contant + "0";
                        }
                        else
                        {
                            contant = contant + "1";
                        }
                    }
                    // A new mapping with no column or constant on any row is refused with MSG035
                    // before the name is checked.
                    if (contant.Contains("1"))
                    {
                        // SelectedMapping is replaced here, before the name and duplicate checks
                        // below. When either check returns, the shared selection already points at
                        // this new mapping, even though it was never saved.
                        CommonUtilities.GetInstance().SelectedMapping = mapp;
                        // An empty name stops the save here, after all row prompts, with the focus
                        // put back on the name box so it can be filled in.
                        if (textBoxMappingName.Text.Trim() == string.Empty)
                        {
                            System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            textBoxMappingName.Focus();
                            return;
                        }
                        // When MappingsList is null no duplicate check runs, and any name is
                        // accepted.
                        if (MappingsList != null)
                        {
                            // MappingsList is scanned from the front and the scan stops at the
                            // first null slot. Any name stored after a null entry is not compared.
                            for (int Index = 0; Index < MappingsList.Length; Index++)
                            {
                                if (MappingsList[Index] == null)
                                    break;
                                // Both sides are trimmed and lower-cased with the current culture
                                // before comparing, so "PO Map " and "po map" count as the same
                                // name. A match shows MSG026 and returns without saving.
                                if (MappingsList[Index].ToString().ToLower().Trim() == textBoxMappingName.Text.ToLower().Trim())
                                {
                                    System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }
                        // Save runs only after the name is non-empty and unused. flag marks that a
                        // mapping was stored during this form's life.
                        mapp.Save();
                        flag = true;
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                        System.Windows.Forms.MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mapp.Name), MessageCodes.GetValue("ProductName"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                    else
                    {
                       System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"),MessageCodes.GetValue("ProductName"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                       return;
                    }
                }
                // In this branch the form closes only after a successful save; each return above
                // keeps it open.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
        }
    }
}

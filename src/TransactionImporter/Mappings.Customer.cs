/*
 * Validates and saves a customer field mapping from the mapping grid, either updating the mapping
 * already selected or building a new one. Each grid row holds a field name, a sheet column, a
 * constant and a function in cells 0 to 3. The row loop cleans those cells in place, prompts on a
 * blank customer name or an unparseable date constant, and copies each row into the mapping's
 * three keyed collections. A mapping is saved only if at least one row keeps a column or a
 * constant. Success sets the form's DialogResult to OK and closes it, while each early return
 * leaves the form open.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using BriveVel;
using System.Collections.ObjectModel;
using EDI.Constant;
using System.IO;
using System.Data.OleDb;
using System.Linq;
using System.Xml.XPath;
using System.Web.Services;
using System.Data;


namespace TransactionImporter
{
    public partial class Mappings : System.Windows.Forms.Form
    {
        /// <summary>
        /// m_Mode picks one of two near-identical paths: any mode other than New edits the mapping
        /// selected in CommonUtilities, and New builds a fresh one. Both paths can stop partway
        /// through the rows on a Cancel answer, and cells already cleared in earlier rows stay
        /// cleared in the grid. The method returns nothing. Callers learn the outcome only from the
        /// form's DialogResult and closed state, from flag, and from the combo box contents.
        /// </summary>
        protected void SaveCustomerMapping()
        {
            // Gets one character per grid row: "1" for a row that still has a column or a constant
            // after cleanup, and "0" otherwise. Only its Contains("1") test is ever used, so in
            // practice it acts as an any-field-mapped flag rather than a per-row index.
            string strIndex = string.Empty;
            
            // Outside New mode the combo's first entry can't be saved. The check runs before any
            // grid cell is touched, so refusing here changes nothing in the grid or the mapping.
            if (m_Mode != MappingMode.New && comboBoxMappingNames.SelectedIndex == 0)
            {
                MessageBox.Show(MessageCodes.GetValue("Weltevia Axis TIMSG006"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
          
            // Edit branch. Rows are written into the object returned by SelectedMapping, and Save
            // is later called on that same object.
            if (m_Mode != MappingMode.New)
            {

                // If no mapping is selected, the whole validation and save block is skipped.
                // Control falls through to the OK-and-close steps at the end of this branch, and
                // this method saves nothing.
                UserMappings selMapping = CommonUtilities.GetInstance().SelectedMapping;
                if (selMapping != null)
                {
                    Mappings.GetInstance();
                    // The column list is fetched here, before any row is processed. A null result
                    // skips the column check entirely and the save goes on to the cleanup loop.
                    Collection<string> columnNames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                    if (columnNames != null && selMapping != null)
                    {
                        // ret starts false. If the sheet's column list is available and the grid
                        // has no rows, the loop never runs, ret stays false, and the save stops
                        // with the warning below.
                        bool ret = false;
                        // Walks the grid's rows by position. Only their column names are
                        // compared; constants and functions are not checked against the sheet.
                        for (int iMapping = 0; iMapping < dataGridViewMapping.Rows.Count; iMapping++)
                        {
                            // GridColumn is called with the row position rather than with a row
                            // object. The check therefore assumes the later foreach walks the same
                            // rows in the same order.
                            if (GridColumn(iMapping) != string.Empty)
                            {
                                // This is an exact, case-sensitive match against the sheet's
                                // current header names. The loop stops at the first grid column
                                // name the sheet no longer has, so one missing column blocks the
                                // whole save.
                                ret = columnNames.Contains(GridColumn(iMapping));
                            }
                            else
                            {
                                // A field with no grid column is not checked against the sheet
                                // and counts as present.
                                ret = true;
                            }
                            if (!ret)
                            {
                                break;
                            }

                        }
                        // A failed column check returns before the cleanup loop. When the warning
                        // appears, no grid cell has been changed and no collection has been
                        // written.
                        if (!ret)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG028"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    // Second pass over the same rows, in grid order. For each row, the switch
                    // cleans cells 1 and 2 in place. A common tail then applies
                    // constant-over-column precedence, stores the row into the three collections
                    // and records a digit in strIndex. A Cancel in any prompt returns mid-loop.
                    // Rows before it are already stored in selMapping's collections and their
                    // cells edited, rows after it are untouched, and Save is not called.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        // The field name in cell 0 selects the case and is read with ToString, so
                        // each row needs a non-null value there. A name with no case here skips
                        // the cleanup but still runs the common tail, so a literal "<None>" in its
                        // column cell would be stored as is.
                        switch (row.Cells[0].Value.ToString())
                        {
                            case "Name":
                                // Name is the only field whose absence triggers a prompt. Three
                                // shapes are handled: both column and constant null; a null
                                // constant with a blank or "<None>" column; and a non-empty
                                // constant, which simply drops the column. A non-null empty
                                // constant matches none of these and leaves the chosen column as
                                // it is.
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    // m_CustomerNameIndex keeps the answer across calls. While it
                                    // is 0 the user hasn't agreed to go without a name, so they
                                    // are asked. Once Ignore sets it to 1, later saves on this
                                    // form skip the prompt and silently clear the column.
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string msg = "This Customer Name mapping can not left blank or None." +
                                            "If you click Ignore it will proceed without adding this field in mapping.";
                                        // The DialogResult is compared by its enum name, so only
                                        // the members Cancel and Ignore are acted on. Any other
                                        // result goes on as if the field were left empty, without
                                        // changing the flag.
                                        DialogResult dr = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                        // Cancel resets the flag so the next save asks again. It
                                        // clears the column cell and leaves without saving or
                                        // closing the form.
                                        if (Convert.ToString(dr) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        // Ignore records the consent and lets the loop go on. The
                                        // row ends with no column and no constant, so it adds a
                                        // "0" to strIndex.
                                        if (Convert.ToString(dr) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    // This assignment is reached both after the prompt and when
                                    // the flag was already 1 and no prompt was shown. Either way
                                    // the row stores an empty column.
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[2].Value == null)
                                {
                                    // Only reached with a non-null column and a null constant, so
                                    // both ToString calls have a value. A column of "<None>" or an
                                    // empty string is treated the same as no column and gets the
                                    // same prompt.
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            string msg = "This Customer Name mapping can not left blank or None." +
                                                "If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult dr = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(dr) == "Cancel")
                                            {
                                                m_CustomerNameIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(dr) == "Ignore")
                                            {
                                                m_CustomerNameIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        // After the prompt, or with no prompt when the flag is 1,
                                        // the placeholder is replaced by null. Mappings then
                                        // receives an empty string instead of "<None>".
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else if (row.Cells[2].Value.ToString() != string.Empty)
                                    row.Cells[1].Value = null;
                                // In the remaining case, a non-empty constant, the column is
                                // nulled inside the case. The common tail after the switch does
                                // the same, so for Name the constant always takes precedence over
                                // the column.
                                break;
                            case "IsActive":
                                // Generic cleanup shared by most fields. A column cell holding
                                // "<None>" or an empty string becomes null, so the stored column
                                // is an empty string. A null cell is left alone, and a real column
                                // name is kept. Neither the constant cell nor the function cell is
                                // looked at here. Example: a row with column "<None>" and constant
                                // "X" ends with a null column from this line and keeps "X".
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ParentFullName":
                                // ParentFullName is handled like its neighbours. Only the
                                // placeholder text is removed, and the named parent is not looked
                                // up.
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CompanyName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "Salutation":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "FirstName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "MiddleName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "LastName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillAddr1":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillAddr2":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillAddr3":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillAddr4":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillAddr5":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillCity":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillState":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillPostalCode":
                                // Postal codes are kept as the picked column or typed constant.
                                // Nothing here checks their format or length.
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillCountry":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillNote":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipAddr1":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipAddr2":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipAddr3":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipAddr4":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipAddr5":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipCity":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipState":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipPostalCode":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipCountry":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipNote":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "Phone":
                                // Phone and the contact fields after it are stored exactly as
                                // picked. No number or email format is enforced at mapping time.
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "AltPhone":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "Fax":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "Email":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "Contact":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "AltContact":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CustomerTypeFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "TermFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "SalesRepFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "OpenBalance":
                                // OpenBalance keeps whatever column or constant was given. Unlike
                                // the date fields, its constant is not parsed, so a non-numeric
                                // constant is saved without a prompt.
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "OpenBalanceDate":
                                // Date fields validate their constant rather than their column.
                                // The outer test skips the whole block when both cells are null.
                                // In that case the row stores empty strings and adds a "0" to
                                // strIndex.
                                if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                                {
                                    // With a constant present, the column cleanup in the else
                                    // branch below is skipped. The common tail then drops the
                                    // column anyway if the constant is non-empty.
                                    if (row.Cells[2].Value != null)
                                    {
                                        // An empty constant is not parsed. It still counts as
                                        // mapped in strIndex, since the cell is not null.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dt = new DateTime();
                                            // The first attempt uses DateTime.TryParse with the
                                            // current culture, so what passes depends on the
                                            // machine's regional settings. The parsed value in dt
                                            // is discarded, and the constant is stored exactly as
                                            // typed.
                                            if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool isDt = false;
                                                try
                                                {
                                                    // A value the current culture rejects gets a second
                                                    // chance as day/month/year with a four-digit year,
                                                    // parsed with the invariant culture. Under a
                                                    // month-first culture, a day-first value whose day
                                                    // is above 12 fails TryParse but is accepted here. A
                                                    // two-digit year or an added time part fails both
                                                    // parses.
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                             CultureInfo.InvariantCulture);
                                                    isDt = true;
                                                }
                                                catch
                                                {
                                                    // Any exception from ParseExact, not only a format
                                                    // error, is turned into a failed check.
                                                    isDt = false;

                                                }
                                                // Only a value rejected by both parses reaches the
                                                // prompt, and its text is embedded in the message.
                                                if (!isDt)
                                                {
                                                    string msg = "This OpenBalanceDate constant value (" + row.Cells[2].Value + ") is not valid for this " +
                                                                  "mapping.If you press cancel this record will not be added to QuickBooks." +
                                                                  "If Ignore it will proceed.";
                                                    DialogResult dr = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                                    // Cancel clears both the column and the constant in
                                                    // the grid and returns. A second save attempt
                                                    // therefore sees this date field empty, and in the
                                                    // meantime nothing is saved and the form stays open.
                                                    if (Convert.ToString(dr) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    // Ignore clears only the column and keeps the
                                                    // rejected constant, which the tail stores unchanged
                                                    // into ConstantMappings. No flag records this
                                                    // choice, so the same prompt appears again on the
                                                    // next save.
                                                    if (Convert.ToString(dr) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }

                                            }
                                        }
                                    }
                                    else if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                }
                                break;
                            case "SalesTaxCodeFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ItemSalesTaxFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "SalesTaxCountry":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ReSaleNumber":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "AccountNumber":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CreditLimit":
                                // CreditLimit, like OpenBalance, accepts a constant without any
                                // numeric check.
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "PreferredPaymentMethodFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CreditCardInfoCreditCardNumber":
                                // Card fields are cleaned the same way. Number, month and year are
                                // stored as the text in the cells, with no range check on month or
                                // year.
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CreditCardInfoExpirationMonth":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CreditCardInfoExpirationYear":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CreditCardInfoNameOnCard":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CreditCardInfoCreditCardAddress":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CreditCardInfoCreditCardPostalCode":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "JobStatus":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "JobStartDate":
                                // JobStartDate repeats the OpenBalanceDate check; only the field
                                // name quoted in the prompt differs. The four date cases appear in
                                // both branches, so a change to the accepted formats has to be
                                // made in all eight copies.
                                if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value != null)
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dt = new DateTime();
                                            if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool isDt = false;
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                             CultureInfo.InvariantCulture);
                                                    isDt = true;
                                                }
                                                catch
                                                {
                                                    isDt = false;

                                                }
                                                if (!isDt)
                                                {
                                                    string msg = "This JobStartDate constant value (" + row.Cells[2].Value + ") is not valid for this " +
                                                                  "mapping.If you press cancel this record will not be added to QuickBooks." +
                                                                  "If Ignore it will proceed.";
                                                    DialogResult dr = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                                    if (Convert.ToString(dr) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(dr) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }

                                            }
                                        }
                                    }
                                    else if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                }
                                break;
                            case "JobProjectedEndDate":
                                // Same check for JobProjectedEndDate. No ordering between this
                                // date and the start or end date is enforced.
                                if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value != null)
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dt = new DateTime();
                                            if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool isDt = false;
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                             CultureInfo.InvariantCulture);
                                                    isDt = true;
                                                }
                                                catch
                                                {
                                                    isDt = false;

                                                }
                                                if (!isDt)
                                                {
                                                    string msg = "This JobProjectedEndDate constant value (" + row.Cells[2].Value + ") is not valid for this " +
                                                                  "mapping.If you press cancel this record will not be added to QuickBooks." +
                                                                  "If Ignore it will proceed.";
                                                    DialogResult dr = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                                    if (Convert.ToString(dr) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(dr) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }

                                            }

                                        }
                                    }
                                    else if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                }
                                break;
                            case "JobEndDate":
                                // JobEndDate is likewise checked only for whether it parses, one
                                // row at a time.
                                if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value != null)
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dt = new DateTime();
                                            if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool isDt = false;
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                             CultureInfo.InvariantCulture);
                                                    isDt = true;
                                                }
                                                catch
                                                {
                                                    isDt = false;

                                                }
                                                if (!isDt)
                                                {
                                                    string msg = "This JobEndDate constant value (" + row.Cells[2].Value + ") is not valid for this " +
                                                                  "mapping.If you press cancel this record will not be added to QuickBooks." +
                                                                  "If Ignore it will proceed.";
                                                    DialogResult dr = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                                    if (Convert.ToString(dr) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(dr) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }

                                            }

                                        }
                                    }
                                    else if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                }
                                break;
                            case "JobDesc":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "JobTypeFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "Notes":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "PriceLevelFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ExternalGUID":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CurrencyFullName":
                                // CurrencyFullName uses a nested form of the same test, with the
                                // same outcome: a placeholder column becomes null.
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        row.Cells[1].Value = null;

                                }
                                break;
                        }
                        // Common tail for every row, including names with no case above. A
                        // non-empty constant always wins: the column is cleared, so only one of
                        // the two is stored. A non-null empty constant leaves the column in place.
                        if (row.Cells[2].Value != null)
                        {
                            if (row.Cells[2].Value.ToString() != string.Empty)
                                row.Cells[1].Value = null;
                        }
                        // Set is called for each grid row in all three collections. Each call uses
                        // the field name from cell 0 as the key and an empty string in place of
                        // null.
                        selMapping.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                        // The constant is stored as it stands in the cell, including a date
                        // constant kept after Ignore.
                        selMapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                        // The function cell gets its own placeholder handling here, since the
                        // switch never touches cell 3: "<None>" or null becomes an empty string. A
                        // function does not count toward strIndex, so a row with only a function
                        // still adds "0".
                        selMapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : row.Cells[3].Value.ToString());
                        // This test runs after cleanup, so a column that was "<None>" counts as
                        // unmapped. Example with three rows: a Name row with a column, a BillCity
                        // row with "<None>" and no constant, and a Phone row with an empty-string
                        // constant give "101". The empty constant is non-null, so it counts.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            strIndex = strIndex + "0";
                        }
                        else
                        {
                            strIndex = strIndex + "1";
                        }
                    }
                    // The mapping is saved if any row scored "1". A string of only "0" means no
                    // row kept a column or constant. The method then stops with an information
                    // message, leaving the form open and the collections already filled.
                    if (strIndex.Contains("1"))
                    {
                        // The edit branch has no name check. Save is called on the selected
                        // mapping with the Name it already carries, and the text box is not copied
                        // into it.
                        selMapping.Save();
                        // flag is set only after Save returns. An exception from Save therefore
                        // leaves flag unset and skips the combo update and the message.
                        flag = true;
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim()); 
                        // The confirmation shows selMapping.Name. In this branch that name may
                        // differ from the text box value just appended to the combo.
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Weltevia Axis MSG007"), selMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                    }
                    else
                    {

                        // Returning here skips the DialogResult and Close below, so the user can
                        // fix the grid and save again.
                        MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // Reached after a successful save, and also when SelectedMapping was null. In the
                // null case the form closes with OK although this method saved nothing.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // New branch. A fresh UserMappings is filled from the text box and the grid, and
                // it is handed to CommonUtilities only once at least one row is mapped.
                UserMappings selMapping = new UserMappings();
                if (selMapping != null)
                {
                    // The name is taken before the rows are processed and before the blank-name
                    // check further down. The Name and date prompts can therefore appear while the
                    // mapping name is still empty.
                    selMapping.Name = textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                    // ImType is the text form of the import type currently selected in
                    // CommonUtilities. MappingType takes ConnectedSoft as it stands when this
                    // runs.
                    selMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    selMapping.MappingType = ConnectedSoft;
                    // Same per-row cleanup and storage as in the edit branch, writing into the new
                    // object instead. A Cancel here discards that object, since it is only a local
                    // until the assignment below.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        switch (row.Cells[0].Value.ToString())
                        {
                            // Name handling shares m_CustomerNameIndex with the edit branch. An
                            // Ignore given in either mode also silences the prompt in the other
                            // mode for later saves on this form.
                            case "Name":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string msg = "This Customer Name mapping can not left blank or None." +
                                            "If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult dr = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(dr) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            // Returning here drops the new mapping.
                                            // SelectedMapping in CommonUtilities is not changed,
                                            // because the assignment comes after the loop.
                                            return;
                                        }
                                        if (Convert.ToString(dr) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            string msg = "This Customer Name mapping can not left blank or None." +
                                                "If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult dr = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(dr) == "Cancel")
                                            {
                                                m_CustomerNameIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(dr) == "Ignore")
                                            {
                                                m_CustomerNameIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else if (row.Cells[2].Value.ToString() != string.Empty)
                                    row.Cells[1].Value = null;
                                break;
                            case "IsActive":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ParentFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CompanyName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "Salutation":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "FirstName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "MiddleName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "LastName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillAddr1":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillAddr2":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillAddr3":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillAddr4":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillAddr5":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillCity":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillState":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillPostalCode":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillCountry":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "BillNote":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipAddr1":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipAddr2":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipAddr3":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipAddr4":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipAddr5":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipCity":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipState":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipPostalCode":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipCountry":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ShipNote":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "Phone":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "AltPhone":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "Fax":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "Email":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "Contact":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "AltContact":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CustomerTypeFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "TermFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "SalesRepFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "OpenBalance":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            // The date checks in this branch match those in the edit branch, so an
                            // edit to one copy needs the same edit in the other.
                            case "OpenBalanceDate":
                                if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value != null)
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dt = new DateTime();
                                            // Because TryParse depends on the current culture, the
                                            // same constant can pass on one machine and be
                                            // prompted on another.
                                            if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool isDt = false;
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                             CultureInfo.InvariantCulture);
                                                    isDt = true;
                                                }
                                                catch
                                                {
                                                    isDt = false;

                                                }
                                                if (!isDt)
                                                {
                                                    string msg = "This OpenBalanceDate constant value (" + row.Cells[2].Value + ") is not valid for this " +
                                                                  "mapping.If you press cancel this record will not be added to QuickBooks." +
                                                                  "If Ignore it will proceed.";
                                                    DialogResult dr = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                                    if (Convert.ToString(dr) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        // Cancel leaves the grid with this row's column and
                                                        // constant both cleared.
                                                        return;
                                                    }
                                                    if (Convert.ToString(dr) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }

                                            }
                                        }
                                    }
                                    else if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                }
                                break;
                            case "SalesTaxCodeFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ItemSalesTaxFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "SalesTaxCountry":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ReSaleNumber":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "AccountNumber":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CreditLimit":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "PreferredPaymentMethodFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CreditCardInfoCreditCardNumber":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CreditCardInfoExpirationMonth":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CreditCardInfoExpirationYear":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CreditCardInfoNameOnCard":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CreditCardInfoCreditCardAddress":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CreditCardInfoCreditCardPostalCode":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "JobStatus":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "JobStartDate":
                                if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value != null)
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dt = new DateTime();
                                            if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool isDt = false;
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                             CultureInfo.InvariantCulture);
                                                    isDt = true;
                                                }
                                                catch
                                                {
                                                    isDt = false;

                                                }
                                                if (!isDt)
                                                {
                                                    string msg = "This JobStartDate constant value (" + row.Cells[2].Value + ") is not valid for this " +
                                                                  "mapping.If you press cancel this record will not be added to QuickBooks." +
                                                                  "If Ignore it will proceed.";
                                                    DialogResult dr = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                                    if (Convert.ToString(dr) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(dr) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }

                                            }
                                        }
                                    }
                                    else if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                }
                                break;
                            case "JobProjectedEndDate":
                                if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value != null)
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dt = new DateTime();
                                            if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool isDt = false;
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                             CultureInfo.InvariantCulture);
                                                    isDt = true;
                                                }
                                                catch
                                                {
                                                    isDt = false;

                                                }
                                                if (!isDt)
                                                {
                                                    string msg = "This JobProjectedEndDate constant value (" + row.Cells[2].Value + ") is not valid for this " +
                                                                  "mapping.If you press cancel this record will not be added to QuickBooks." +
                                                                  "If Ignore it will proceed.";
                                                    DialogResult dr = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                                    if (Convert.ToString(dr) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(dr) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }

                                            }

                                        }
                                    }
                                    else if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                }
                                break;
                            case "JobEndDate":
                                if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value != null)
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dt = new DateTime();
                                            if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool isDt = false;
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                             CultureInfo.InvariantCulture);
                                                    isDt = true;
                                                }
                                                catch
                                                {
                                                    isDt = false;

                                                }
                                                if (!isDt)
                                                {
                                                    string msg = "This JobEndDate constant value (" + row.Cells[2].Value + ") is not valid for this " +
                                                                  "mapping.If you press cancel this record will not be added to QuickBooks." +
                                                                  "If Ignore it will proceed.";
                                                    DialogResult dr = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                                    if (Convert.ToString(dr) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(dr) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }

                                            }

                                        }
                                    }
                                    else if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                }
                                break;
                            case "JobDesc":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "JobTypeFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "Notes":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "PriceLevelFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "ExternalGUID":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)) row.Cells[1].Value = null;
                                break;
                            case "CurrencyFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        row.Cells[1].Value = null;

                                }
                                break;
                        }
                        // Constant-over-column precedence is applied here for every row, the same
                        // as in the edit branch.
                        if (row.Cells[2].Value != null)
                        {
                            if (row.Cells[2].Value.ToString() != string.Empty)
                                row.Cells[1].Value = null;
                        }
                        // Until Save is called further down, these collections live only on the
                        // local object.
                        selMapping.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                        selMapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                        selMapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : row.Cells[3].Value.ToString());
                        // Scoring is the same as in the edit branch: cells 1 and 2 after cleanup
                        // are counted, and the function is ignored.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            strIndex = strIndex + "0";
                        }
                        else
                        {
                            strIndex = strIndex + "1";
                        }
                    }
                    // The name checks come only after every row has been scored. A mapping with no
                    // mapped row reports that first, even if its name is blank.
                    if (strIndex.Contains("1"))
                    {

                        // SelectedMapping is replaced before the blank-name and duplicate checks.
                        // Either of those returns still leaves the unsaved new mapping as the
                        // selected one.
                        CommonUtilities.GetInstance().SelectedMapping = selMapping;
                        // A name that is empty after trimming stops the save, and focus moves to
                        // the text box. The row cleanup already done stays in the grid.
                        if (textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG017"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            textBoxMappingName.Focus();
                            return;
                        }
                        // Duplicate check against MappingsList. When that list is null no check is
                        // made and the save goes ahead.
                        if (MappingsList != null)
                        {
                            for (int iMaps = 0; iMaps < MappingsList.Length; iMaps++)
                            {
                                // The first null entry ends the scan, so names stored after a gap
                                // in the array are never compared.
                                if (MappingsList[iMaps] == null)
                                {
                                    break;
                                }
                                else
                                {
                                    // Both sides are lowercased and trimmed before comparing.
                                    // Example: an existing entry " Sales" and typed text "SALES "
                                    // both become "sales", so the save is refused.
                                    if (MappingsList[iMaps].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG026"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                            }
                        }
                        // Save runs only after the name has passed both checks. Its result is not
                        // examined, and flag, the combo entry and the message follow it.
                        selMapping.Save();
                        flag = true;
                        // The new name is added to the combo box in trimmed form, matching the
                        // Name set on the mapping.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                       
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Weltevia Axis MSG007"), selMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                    }
                    else
                    {

                        // With no mapped rows the form stays open, though SelectedMapping already
                        // points at the new unsaved object.
                        MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // In this branch only a completed save reaches here, since the Cancel, no-mapping,
                // blank-name and duplicate paths all return first.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }

        }
    }
}

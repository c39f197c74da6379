/*
 * Saves the invoice import mapping the user has built in the grid, where each row pairs a field
 * name (cell 0) with a sheet column (cell 1), a constant (cell 2) and a function (cell 3). In edit
 * mode it first takes the shared selected mapping and checks that every column chosen in the grid
 * exists in the test sheet. In new mode it builds a fresh UserMappings from the name text box and
 * the current import type. Each row is then cleaned: "<None>" or empty column picks become null,
 * customer name, ref number and item name may prompt when left unmapped, and date constants are
 * parse-checked. The row is then written into the map's Mappings, ConstantMappings and
 * FunctionMappings, and the map is saved only if at least one row maps something. The
 * m_CustomerNameIndex, m_RefNumIndex and m_ItemNameIndex fields record an Ignore answer, so a
 * later save on the same form does not ask again.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Data.OleDb;
using BriveVel;
using EDI.Constant;
using Interop.QBXMLRP2;
namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        #region Public Methods

        /// <summary>
        /// To save Invoice Mapping.
        /// </summary>
        protected void SaveInvoiceMapping()
        {
            #region Member Declaration

            // Collects one character per grid row, "1" when the row maps a column or constant and
            // "0" when it maps neither; after the loop it decides whether there is anything worth
            // saving.
            string reqFields = string.Empty;

            #endregion

            #region validations For Mapping
            // Edit mode needs an existing mapping picked in the combo box; only new mode may go
            // ahead with the first entry selected.
            if (m_Mode != MappingMode.New)
            {
                // Index 0 of the combo is treated as no choice made, so the method shows an error
                // and leaves the form open.
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);


                    // Returning here changes nothing: no grid cell and no mapping has been touched
                    // yet.
                    return;
                }
            }
            // Map stays null in new mode until the UI-to-object step below creates it.
            UserMappings Map = null;
            if (m_Mode != MappingMode.New)
            {
                // In edit mode the mapping being changed is the one held by the shared
                // CommonUtilities instance, so edits written into Map below act on that shared
                // object.
                Map = CommonUtilities.GetInstance().SelectedMapping;

                // With no selected mapping there is nothing to edit, so the form closes with OK
                // without saving.
                if (Map == null)
                {
                    // DialogResult is set before Close so the caller reads OK even though no save
                    // took place.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    return;
                }
                GetInstance();
                // Column names are read from the sheet named by TestSheetName; the grid's columns
                // are compared against them.
                System.Collections.ObjectModel.Collection<string> columnnames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                
                // This compares the column names chosen in the grid, which the loop below copies
                // into Map, against the sheet. If the column list is null the check is skipped
                // altogether.
                if (columnnames != null && Map != null)
                {
                    bool mapAvailable = false;
                    // mapAvailable is reassigned on every pass and the loop stops at the first
                    // grid column name the sheet lacks, so afterwards it is false only when such
                    // a name was found. When the grid has no rows the loop does not run,
                    // mapAvailable stays false and the warning below is shown.
                    for (int count = 0; count < dataGridViewMapping.Rows.Count; count++)
                    {
                        if (GridColumn(count) != string.Empty)
                        {
                            // Collection<string>.Contains compares whole strings with case, so a
                            // grid "Amount" does not match a sheet column "amount". An empty
                            // grid name means the field has no column and is always accepted.
                            mapAvailable = columnnames.Contains(GridColumn(count));
                        }
                        else
                        {
                            mapAvailable = true;
                        }
                        if (!mapAvailable)
                        {
                            break;
                        }
                    }
                    // Reached when a grid column was not found in the sheet, or when the grid has
                    // no rows.
                    if (!mapAvailable)
                    {
                        // Returns before any row is copied into Map, so the stored mapping keeps
                        // its old values.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }
            #endregion
            #region UI To Mapping Object

            // Only new mode builds a fresh object; in edit mode Map already refers to the selected
            // mapping.
            if (m_Mode == MappingMode.New)
            {
                Map = new UserMappings();
                // Trim already removes white space at both ends, so the following TrimStart and
                // TrimEnd leave the text unchanged.
                Map.Name = textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                // The import type is stored as its string form, taken from the shared selection.
                Map.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                // The mapping type is copied from the form's ConnectedSoft member.
                Map.MappingType = ConnectedSoft;
            }
            
            if (Map != null)
            {
                // Rows are handled in grid order, and each row is written into Map at the end of
                // its own pass, so a return from a prompt leaves earlier rows already set in Map
                // while Save is never called.
                foreach (DataGridViewRow dgvr in dataGridViewMapping.Rows)
                {
                    // message and dialogresult are shared by the three required-field cases and
                    // are set afresh before each use.
                    string message;
                    DialogResult dialogresult;
                    // The switch key is the field name in cell 0; fields with no case of their own
                    // fall to default, skip all cleaning and go straight to the common copy below.
                    switch (dgvr.Cells[0].Value.ToString())
                    {
                        // Customer name is one of three fields (with ref number and item name)
                        // that prompt when neither a column nor a constant is given.
                        case TransactionImporterMappingConstants.CustomerRefFullName:
                            // First branch: both column and constant are null, the field is wholly
                            // unmapped.
                            if (dgvr.Cells[1].Value == null && dgvr.Cells[2].Value == null)
                            {
                                // An index of 0 means the user has not yet chosen Ignore for this
                                // field on this form; once it is 1 the prompt is skipped and the
                                // field is saved empty.
                                if (m_CustomerNameIndex == 0)
                                {
                                    message = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    // The helper returns a DialogResult; only its Cancel and
                                    // Ignore names are acted on below, and any other result leaves
                                    // the index at 0 and lets the save go on.
                                    dialogresult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    // Converting the enum to a string yields its member name, so
                                    // the result is compared as the text "Cancel" or "Ignore".
                                    if (System.Convert.ToString(dialogresult) == "Cancel")
                                    {
                                        // Cancel keeps the index at 0 so the prompt comes back on
                                        // the next save attempt.
                                        m_CustomerNameIndex = 0;
                                        dgvr.Cells[1].Value = null;
                                        // Cancel ends the whole save, the form stays open and
                                        // Map.Save is not called.
                                        return;
                                    }

                                    else if (System.Convert.ToString(dialogresult) == "Ignore")
                                    {
                                        // Ignore sets the index to 1, so later saves on this form
                                        // accept the unmapped field without asking.
                                        m_CustomerNameIndex = 1;
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                // Cell 1 is already null in this branch, so this line leaves the
                                // row as it was.
                                dgvr.Cells[1].Value = null;
                            }
                            else if (dgvr.Cells[2].Value == null)
                            {
                                // Cell 2 is null here and the first branch did not match, so cell
                                // 1 cannot be null and ToString on it is reached only with a
                                // value; "<None>" is the grid's text for no column.
                                if (((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    // Same prompt as the unmapped case above, shown when the only
                                    // mapping is a "<None>" or blank column pick.
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        message = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        dialogresult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                        if (System.Convert.ToString(dialogresult) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dgvr.Cells[1].Value = null;
                                            return;
                                        }

                                        else if (System.Convert.ToString(dialogresult) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            dgvr.Cells[1].Value = null;
                                        }
                                    }
                                    // Clears the "<None>" or blank pick so the row is stored with
                                    // an empty column.
                                    dgvr.Cells[1].Value = null;
                                }
                            }
                            else if (dgvr.Cells[2].Value.ToString() != string.Empty)
                            {
                                // A non-empty constant takes priority, so the column pick is
                                // dropped; a constant holding an empty string keeps the column as
                                // chosen.
                                dgvr.Cells[1].Value = null;
                            }
                            break;
                        // Class reference is optional: a "<None>" or empty column becomes null and
                        // no prompt is shown; a null column stays null.
                        case TransactionImporterMappingConstants.ClassRefFullName:
                            if (dgvr.Cells[1].Value != null)
                            {
                                // Both the "<None>" text and an empty string count as no column
                                // chosen.
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // Template reference follows the optional-field rule: "<None>" or empty
                        // becomes null, with no prompt.
                        case TransactionImporterMappingConstants.TemplateRefFullName:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // TxnDate is optional but, when a constant is given, the constant must
                        // parse as a date.
                        case TransactionImporterMappingConstants.TxnDate:
                            // Both cells null means no date mapping; nothing is checked and the
                            // row is stored empty.
                            if (dgvr.Cells[1].Value == null && dgvr.Cells[2].Value == null)
                            {

                            }
                            else if (dgvr.Cells[2].Value == null)
                            {
                                // Only a column is present here, so a "<None>" or blank pick is
                                // cleared and a real column name is kept.
                                if (((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    dgvr.Cells[1].Value = null;
                                }
                            }
                            else if (dgvr.Cells[2].Value.ToString() != string.Empty)
                            {
                                DateTime result;
                                // TryParse uses the current culture, so which day and month orders
                                // it accepts depends on the machine's regional settings.
                                bool isDateTime = DateTime.TryParse(dgvr.Cells[2].Value.ToString(), out result);
                                if (!isDateTime)
                                {
                                    // The second check accepts a constant the current culture
                                    // rejected when it is written day first as two-digit day,
                                    // two-digit month and four-digit year separated by slashes,
                                    // such as a day of 25 with a month of 01.
                                    bool SecondDateValidation = false;
                                    try
                                    {
                                        // ParseExact throws on any mismatch, and the catch below
                                        // turns that into a false flag; the parsed value itself is
                                        // not used.
                                        System.DateTime test = DateTime.ParseExact(dgvr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                        SecondDateValidation = true;
                                    }
                                    catch
                                    {
                                        SecondDateValidation = false;
                                    }
                                    // The prompt appears only when both the culture parse and the
                                    // fixed day-first parse fail.
                                    if (!SecondDateValidation)
                                    {
                                        // The message includes the rejected constant so the user
                                        // can see which value failed.
                                        string message1 = "This TxnDate constant value (" + dgvr.Cells[2].Value + ") is not valid for this mapping." +
                            "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dialogresult1 = CommonUtilities.ShowMappingMessage(message1, MessageBoxIcon.Warning);
                                        // Cancel erases both the column and the constant from this
                                        // grid row before leaving, so the typed constant is lost
                                        // from the grid.
                                        if (System.Convert.ToString(dialogresult1) == "Cancel")
                                        {

                                            dgvr.Cells[1].Value = null;
                                            dgvr.Cells[2].Value = null;
                                            // Returns without saving, leaving the form open for
                                            // the user to correct the date.
                                            return;
                                        }

                                        else if (System.Convert.ToString(dialogresult1) == "Ignore")
                                        {

                                            // Ignore keeps the rejected constant in cell 2, so it
                                            // is stored in ConstantMappings as typed; only the
                                            // column pick is cleared.
                                            dgvr.Cells[1].Value = null;

                                        }
                                    }
                                }



                            }
                            break;

                        // Invoice ref number uses the same required-field flow as customer name,
                        // tracked by m_RefNumIndex.
                        case TransactionImporterMappingConstants.InvoiceRefNumber:
                            // Both cells null: the ref number is wholly unmapped, so the prompt
                            // may be shown.
                            if (dgvr.Cells[1].Value == null && dgvr.Cells[2].Value == null)
                            {
                                // The prompt is shown only while m_RefNumIndex is 0, meaning
                                // Ignore has not yet been chosen on this form.
                                if (m_RefNumIndex == 0)
                                {
                                    message = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    dialogresult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (System.Convert.ToString(dialogresult) == "Cancel")
                                    {
                                        m_RefNumIndex = 0;
                                        dgvr.Cells[1].Value = null;
                                        return;
                                    }

                                    else if (System.Convert.ToString(dialogresult) == "Ignore")
                                    {
                                        // After Ignore, later saves on this form no longer ask
                                        // about the ref number.
                                        m_RefNumIndex = 1;
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                // Cell 1 is already null here, as the branch condition requires.
                                dgvr.Cells[1].Value = null;
                            }
                            else if (dgvr.Cells[2].Value == null)
                            {
                                // Reached only with cell 2 null and cell 1 non-null, so a "<None>"
                                // or blank column counts as unmapped and may prompt.
                                if (((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    if (m_RefNumIndex == 0)
                                    {
                                        message = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        dialogresult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                        if (System.Convert.ToString(dialogresult) == "Cancel")
                                        {
                                            m_RefNumIndex = 0;
                                            dgvr.Cells[1].Value = null;
                                            return;
                                        }

                                        else if (System.Convert.ToString(dialogresult) == "Ignore")
                                        {
                                            m_RefNumIndex = 1;
                                            dgvr.Cells[1].Value = null;
                                        }
                                    }
                                    dgvr.Cells[1].Value = null;
                                }
                            }
                            else if (dgvr.Cells[2].Value.ToString() != string.Empty)
                            {
                                // A non-empty ref number constant wins over any column pick.
                                dgvr.Cells[1].Value = null;
                            }
                            break;
                        // Account reference is optional: a "<None>" or empty column is cleared
                        // without any prompt.
                        case TransactionImporterMappingConstants.AccountRef:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if (((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // PO number is optional and only has its "<None>" or empty column cleared.
                        case TransactionImporterMappingConstants.PONumber:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // Item name uses the same required-field flow as customer name and ref
                        // number, tracked by m_ItemNameIndex.
                        case TransactionImporterMappingConstants.ItemRefFullName:
                            if (dgvr.Cells[1].Value == null && dgvr.Cells[2].Value == null)
                            {
                                // While m_ItemNameIndex is 0 an unmapped item name triggers the
                                // warning.
                                if (m_ItemNameIndex == 0)
                                {
                                    message = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                    dialogresult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (System.Convert.ToString(dialogresult) == "Cancel")
                                    {
                                        m_ItemNameIndex = 0;
                                        dgvr.Cells[1].Value = null;
                                        return;
                                    }

                                    else if (System.Convert.ToString(dialogresult) == "Ignore")
                                    {
                                        // Ignore sets the item flag to 1, so the item field may
                                        // stay empty on later saves without a prompt.
                                        m_ItemNameIndex = 1;
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                dgvr.Cells[1].Value = null;
                            }
                            else if (dgvr.Cells[2].Value == null)
                            {
                                // Cell 1 is non-null here because cell 2 is null and the first
                                // branch did not match.
                                if (((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    if (m_ItemNameIndex == 0)
                                    {
                                        message = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        dialogresult = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                        if (System.Convert.ToString(dialogresult) == "Cancel")
                                        {
                                            m_ItemNameIndex = 0;
                                            dgvr.Cells[1].Value = null;
                                            return;
                                        }

                                        else if (System.Convert.ToString(dialogresult) == "Ignore")
                                        {
                                            m_ItemNameIndex = 1;
                                            dgvr.Cells[1].Value = null;
                                        }
                                    }
                                    dgvr.Cells[1].Value = null;
                                }
                            }
                            else if (dgvr.Cells[2].Value.ToString() != string.Empty)
                            {
                                dgvr.Cells[1].Value = null;
                            }
                            break;
                        // TxnID has no prompt; only a "<None>" or empty column pick is cleared.
                        case TransactionImporterMappingConstants.TxnID:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // TxnLineID is handled like TxnID: a "<None>" or empty column becomes
                        // null.
                        case TransactionImporterMappingConstants.TxnLineID:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // Terms reference is optional; only the "<None>" or empty column cleanup
                        // applies.
                        case TransactionImporterMappingConstants.TermsRefFullName:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.SalesRepRefFullName:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.FOB:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // IsPending is treated as an optional text mapping; no value check is made
                        // on the constant.
                        case TransactionImporterMappingConstants.IsPending:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // IsFinanceCharge, like IsPending, has only its "<None>" or empty column
                        // cleared.
                        case TransactionImporterMappingConstants.IsFinanceCharge:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // ShipDate uses the same two-step date check as TxnDate when a constant is
                        // given.
                        case TransactionImporterMappingConstants.ShipDate:
                            if (dgvr.Cells[1].Value == null && dgvr.Cells[2].Value == null)
                            {

                            }
                            else if (dgvr.Cells[2].Value == null)
                            {
                                if (((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    dgvr.Cells[1].Value = null;
                                }
                            }
                            else if (dgvr.Cells[2].Value.ToString() != string.Empty)
                            {
                                DateTime result;
                                // The current-culture parse is tried first; the fixed day-first
                                // format is the fallback.
                                bool isDateTime = DateTime.TryParse(dgvr.Cells[2].Value.ToString(), out result);
                                if (!isDateTime)
                                {
                                    bool SecondDateValidation = false;
                                    try
                                    {
                                        // Only a day-first slash-separated value with a four-digit
                                        // year passes this fallback.
                                        System.DateTime test = DateTime.ParseExact(dgvr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                        SecondDateValidation = true;
                                    }
                                    catch
                                    {
                                        SecondDateValidation = false;
                                    }
                                    if (!SecondDateValidation)
                                    {
                                        string message1 = "This ShipDate constant value (" + dgvr.Cells[2].Value + ") is not valid for this mapping." +
                            "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dialogresult1 = CommonUtilities.ShowMappingMessage(message1, MessageBoxIcon.Warning);
                                        if (System.Convert.ToString(dialogresult1) == "Cancel")
                                        {

                                            dgvr.Cells[1].Value = null;
                                            dgvr.Cells[2].Value = null;
                                            // Cancel clears both cells of the ShipDate row and
                                            // ends the save without storing anything.
                                            return;
                                        }

                                        else if (System.Convert.ToString(dialogresult1) == "Ignore")
                                        {

                                            // Ignore keeps the ShipDate constant as typed and
                                            // drops only the column pick.
                                            dgvr.Cells[1].Value = null;

                                        }
                                    }
                                }

                            }


                            break;
                        // ServiceDate uses the same two-step date check as TxnDate and ShipDate.
                        case TransactionImporterMappingConstants.ServiceDate:
                            if (dgvr.Cells[1].Value == null && dgvr.Cells[2].Value == null)
                            {

                            }
                            else if (dgvr.Cells[2].Value == null)
                            {
                                if (((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    dgvr.Cells[1].Value = null;
                                }
                            }
                            else if (dgvr.Cells[2].Value.ToString() != string.Empty)
                            {
                                DateTime result;
                                // A constant that parses under the current culture is accepted
                                // here without the fallback check.
                                bool isDateTime = DateTime.TryParse(dgvr.Cells[2].Value.ToString(), out result);
                                if (!isDateTime)
                                {
                                    bool SecondDateValidation = false;
                                    try
                                    {
                                        // A constant in any other layout makes ParseExact throw,
                                        // which the catch turns into a failed check.
                                        System.DateTime test = DateTime.ParseExact(dgvr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                        SecondDateValidation = true;
                                    }
                                    catch
                                    {
                                        SecondDateValidation = false;
                                    }
                                    if (!SecondDateValidation)
                                    {
                                        string message1 = "This ServiceDate constant value (" + dgvr.Cells[2].Value + ") is not valid for this mapping." +
                            "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dialogresult1 = CommonUtilities.ShowMappingMessage(message1, MessageBoxIcon.Warning);
                                        if (System.Convert.ToString(dialogresult1) == "Cancel")
                                        {

                                            dgvr.Cells[1].Value = null;
                                            dgvr.Cells[2].Value = null;
                                            // Cancel ends the save with the ServiceDate row
                                            // cleared in the grid.
                                            return;
                                        }

                                        else if (System.Convert.ToString(dialogresult1) == "Ignore")
                                        {

                                            // Ignore keeps the ServiceDate constant, which is then
                                            // stored in ConstantMappings.
                                            dgvr.Cells[1].Value = null;

                                        }
                                    }
                                }



                            }

                            break;
                        // Ship method reference is optional and only has its "<None>" or empty
                        // column cleared.
                        case TransactionImporterMappingConstants.ShipMethodRefFullName:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // Other1, like Other2 below, is an optional text field with the "<None>"
                        // cleanup only.
                        case TransactionImporterMappingConstants.Other1:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.Other2:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // The bill address lines, city, state, postal code, country and note cases
                        // from here on all use the optional-field cleanup with no prompt.
                        case TransactionImporterMappingConstants.BillAddr1:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.BillAddr2:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.BillAddr3:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.BillAddr4:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.BillAddr5:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // Bill city, state, postal code and country are cleared only when the
                        // column reads "<None>" or is empty.
                        case TransactionImporterMappingConstants.BillCity:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.BillState:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.BillPostalCode:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.BillCountry:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.BillNote:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // The ship address cases mirror the bill address cases: "<None>" or empty
                        // becomes null, with no prompt.
                        case TransactionImporterMappingConstants.ShipAddr1:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.ShipAddr2:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.ShipAddr3:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.ShipAddr4:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.ShipAddr5:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.ShipCity:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.ShipState:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.ShipPostalCode:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.ShipCountry:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // Ship note uses the same optional-field cleanup as the address lines.
                        case TransactionImporterMappingConstants.ShipNote:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // Line description, quantity and rate are optional; only a "<None>" or
                        // empty column pick is cleared.
                        case TransactionImporterMappingConstants.Description:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // Quantity constants are not checked as numbers here; any text is stored
                        // as given.
                        case TransactionImporterMappingConstants.Quantity:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.Rate:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // DueDate uses the same two-step date check as the other date fields.
                        case TransactionImporterMappingConstants.DueDate:
                            if (dgvr.Cells[1].Value == null && dgvr.Cells[2].Value == null)
                            {

                            }
                            else if (dgvr.Cells[2].Value == null)
                            {
                                if (((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    dgvr.Cells[1].Value = null;
                                }
                            }
                            else if (dgvr.Cells[2].Value.ToString() != string.Empty)
                            {
                                DateTime result;
                                // The culture parse comes first, so a due date the current culture
                                // accepts never reaches the fallback or the prompt.
                                bool isDateTime = DateTime.TryParse(dgvr.Cells[2].Value.ToString(), out result);
                                if (!isDateTime)
                                {
                                    bool SecondDateValidation = false;
                                    try
                                    {
                                        System.DateTime test = DateTime.ParseExact(dgvr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                        SecondDateValidation = true;
                                    }
                                    catch
                                    {
                                        SecondDateValidation = false;
                                    }
                                    if (!SecondDateValidation)
                                    {
                                        string message1 = "This DueDate constant value (" + dgvr.Cells[2].Value + ") is not valid for this mapping." +
                            "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult dialogresult1 = CommonUtilities.ShowMappingMessage(message1, MessageBoxIcon.Warning);
                                        if (System.Convert.ToString(dialogresult1) == "Cancel")
                                        {

                                            dgvr.Cells[1].Value = null;
                                            dgvr.Cells[2].Value = null;
                                            // Cancel leaves the DueDate row cleared and the form
                                            // open.
                                            return;
                                        }

                                        else if (System.Convert.ToString(dialogresult1) == "Ignore")
                                        {

                                            // Ignore keeps the DueDate constant and drops only the
                                            // column pick.
                                            dgvr.Cells[1].Value = null;

                                        }
                                    }
                                }



                            }

                            break;
                        // The line class, amount, unit of measure, sales tax and site references
                        // from here on are optional and get only the "<None>" cleanup.
                        case TransactionImporterMappingConstants.InvoiceLineClassFullName:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // Amount constants are not checked as numbers; only the column pick is
                        // normalised.
                        case TransactionImporterMappingConstants.Amount:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.UnitOfMeasure:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // Item sales tax reference follows the same optional-field rule, with no
                        // prompt.
                        case TransactionImporterMappingConstants.ItemSalesTaxRefFullName:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.InventorySiteRefFullName:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.SalesTaxCodeRefFullName:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.CustomerMsgRefFullName:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // IsToBeEmailed and IsToBePrinted take no value check; only a "<None>" or
                        // empty column is cleared.
                        case TransactionImporterMappingConstants.IsToBeEmailed:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.IsToBePrinted:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.CustomerSalesTaxCodeRefFullName:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // Other, tax-included, memo and exchange-rate mappings are optional text
                        // fields with the "<None>" cleanup only.
                        case TransactionImporterMappingConstants.Other:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.IsTaxIncluded:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.Memo:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // Exchange rate constants are stored as text without a numeric check.
                        case TransactionImporterMappingConstants.ExchangeRate:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // Phone, fax and email mappings are optional and only have their "<None>"
                        // or empty column cleared.
                        case TransactionImporterMappingConstants.Phone:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.Fax:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.Email:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // The item group name, quantity and unit of measure cases use the same
                        // optional-field cleanup.
                        case TransactionImporterMappingConstants.ItemGroupFullName:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.ItemGroupQuantity:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        case TransactionImporterMappingConstants.ItemGroupUOM:
                            if (dgvr.Cells[1].Value != null)
                            {
                                if ((dgvr.Cells[1].Value.ToString() == "<None>") || (dgvr.Cells[1].Value.ToString() == string.Empty))
                                {
                                    dgvr.Cells[1].Value = null;

                                }
                            }
                            break;
                        // Field names with no case skip all cleaning, so a "<None>" column pick on
                        // such a row is stored as the text "<None>".
                        default:
                            break;
                    }
                    // This applies the constant-wins rule to every row, including default rows:
                    // any non-empty constant clears the column pick before the row is stored.
                    if (dgvr.Cells[2].Value != null && dgvr.Cells[2].Value.ToString() != string.Empty) { dgvr.Cells[1].Value = null; }
                    // The field name from cell 0 is the key in all three collections; a null
                    // column is stored as an empty string.
                    Map.Mappings.Set(dgvr.Cells[0].Value.ToString(), dgvr.Cells[1].Value == null ? string.Empty : dgvr.Cells[1].Value.ToString());
                    // Constants are stored alongside the column mapping under the same key, empty
                    // when the cell is null.
                    Map.ConstantMappings.Set(dgvr.Cells[0].Value.ToString(), dgvr.Cells[2].Value == null ? string.Empty : dgvr.Cells[2].Value.ToString());
                    // Cell 3 holds the function mapping, stored under the same field key.
                    Map.FunctionMappings.Set(dgvr.Cells[0].Value.ToString(), dgvr.Cells[3].Value == null ? string.Empty : dgvr.Cells[3].Value.ToString());
                    // A row counts as mapped when either cell is non-null, so a constant cell
                    // holding an empty string still adds "1". For rows with only a column,
                    // nothing, and only a constant, reqFields becomes "101".
                    if (dgvr.Cells[1].Value == null && dgvr.Cells[2].Value == null) { reqFields += "0"; }
                    else
                    {
                        // Function-only rows count as "0" here, since only cells 1 and 2 are
                        // tested.
                        reqFields += "1";
                    }
                }
                // With "101" the check passes and the map is saved; with all rows unmapped, such
                // as "000", the MSG035 notice is shown instead.
                if (reqFields.Contains("1"))
                {
                    // The name checks below apply only to a new mapping; in edit mode the stored
                    // name is kept.
                    if (m_Mode == MappingMode.New)
                    {
                        // The shared selection is set before the name checks, so it already points
                        // at the new Map even when a check below returns without saving.
                        CommonUtilities.GetInstance().SelectedMapping = Map;

                        // A blank or white-space-only name stops the save and puts focus back on
                        // the name box.
                        if (textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            textBoxMappingName.Focus();
                            return;
                        }
                        // MappingsList holds the existing mapping names checked for duplicates;
                        // when it is null no duplicate check runs.
                        if (MappingsList != null)
                        {
                            // Each existing name is compared in turn until a match or a null entry
                            // is found.
                            for (int count = 0; count < MappingsList.Length; count++)
                            {
                                // The first null entry ends the scan, so names after a null slot
                                // are not compared.
                                if (MappingsList[count] == null) { break; }
                                // Both sides are lower-cased and trimmed, so names that differ
                                // only in case or outer spaces count as duplicates.
                                if (MappingsList[count].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                {
                                    // A duplicate name stops the save and leaves the form open for
                                    // a new name.
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }
                    }

                    // Saving happens only after every row has passed its prompts and, for a new
                    // map, after the name checks.
                    Map.Save();

                    // flag is set only after Save has been called in this method.
                    flag = true;
                    // The name from the text box is added to the combo after every successful
                    // save, in both new and edit mode.
                    comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim().TrimEnd().TrimStart());

                    // The confirmation shows Map.Name, which for a new map is the trimmed text box
                    // value.
                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), Map.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // With no row mapped, nothing is saved and the form stays open after this
                    // notice.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                   
                    return;
                }

            }
            // Reached only after a successful save, since every failing check above returns first;
            // the caller then sees OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
            #endregion
        }
        #endregion
    }
}

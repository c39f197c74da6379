/*
 * Saves the sales order field mapping shown in the grid as a new named user mapping. After a name
 * is taken from a MessageMapping dialog, the grid's chosen columns are checked against the test
 * sheet's column names. Each row is then normalised: none or blank column choices become null, and
 * a non-empty constant clears the column choice. The customer name, ref number and item name rows
 * ask the user before being left unmapped. Each row's column, constant and function go into the
 * new mapping's three collections. The mapping is saved only if some row maps anything and the
 * name passes the checks.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using BriveVel;
using EDI.Constant;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        #region  Function
        /// <summary>
        /// To Save as data in Sales order
        /// </summary>
        protected void SaveAsSalesOrder()
        {
            // Grid cells per row are read by position: cell 0 holds the sales order field name,
            // cell 1 the chosen sheet column, cell 2 a constant value and cell 3 a function name.
            // s collects one 0 or 1 per row to tell whether anything is mapped. Every early return
            // skips userMapping.Save, but grid cells already cleared stay cleared.
            string s = string.Empty;
            // Both conditions must hold: the first entry of the mapping list is selected and the
            // name text box is hidden. When the name box is visible, the save goes on even at
            // index 0.
            if (comboBoxMappingNames.SelectedIndex == 0 && textBoxMappingName.Visible == false)
            {
                // Message text is looked up by code through MessageCodes, with the product name
                // constant as the caption; nothing has been read or changed yet at this point.
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), ApplicationConstants.PRODUCTNAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else
            {
                // The dialog supplies the new mapping's name, and any result other than OK ends
                // the method without saving.
                MessageMapping msg = new MessageMapping();

                if (msg.ShowDialog() == DialogResult.OK)
                {
                    // mapname is used only for the duplicate-name check near the end, while
                    // userMapping.Name reads msg.mapName again, so both come from the same dialog
                    // entry.
                    string mapname = msg.mapName;

                    // The selected mapping from the shared CommonUtilities instance is the source
                    // of the copied column mappings and mapping type. When it is null, the column
                    // check below is skipped.
                    UserMappings SelectMapping = CommonUtilities.GetInstance().SelectedMapping;

                    UserMappings userMapping = new UserMappings();

                    GetInstance();
                    // These are the column names of the sheet named by TestSheetName. When this
                    // lookup gives null, the column check is skipped and the save continues
                    // without it.
                    Collection<string> ExcelColumnNames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);

                    //validation mappings.

                    if (ExcelColumnNames != null && SelectMapping != null)
                    {
                        // Checks that every column chosen in the grid still exists in
                        // the sheet. An empty entry counts as a match because it maps no column.
                        // If the grid has no rows, the loop never runs, columnFound stays false
                        // and the warning below is shown.
                        bool columnFound = false;
                        for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                        {
                            if (GridColumn(i) != string.Empty)
                                columnFound = ExcelColumnNames.Contains(GridColumn(i));
                            else
                                columnFound = true;

                            // Stops at the first column the sheet lacks, so columnFound holds the
                            // result for that entry and is not overwritten by later matches.
                            if (!columnFound) break;
                        }
                        if (!columnFound)
                        {
                            // Returning here skips the rest of the method, so no row is normalised
                            // and the grid is left as it was.
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), ApplicationConstants.PRODUCTNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }

                    // The saved name always comes from the dialog, not from textBoxMappingName,
                    // though that text box is still tested in new mode further down.
                    userMapping.Name = msg.mapName;
                    if (SelectMapping != null)
                    {
                        // The NameValueCollection copy constructor builds a separate collection,
                        // so the Set calls below change only the new mapping. Keys that have no
                        // grid row keep the selected mapping's values.
                        userMapping.Mappings = new System.Collections.Specialized.NameValueCollection(SelectMapping.Mappings);
                        userMapping.MappingType = SelectMapping.MappingType;
                    }

                    // Each row is normalised and written out in one pass. A return inside this
                    // loop leaves earlier rows already changed in the grid, but nothing is saved.
                    foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                    {

                        // Cell 0 must hold a field name, because ToString is called on it with no
                        // null check here and again when writing the collections. Field names
                        // without a case only get the shared constant handling after the switch.
                        switch (dr.Cells[0].Value.ToString())
                        {

                            case "CustomerRefFullName":
                                #region Customer Name

                                // Customer name is one of three fields that prompt when unmapped.
                                // Both cells null means neither a column nor a constant was chosen
                                // for it.
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {

                                    // m_CustomerNameIndex is a form field, not a local. Once the
                                    // user picks Ignore it holds 1, and the warning is not shown
                                    // again while it stays 1. Cancel sets it back to 0, so the
                                    // next attempt asks again.
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string msgbx = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult res = CommonUtilities.ShowMappingMessage(msgbx, MessageBoxIcon.Warning);
                                        // The dialog result is compared by its enum name text, so
                                        // only Cancel and Ignore are acted on. Any other button
                                        // falls through, and the column cell is still cleared at
                                        // the end of the block.
                                        if (Convert.ToString(res) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            dr.Cells[1].Value = null;
                                            // Returning here abandons the whole save: this row and
                                            // all later rows are never written, and userMapping is
                                            // never saved.
                                            return;
                                        }
                                        else if (Convert.ToString(res) == "Ignore")
                                        {
                                            // Setting the flag to 1 is what lets later saves skip
                                            // this prompt for customer name.
                                            m_CustomerNameIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    // This runs whatever the user answered, and also when the flag
                                    // was already 1, so the column cell always ends null in this
                                    // branch.
                                    dr.Cells[1].Value = null;
                                }
                                else if (dr.Cells[2].Value != null)
                                {
                                    // This branch also covers a column plus a constant. A
                                    // non-empty constant wins over the column choice, while an
                                    // empty-string constant leaves the column cell as it was.
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                        dr.Cells[1].Value = null;
                                }
                                else
                                {
                                    // Reached only when the constant cell is null and the column
                                    // cell is not, so ToString is safe here. A NONEFIELD choice is
                                    // treated the same as a blank one.
                                    if (dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            string msgbx = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult res = CommonUtilities.ShowMappingMessage(msgbx, MessageBoxIcon.Warning);
                                            if (Convert.ToString(res) == "Cancel")
                                            {
                                                m_CustomerNameIndex = 0;
                                                dr.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(res) == "Ignore")
                                            {
                                                dr.Cells[1].Value = null;
                                                m_CustomerNameIndex = 1;
                                            }
                                        }
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                #endregion
                                break;

                            case "ClassRefFullName":
                                // Optional fields share one rule: a null, NONEFIELD or empty
                                // column choice is stored as null, which later becomes an empty
                                // string in Mappings. No prompt is shown, and the row never stops
                                // the save.
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "TemplateRefFullName":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "TxnDate":
                                #region TxnDate
                                // For date fields nothing changes when both cells are null. The
                                // empty branch keeps that case away from the ToString calls below.
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {

                                }
                                else if (dr.Cells[2].Value == null)
                                {
                                    // When the constant is null and the column is set, only the
                                    // column choice is normalised, the same way as for an optional
                                    // field.
                                    if (dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                        dr.Cells[1].Value = null;
                                }
                                else
                                {
                                    // An empty constant string skips the date check entirely and
                                    // keeps the column choice.
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime ctime = new DateTime();
                                        // This first tries the current culture's date formats. A
                                        // value accepted here is kept exactly as typed, with no
                                        // reformatting.
                                        if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out ctime))
                                        {
                                            bool IsDateFound = false;
                                            try
                                            {
                                                // Fallback for day-first text. A value whose day is
                                                // above 12 fails the first parse under a month-first
                                                // culture but passes here. The parsed result only
                                                // decides validity and is then discarded.
                                                DateTime dttime = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                IsDateFound = true;
                                            }
                                            catch (Exception e)
                                            {
                                                IsDateFound = false;
                                            }
                                            if (!IsDateFound)
                                            {
                                                // Neither parse accepted the constant. The message
                                                // embeds the raw cell value so the user sees what
                                                // was rejected.
                                                string msgbx = "This TxnDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                                DialogResult res = CommonUtilities.ShowMappingMessage(msgbx, MessageBoxIcon.Warning);
                                                if (Convert.ToString(res) == "Cancel")
                                                {
                                                    // Cancel clears both cells of this row in the grid
                                                    // before abandoning the save, so the bad constant is
                                                    // gone on the next attempt.
                                                    dr.Cells[1].Value = null;
                                                    dr.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(res) == "Ignore")
                                                {
                                                    // Ignore keeps the unparseable constant and clears
                                                    // only the column choice, so the constant is still
                                                    // stored as typed.
                                                    dr.Cells[1].Value = null;
                                                }
                                            }

                                        }
                                    }
                                }
                                #endregion
                                break;
                            case "IsTaxIncluded":
                                // Whether the value is a yes/no flag or not, only the column
                                // choice is normalised here. A constant for it is passed through
                                // as text with no check.
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "SalesOrderRefNumber":
                                #region RefNumber

                                // Ref number follows the same prompting pattern as customer name,
                                // but with its own m_RefNumIndex flag. Ignoring one field does not
                                // silence the prompt for another.
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {

                                    // With m_RefNumIndex already 1, no dialog appears and the
                                    // column cell is simply cleared below.
                                    if (m_RefNumIndex == 0)
                                    {
                                        string msgbx = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult res = CommonUtilities.ShowMappingMessage(msgbx, MessageBoxIcon.Warning);
                                        if (Convert.ToString(res) == "Cancel")
                                        {
                                            m_RefNumIndex = 0;
                                            dr.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(res) == "Ignore")
                                        {
                                            m_RefNumIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    dr.Cells[1].Value = null;
                                }
                                else if (dr.Cells[2].Value != null)
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                        dr.Cells[1].Value = null;
                                }
                                else
                                {
                                    // A column set to NONEFIELD or blank is treated like an
                                    // unmapped ref number and goes through the same prompt.
                                    if (dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_RefNumIndex == 0)
                                        {
                                            string msgbx = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult res = CommonUtilities.ShowMappingMessage(msgbx, MessageBoxIcon.Warning);
                                            if (Convert.ToString(res) == "Cancel")
                                            {
                                                m_RefNumIndex = 0;
                                                dr.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(res) == "Ignore")
                                            {
                                                m_RefNumIndex = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                #endregion
                                break;

                            case "TermsRefFullName":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "DueDate":
                                #region DueDate
                                // DueDate uses the same checks as TxnDate. Each date field is
                                // validated separately, so bad constants in two date rows give two
                                // prompts.
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {

                                }
                                else if (dr.Cells[2].Value == null)
                                {
                                    if (dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                        dr.Cells[1].Value = null;
                                }
                                else
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime ctimedt = new DateTime();
                                        // This uses its own out variable, and the parsed value is
                                        // not used beyond the success test.
                                        if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out ctimedt))
                                        {
                                            bool IsDateFound = false;
                                            try
                                            {
                                                DateTime dttime = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                IsDateFound = true;
                                            }
                                            catch (Exception e)
                                            {
                                                IsDateFound = false;
                                            }
                                            if (!IsDateFound)
                                            {
                                                // Cancel or Ignore here acts only on the DueDate
                                                // row. Rows already processed keep their changes
                                                // either way.
                                                string msgbx = "This DueDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                                DialogResult res = CommonUtilities.ShowMappingMessage(msgbx, MessageBoxIcon.Warning);
                                                if (Convert.ToString(res) == "Cancel")
                                                {
                                                    dr.Cells[1].Value = null;
                                                    dr.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(res) == "Ignore")
                                                {
                                                    dr.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                #endregion
                                break;


                            case "SalesRepRefFullName":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "FOB":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipDate":
                                #region ShipDate
                                // ShipDate is the third date field and uses the identical two-step
                                // parse: current culture first, then day/month/year in the
                                // invariant culture.
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {

                                }
                                else if (dr.Cells[2].Value == null)
                                {
                                    if (dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                        dr.Cells[1].Value = null;
                                }
                                else
                                {
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime ctimedt1 = new DateTime();
                                        if (!DateTime.TryParse(dr.Cells[2].Value.ToString(), out ctimedt1))
                                        {
                                            bool IsDateFound = false;
                                            try
                                            {
                                                DateTime dttime = DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                IsDateFound = true;
                                            }
                                            catch (Exception e)
                                            {
                                                IsDateFound = false;
                                            }
                                            if (!IsDateFound)
                                            {
                                                // Answering Ignore lets the loop continue to the
                                                // remaining rows with this constant kept.
                                                string msgbx = "This ShipDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                                DialogResult res = CommonUtilities.ShowMappingMessage(msgbx, MessageBoxIcon.Warning);
                                                if (Convert.ToString(res) == "Cancel")
                                                {
                                                    dr.Cells[1].Value = null;
                                                    dr.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(res) == "Ignore")
                                                {
                                                    dr.Cells[1].Value = null;
                                                }
                                            }

                                        }
                                    }
                                }
                                #endregion
                                break;
                            case "ShipMethodRefFullName":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "PriceLevelRefFullName":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "Other1":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "Other2":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "PONumber":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "ItemRefFullName":
                                #region ItemName

                                // Item name is the third prompting field, with its own
                                // m_ItemNameIndex flag kept across calls like the other two.
                                if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                                {

                                    if (m_ItemNameIndex == 0)
                                    {
                                        string msgbx = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult res = CommonUtilities.ShowMappingMessage(msgbx, MessageBoxIcon.Warning);
                                        if (Convert.ToString(res) == "Cancel")
                                        {
                                            m_ItemNameIndex = 0;
                                            dr.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(res) == "Ignore")
                                        {
                                            m_ItemNameIndex = 1;
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                    dr.Cells[1].Value = null;
                                }
                                else if (dr.Cells[2].Value != null)
                                {
                                    // As with the other prompting fields, a constant with text
                                    // replaces the column choice without any prompt.
                                    if (dr.Cells[2].Value.ToString() != string.Empty)
                                        dr.Cells[1].Value = null;
                                }
                                else
                                {
                                    if (dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_ItemNameIndex == 0)
                                        {
                                            string msgbx = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult res = CommonUtilities.ShowMappingMessage(msgbx, MessageBoxIcon.Warning);
                                            if (Convert.ToString(res) == "Cancel")
                                            {
                                                // Cancel leaves the flag at 0, so the item name
                                                // warning appears again on the next save attempt.
                                                m_ItemNameIndex = 0;
                                                dr.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(res) == "Ignore")
                                            {
                                                m_ItemNameIndex = 1;
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                #endregion
                                break;

                            case "BillAddr1":
                                // Each billing address part is its own key in the mapping and uses
                                // the common null, NONEFIELD or blank rule.
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillAddr2":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillAddr3":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillAddr4":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillAddr5":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillCity":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillState":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "BillPostalCode":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;

                            case "BillCountry":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;

                            case "BillNote":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipAddr1":
                                // Shipping address parts mirror the billing ones, with separate
                                // keys for each line, city, state, postal code, country and note.
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipAddr2":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipAddr3":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipAddr4":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipAddr5":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipCity":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipState":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipPostalCode":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "ShipCountry":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;

                            case "ShipNote":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "Description":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "Quantity":
                                // Quantity, rate and amount are stored as column names only. No
                                // numeric check is made on a constant for these fields here.
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "Rate":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "SalesOrderLineClassName":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "Amount":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "UnitOfMeasure":
                                // Unit of measure, sales tax codes and inventory site follow the
                                // same optional rule. Their names are stored, not looked up.
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "ItemSalesTaxRefFullName":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "InventorySiteRefFullName":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "SalesTaxCodeRefFullName":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "CustomerMsgRefFullName":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "IsToBeEmailed":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "IsToBePrinted":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;

                            case "ExchangeRate":
                                // Exchange rate gets no range or format check here; a constant
                                // typed for it is saved as text.
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "CustomerSalesTaxCodeRefFullName":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;

                            case "IsManuallyClosed":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;

                            case "Memo":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "Phone":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "Fax":
                                if (dr.Cells[1].Value == null || dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                                break;
                            case "Email":
                                // Email only normalises when the column cell is non-null. A null
                                // cell already gives the same stored empty string.
                                if (dr.Cells[1].Value != null)
                                {
                                    if (dr.Cells[1].Value.ToString() == Constants.NONEFIELD || dr.Cells[1].Value.ToString() == string.Empty)
                                        dr.Cells[1].Value = null;
                                }
                                break;
                        }


                        // This applies to every row, including fields with no case above. Any
                        // non-empty constant clears the column choice, so a row with constant text
                        // is stored with the constant alone.
                        if (dr.Cells[2].Value != null && dr.Cells[2].Value.ToString() != string.Empty)
                        {
                            dr.Cells[1].Value = null;
                        }


                        // Set replaces any existing value for the field key, including one copied
                        // from the selected mapping. A null column cell is stored as an empty
                        // string.
                        userMapping.Mappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                        // Constants are stored under the same field key in their own collection. A
                        // null cell becomes an empty string.
                        userMapping.ConstantMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                        // A function choice of NONEFIELD or null is stored as an empty string, so
                        // the NONEFIELD marker is never written to the function collection.
                        userMapping.FunctionMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals(Constants.NONEFIELD) ? string.Empty : dr.Cells[3].Value.ToString());

                        // Each row adds one character: 0 when both the column and constant cells
                        // are null, and 1 otherwise. For three rows where only the second has a
                        // column, s becomes 010. A constant that is an empty string is not null,
                        // so it still counts as 1.
                        if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                        {
                            s = s + "0";
                        }
                        else
                        {
                            s = s + "1";

                        }
                    }
                    // At least one row must map something for a save. A trace with no 1, such as
                    // 000, goes to the information message instead.
                    if (s.Contains("1"))
                    {
                        // In new mode the name text box must hold non-blank text, even though the
                        // saved name comes from the dialog.
                        if (m_Mode == MappingMode.New)
                        {
                            if (textBoxMappingName.Text.Trim() == string.Empty)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), ApplicationConstants.PRODUCTNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }


                        // MappingsList is compared case-insensitively after trimming both sides,
                        // so an entry such as "Orders " blocks the name "orders".
                        if (MappingsList != null)
                        {
                            for (int i = 0; i < MappingsList.Length; i++)
                            {
                                // The scan stops at the first null entry, so only the filled
                                // leading part of the array is checked for duplicates.
                                if (MappingsList[i] == null)
                                    break;
                                if (MappingsList[i].ToString().ToLower().Trim() == mapname.ToLower().Trim())
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), ApplicationConstants.PRODUCTNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }

                        // The mapping is stamped with the import type currently selected in
                        // CommonUtilities, taken as its string form.
                        userMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();

                        // This is the only point where the mapping is persisted; every earlier
                        // return skips it.
                        userMapping.Save();
                        // flag is set only on this successful path.
                        flag = true;

                        // Adding the name lets it be chosen at once without reloading the list.
                        // The duplicate check above keeps the same name from being added twice in
                        // a case-insensitive sense.
                        comboBoxMappingNames.Items.Add(userMapping.Name);

                        // The message code supplies a format string, and its placeholder receives
                        // the saved mapping's name.
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), userMapping.Name), ApplicationConstants.PRODUCTNAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Shown when every row's column and constant cells ended null. Nothing is
                        // saved, but cells cleared during normalisation stay cleared in the grid.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), ApplicationConstants.PRODUCTNAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }


        }
        #endregion

    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.XPath;
using Streams;

namespace BriveVel
{
    public partial class EditTemplate : Form
    {
        /// <summary>
        /// Holds the form last returned by GetInstance.
        /// </summary>
        private static EditTemplate m_EditTemplate = null;

        /// <summary>
        /// Each call constructs a fresh form and overwrites m_EditTemplate without checking it
        /// first, so two calls give two separate forms, each with its own grid, name lists and
        /// newData text.
        /// </summary>
        public static EditTemplate GetInstance()
        {
            m_EditTemplate = new EditTemplate();
            return m_EditTemplate;
        }

        /// <summary>
        /// Must be set before CreateDatasetForEditTemplatePreview. Its value picks the QB or MYOB
        /// list loader, makes the billable column read-only in the MYOB branch, and decides in Save
        /// whether the billable checkbox is written to the grid. A value other than the two
        /// compared strings loads no editor lists at all.
        /// </summary>
        public String ConnectedSoft
        {
            get { return m_ConnectedSoft; }
            set { m_ConnectedSoft = value; }
        }
        /// <summary>
        /// dr, checkCell, textCell, checkColumn and textColumn are shared scratch references used
        /// by the row and column builders; each builder assigns a new object before use, so nothing
        /// carries over between calls. buttonNew_Click declares its own locals with the same names
        /// instead.
        /// </summary>
        DataGridViewRow dr;
        DataGridViewCheckBoxColumn checkColumn;
        DataGridViewCheckBoxCell checkCell;

        DataGridViewTextBoxColumn textColumn;
        DataGridViewTextBoxCell textCell;

        /// <summary>
        /// One style object shared by every text cell the form builds; its font and colour are set
        /// in CreateDatasetForEditTemplatePreview before any rows are created.
        /// </summary>
        DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();

        /// <summary>
        /// True when the form creates a new template. It is set from the caller's flag in
        /// CreateDatasetForEditTemplatePreview, shows the name text box, forces a single blank
        /// starting row, and makes both close paths validate and write a new template name.
        /// </summary>
        bool IsAddCodingTemplate;
        /// <summary>
        /// Row the editor currently shows and the target of Save. It starts at 0 to match the row
        /// the loader puts in the editor, moves when a click hits a row, and goes back to 0 after a
        /// delete.
        /// </summary>
        int rowIndex;
        /// <summary>
        /// Grows by one tilde-separated line per successful New click for the life of this form;
        /// the full text so far is republished to NewRowEditTemplate on each click.
        /// </summary>
        string newData = string.Empty;
        string m_ConnectedSoft;
        /// <summary>
        /// In the QB branch custList becomes the merged name list: customers, then employees and
        /// vendors not already present, with "&lt;None&gt;" inserted at position 0. empList and
        /// vendList hold the fetched parts.
        /// </summary>
        List<string> custList;
        List<string> empList;
        List<string> vendList;
        /// <summary>
        /// Created fresh on each call in the QB branch and used only to fetch the three name lists.
        /// </summary>
        QBCustomerListCollection customerList;
        QBEmployeeListCollection employeeList;
        QBVendorListCollection vendorList;
        /// <summary>
        /// Set once the Close button has published the grid, or after it rejects a duplicate
        /// template name; EditTemplate_FormClosed then skips its own copy of that work.
        /// </summary>
        bool flagForm;
        /// <summary>
        /// Only builds the designer controls; columns, rows and editor lists come later from
        /// CreateDatasetForEditTemplatePreview.
        /// </summary>
        public EditTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Appends a new rule row built from the editor controls. The order matters:
        /// ValidateControlls first turns a first-entry choice into no choice, then a keyword and an
        /// operator are required, then the keyword/operator pair must be new, and only then is the
        /// row added and newData extended.
        /// </summary>
        private void buttonNew_Click(object sender, EventArgs e)
        {

            ValidateControlls();
            // The keyword is trimmed here and again when stored, so "  rent " is checked and saved
            // as "rent", and a keyword made only of spaces is refused.
            if (string.IsNullOrEmpty(textBoxKeyword.Text.Trim()))
            {
                MessageBox.Show("Please enter keyword", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!radioButtonContains.Checked && !radioButtonMatches.Checked)
            {
                MessageBox.Show("Please either select Contains/Matches", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // to avoid similar pair for MYOB
            #region to avoid similar pair for MYOB
            List<String[]> keywordCheckList = new List<String[]>();
            // Collects the keyword (column 0) and operator (column 6) of every row; a row whose
            // cells cannot be read is left out instead of stopping the check.
            for (int c = 0; c < dataGridViewEditTemplate.RowCount; c++)
            {
                try
                {
                    String[] keywordList = new String[2];
                    keywordList[0] = dataGridViewEditTemplate.Rows[c].Cells[0].FormattedValue.ToString();
                    keywordList[1] = dataGridViewEditTemplate.Rows[c].Cells[6].FormattedValue.ToString();
                    keywordCheckList.Add(keywordList);
                }
                catch
                { }
            }

            // Operator text compared against column 6; the check above ensures one of the two
            // radio buttons is checked.
            String checkoperator = string.Empty;
            if (radioButtonContains.Checked)
            {
                checkoperator = "contains";
            }
            else if (radioButtonMatches.Checked)
            {
                checkoperator = "matches";
            }
            // Rows with an empty keyword or operator, such as the blank starting row, never count
            // as a clash. Both sides are lowered, so with an existing row "Rent"/"contains",
            // entering " rent " with Contains is refused, while " rent " with Matches is accepted.
            for (int c = 0; c < keywordCheckList.Count; c++)
            {
                try
                {
                    if (!string.IsNullOrEmpty(keywordCheckList[c][0]) && !string.IsNullOrEmpty(keywordCheckList[c][1]))
                    {                        
                        if (keywordCheckList[c][0].ToString().ToLower().Equals(textBoxKeyword.Text.Trim().ToLower()) && keywordCheckList[c][1].ToString().ToLower().Equals(checkoperator))
                        {
                            MessageBox.Show("Please enter unique Keyword/operator pair.");
                            return;
                        }
                    }
                }
                catch
                {
                }
            }
            #endregion
            try
            {
                #region Adding new row to existing gridview itself

                // The row gets eight cells in the grid's column order: keyword, name,
                // account/item, tax code, customer, billable, operator and counter. A cleared
                // combo gives an empty string, not null.
                try
                {
                    DataGridViewRow dr = new DataGridViewRow();
                    DataGridViewTextBoxCell textCell = new DataGridViewTextBoxCell();
                    //Keyword
                    textCell.Value = textBoxKeyword.Text.Trim();
                    textCell.Style = cellStyle;
                    dr.Cells.Add(textCell);

                    //Name
                    textCell = new DataGridViewTextBoxCell();
                    if (comboBoxName.SelectedIndex != -1)
                    {
                        textCell.Value = comboBoxName.SelectedItem.ToString();
                    }
                    else
                    {
                        textCell.Value = string.Empty;
                    }
                    textCell.Style = cellStyle;
                    dr.Cells.Add(textCell);

                    //Account/item
                    textCell = new DataGridViewTextBoxCell();
                    if (comboBoxAccount.SelectedIndex != -1)
                    {
                        textCell.Value = comboBoxAccount.SelectedItem.ToString();
                    }
                    else
                    {
                        textCell.Value = string.Empty;
                    }
                    textCell.Style = cellStyle;
                    dr.Cells.Add(textCell);

                    //Tax code
                    textCell = new DataGridViewTextBoxCell();
                    if (comboBoxTaxCode.SelectedIndex != -1)
                    {
                        textCell.Value = comboBoxTaxCode.SelectedItem.ToString();
                    }
                    else
                    {
                        textCell.Value = string.Empty;
                    }
                    textCell.Style = cellStyle;
                    dr.Cells.Add(textCell);

                    //Customer
                    textCell = new DataGridViewTextBoxCell();
                    if (comboBoxCustomer.SelectedIndex != -1)
                    {
                        textCell.Value = comboBoxCustomer.SelectedItem.ToString();
                    }
                    else
                    {
                        textCell.Value = string.Empty;
                    }
                    textCell.Style = cellStyle;
                    dr.Cells.Add(textCell);

                    //Billing
                    DataGridViewCheckBoxCell checkBoxCell = new DataGridViewCheckBoxCell();
                    // The billable cell takes the checkbox state directly as a bool, unlike the
                    // text cells around it.
                    checkBoxCell.Value = checkBoxBilling.Checked;
                    textCell.Style = cellStyle;
                    dr.Cells.Add(checkBoxCell);

                    //Operator
                    textCell = new DataGridViewTextBoxCell();
                    // No else branch is needed: the earlier check guarantees one of the two radio
                    // buttons is checked.
                    if (radioButtonContains.Checked)
                    {
                        textCell.Value = "contains";
                    }
                    else if (radioButtonMatches.Checked)
                    {
                        textCell.Value = "matches";
                    }
                    textCell.Style = cellStyle;
                    dr.Cells.Add(textCell);

                    textCell = new DataGridViewTextBoxCell();
                    // Column 7 gets a running number kept as text in
                    // CommonUtilities.RowCountOfCodingTemplateGridView: the stored value is used
                    // and the store gets one more. With "4" stored, this row gets 4 and the store
                    // becomes "5". If the conversion throws, the row gets 0 and the store is left
                    // as it was.
                    Int32 rowCount = 0;
                    try
                    {
                        rowCount = Convert.ToInt32(CommonUtilities.GetInstance().RowCountOfCodingTemplateGridView);
                        Int32 incrementRow = rowCount + 1;
                        CommonUtilities.GetInstance().RowCountOfCodingTemplateGridView = incrementRow.ToString();
                    }
                    catch { }
                    textCell.Value = rowCount;
                    textCell.Style = cellStyle;
                    dr.Cells.Add(textCell);
                    // Adding the row changes neither rowIndex nor the editor, so a following Save
                    // still writes to the row the editor showed before.
                    dataGridViewEditTemplate.Rows.Add(dr);

                }
                catch { }
                #endregion
                #region Changes for Adding new row

                // newData records name, account, tax code, customer and billable in that order,
                // but not the keyword or operator. For example name "A", no account, tax code "T",
                // no customer and a ticked box append "A~~T~~True" followed by a line break.
                if (comboBoxName.SelectedIndex != -1)
                {
                    newData = newData + comboBoxName.SelectedItem.ToString() + "~";
                }
                else
                {
                    newData = newData + string.Empty + "~";
                }
                if (comboBoxAccount.SelectedIndex != -1)
                {
                    newData = newData + comboBoxAccount.SelectedItem.ToString() + "~";
                }
                else
                {
                    newData = newData + string.Empty + "~";
                }
                if (comboBoxTaxCode.SelectedIndex != -1)
                {
                    newData = newData + comboBoxTaxCode.SelectedItem.ToString() + "~";
                }
                else
                {
                    newData = newData + string.Empty + "~";
                }
                if (comboBoxCustomer.SelectedIndex != -1)
                {
                    newData = newData + comboBoxCustomer.SelectedItem.ToString() + "~";
                }
                else
                {
                    newData = newData + string.Empty + "~";
                }
                newData = newData + checkBoxBilling.Checked + "\r\n";
                // The whole accumulated text is stored each time, so after two clicks
                // NewRowEditTemplate holds both lines.
                CommonUtilities.GetInstance().NewRowEditTemplate = newData;
                #endregion
            }
            catch
            {
            }
        }

        #region Method for getting Data

        /// <summary>
        /// Prepares the form for the caller and returns its grid, or null if any step throws.
        /// ConnectedSoft must already be set. In add mode the name text box replaces the template
        /// combo; in edit mode the combo is shown but stays disabled, so the template cannot be
        /// switched here.
        /// </summary>
        public DataGridView CreateDatasetForEditTemplatePreview(DataGridView dataGridViewPreviewCodingTemplate, bool AddNewFlagResult)
        {
            try
            {
                IsAddCodingTemplate = AddNewFlagResult;
                if (IsAddCodingTemplate)
                {
                    textBoxTemplate.Visible = true;
                    textBoxTemplate.Enabled = true;

                    comboBoxTemplate.Visible = false;
                    comboBoxTemplate.Enabled = false;
                }
                else
                {
                    textBoxTemplate.Visible = false;
                    textBoxTemplate.Enabled = false;

                    comboBoxTemplate.Visible = true;
                    comboBoxTemplate.Enabled = false;
                }
                // Header texts come from CommonUtilities.HeaderForEditTemplate; the rest of the
                // form addresses cells 0 to 7 in the order keyword, name, account/item, tax code,
                // customer, billable, operator, counter.
                string[] headerRow = CommonUtilities.GetInstance().HeaderForEditTemplate;
                // Font and colour go on the shared cellStyle before any rows are built, so every
                // text cell made afterwards uses them.
                cellStyle.Font = new System.Drawing.Font(new System.Drawing.FontFamily("Verdana"), 8.25f);
                cellStyle.ForeColor = System.Drawing.Color.Black;

                if (ConnectedSoft == "QuickBooks")
                {
                    // The merged list is built only while custList is null, which for a form from
                    // GetInstance means on the first call; empList and vendList are fetched only
                    // inside that block.
                    customerList = new QBCustomerListCollection();
                    employeeList = new QBEmployeeListCollection();
                    vendorList = new QBVendorListCollection();

                    if (custList == null)
                    {
                        custList = customerList.GetAllCustomerList(CommonUtilities.GetInstance().CompanyFile);
                        if (empList == null)
                        {
                            empList = employeeList.GetAllEmployeeList(CommonUtilities.GetInstance().CompanyFile);
                        }
                        if (vendList == null)
                        {
                            vendList = vendorList.GetAllVendorList(CommonUtilities.GetInstance().CompanyFile);
                        }

                        // Employees and then vendors are appended after the customers, skipping
                        // exact, case-sensitive duplicates, so a name that is both a customer and
                        // a vendor appears once.
                        foreach (String employeeItem in empList)
                        {
                            if (!custList.Contains(employeeItem))
                            {
                                custList.Add(employeeItem);
                            }
                        }

                        foreach (String vendorItem in vendList)
                        {
                            if (!custList.Contains(vendorItem))
                            {
                                custList.Add(vendorItem);
                            }
                        }
                        // "<None>" goes to position 0 after the merge; ValidateControlls treats
                        // position 0 as no selection, so choosing it stores nothing.
                        custList.Insert(0, "<None>");
                    }
                }

                // Columns must exist before rows are added, since each row's eight cells are
                // matched to columns by position.
                FillDataGridViewHeaderData(headerRow);
                // Both outcomes of this check load rows through FillDataGridViewRowDataFromXML,
                // which reads the template named by SelectedCodingTemplate.
                if (CommonUtilities.GetInstance().IsRecordExistForCodingTemplateName(CommonUtilities.GetInstance().CodingTemplateName))
                {
                    FillDataGridViewRowDataFromXML(dataGridViewPreviewCodingTemplate);
                }
                else
                {
                    FillDataGridViewRowDataFromXML(dataGridViewPreviewCodingTemplate);
                }
                // The returned grid is this form's own control, so the caller sees later edits
                // made in the form.
                return dataGridViewEditTemplate;
            }
            catch
            {
                // Any exception during setup gives null, so callers get either the filled grid or
                // nothing.
                return null;
            }
        }
        /// <summary>
        /// Fill DGV from the coding data of the selected template.
        /// </summary>
        /// <param name="dataGridViewPreviewCodingTemplate"></param>
        private void FillDataGridViewRowDataFromXML(DataGridView dataGridViewPreviewCodingTemplate)
        {
            try
            {
                // Each XML record is an array read by position; the loader uses positions 0, 1 and
                // 3 to 7 and does not show position 2. A record shorter than eight entries throws,
                // which the catch below absorbs, leaving the grid with the rows added so far and
                // the editor lists unfilled.
                List<String[]> ScreenDataFromXML = CommonUtilities.GetInstance().GetXMLCodingData(CommonUtilities.GetInstance().SelectedCodingTemplate);
                Object cellValue = null;

                int irow, jcol, count = ScreenDataFromXML.Count;

                // A template with no records, or any new template, starts with one blank row so
                // that row 0 exists for the selection and editor steps that follow.
                if (count.Equals(0) || IsAddCodingTemplate)
                {
                    CreateBlankRow();
                }
                else
                {
                    for (irow = 0; irow < ScreenDataFromXML.Count; irow++)
                    {
                        dr = new DataGridViewRow();
                        // Record-to-column mapping: column 0 from position 0, columns 1 to 4 from
                        // positions 3 to 6, column 5 ticked only when position 7 is "Billable",
                        // column 6 (operator) from position 1, and column 7 set to 0. So {"fuel",
                        // "contains", x, "name1", "acct1", "tax1", "", "NotBillable"} becomes
                        // fuel, name1, acct1, tax1, empty, unticked, contains, 0.
                        for (jcol = 0; jcol < 8; jcol++)
                        {

                            switch (jcol)
                            {
                                case 0: textCell = new DataGridViewTextBoxCell();
                                    textCell.Value = ScreenDataFromXML[irow][0];
                                    textCell.Style = cellStyle;
                                    dr.Cells.Add(textCell); break;
                                //Name is used because for single record from tc csv file,
                                //Either customer OR vendor OR employee will be available.
                                case 1: textCell = new DataGridViewTextBoxCell();
                                    textCell.Value = ScreenDataFromXML[irow][3];
                                    textCell.Style = cellStyle;
                                    dr.Cells.Add(textCell); break;
                                case 2: textCell = new DataGridViewTextBoxCell();
                                    textCell.Value = ScreenDataFromXML[irow][4];
                                    textCell.Style = cellStyle;
                                    dr.Cells.Add(textCell); break;
                                case 3: textCell = new DataGridViewTextBoxCell();
                                    textCell.Value = ScreenDataFromXML[irow][5];
                                    textCell.Style = cellStyle;
                                    dr.Cells.Add(textCell); break;
                                case 4: textCell = new DataGridViewTextBoxCell();
                                    textCell.Value = ScreenDataFromXML[irow][6];
                                    textCell.Style = cellStyle;
                                    dr.Cells.Add(textCell); break;
                                case 5: checkCell = new DataGridViewCheckBoxCell();
                                    // The test is exact and case-sensitive, so "billable" or
                                    // "True" leave the box unticked.
                                    if (ScreenDataFromXML[irow][7].ToString().Equals("Billable"))
                                    {
                                        cellValue = true;
                                    }
                                    else
                                    {
                                        cellValue = false;
                                    }
                                    if (cellValue == null) { continue; }
                                    checkCell.Value = cellValue;
                                    dr.Cells.Add(checkCell); break;
                                case 6: textCell = new DataGridViewTextBoxCell();
                                    textCell.Style = cellStyle;
                                    textCell.Value = ScreenDataFromXML[irow][1];
                                    dr.Cells.Add(textCell); break;
                                case 7: textCell = new DataGridViewTextBoxCell();
                                    textCell.Style = cellStyle;
                                    // Loaded rows all get counter 0; only rows added with New get
                                    // a running number.
                                    textCell.Value = 0;
                                    dr.Cells.Add(textCell); break;
                            }
                        }
                        dataGridViewEditTemplate.Rows.Add(dr);
                    }
                }
                // Row 0 exists here whenever no exception occurred: either the loop added at least
                // one row or the blank row was created.
                dataGridViewEditTemplate.Rows[0].Selected = true;
                // The editor lists must be filled before UpdateEditTemplateControll(0), because
                // that call selects combo entries by their text and can only pick entries already
                // in the lists.
                if (ConnectedSoft == "QuickBooks")
                {
                    UpdateComboBoxControll();
                }
                else if (ConnectedSoft == "MYOB")
                {
                    UpdateMYOBComboBoxControll();
                }
                UpdateEditTemplateControll(0);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Creates the blank row.
        /// </summary>
        private void CreateBlankRow()
        {
            // Builds a row with the same eight-cell shape as loaded rows: five empty text cells,
            // an unticked billable box, an empty operator and counter 0. Its empty keyword and
            // operator keep it out of the uniqueness checks and out of KeywordList, though it
            // still reaches ModifyCodingXML and EditGridviewData on close.
            dr = new DataGridViewRow();
            Object cellValue = null;

            for (int jcol = 0; jcol < 8; jcol++)
            {
                switch (jcol)
                {
                    case 0: textCell = new DataGridViewTextBoxCell();
                        textCell.Value = string.Empty;
                        textCell.Style = cellStyle;
                        dr.Cells.Add(textCell); break;

                    case 1: textCell = new DataGridViewTextBoxCell();
                        textCell.Value = string.Empty;
                        textCell.Style = cellStyle;
                        dr.Cells.Add(textCell); break;

                    case 2: textCell = new DataGridViewTextBoxCell();
                        textCell.Value = string.Empty;
                        textCell.Style = cellStyle;
                        dr.Cells.Add(textCell); break;

                    case 3: textCell = new DataGridViewTextBoxCell();
                        textCell.Value = string.Empty;
                        textCell.Style = cellStyle;
                        dr.Cells.Add(textCell); break;

                    case 4: textCell = new DataGridViewTextBoxCell();
                        textCell.Value = string.Empty;
                        textCell.Style = cellStyle;
                        dr.Cells.Add(textCell); break;

                    case 5: checkCell = new DataGridViewCheckBoxCell();
                        cellValue = false;
                        if (cellValue == null) { continue; }
                        checkCell.Value = cellValue;
                        dr.Cells.Add(checkCell); break;

                    case 6: textCell = new DataGridViewTextBoxCell();
                        textCell.Style = cellStyle;
                        textCell.Value = string.Empty;
                        dr.Cells.Add(textCell); break;

                    case 7: textCell = new DataGridViewTextBoxCell();
                        textCell.Style = cellStyle;
                        textCell.Value = 0;
                        dr.Cells.Add(textCell); break;
                }
            }
            dataGridViewEditTemplate.Rows.Add(dr);
        }

        /// <summary>
        /// Fills the editor lists for the QB branch. Account and tax code lists are bound to
        /// CommonUtilities lists, each inside its own try so a failure in one does not stop the
        /// rest; the name and customer lists both receive the items of custList one by one.
        /// custList must already be built, otherwise the loop throws and the caller's catch skips
        /// loading row 0 into the editor.
        /// </summary>
        private void UpdateComboBoxControll()
        {
            try
            {
                comboBoxAccount.DataSource = CommonUtilities.GetInstance().ItemList;
                comboBoxAccount.SelectedIndex = -1;
            }
            catch { }
            foreach (String custItem in custList)
            {

                comboBoxName.Items.Add(custItem);
            }
            // Clearing the selection leaves the combo empty until UpdateEditTemplateControll
            // selects the row's value.
            comboBoxName.SelectedIndex = -1;

            foreach (String custItem in custList)
            {
                comboBoxCustomer.Items.Add(custItem);
            }
            comboBoxCustomer.SelectedIndex = -1;

            try
            {
                comboBoxTaxCode.DataSource = CommonUtilities.GetInstance().TaxCodeList;
                comboBoxTaxCode.SelectedIndex = -1;
            }
            catch { }

            // The template combo is bound to all template names and set to the selected one; it is
            // disabled in both modes, so it only displays the name.
            comboBoxTemplate.DataSource = CommonUtilities.GetInstance().CodingTemplateList;
            comboBoxTemplate.SelectedItem = CommonUtilities.GetInstance().SelectedCodingTemplate;
        }

        /// <summary>
        /// Populate non-account fields and accounts together with items
        /// </summary>
        private void UpdateMYOBComboBoxControll()
        {
            // Fills the editor lists for the MYOB branch from MYOBEntities.MYOBAccounts: card
            // names for the name list, then customers and tax codes, each bound as an array.
            // Billable is disabled here, in line with the read-only billable column in this
            // branch.
            try
            {
                object[] cardNames = MYOBEntities.MYOBAccounts.GetInstance().GetCardNamesList();
                comboBoxName.DataSource = cardNames;

                object[] customerLst = MYOBEntities.MYOBAccounts.GetInstance().GetCustomerList();
                comboBoxCustomer.DataSource = customerLst;
                object[] taxCodes = MYOBEntities.MYOBAccounts.GetInstance().GetTaxCodeList();
                comboBoxTaxCode.DataSource = taxCodes;

                checkBoxBilling.Enabled = false;

                // The account list is the account names followed by the item names; the combined
                // list is bound and also published as CommonUtilities.AccountItemList. Any
                // exception ends this method silently, so a failure in an early call leaves the
                // later lists unbound.
                List<string> templist = MYOBEntities.MYOBAccounts.GetInstance().GetAccountList();
                List<string> templistItem = MYOBEntities.MYOBAccounts.GetInstance().GetItemList();
                foreach (string str in templistItem)
                {
                    templist.Add(str);
                }

                comboBoxAccount.DataSource = templist;

                CommonUtilities.GetInstance().AccountItemList = templist;

                comboBoxTemplate.DataSource = CommonUtilities.GetInstance().CodingTemplateList;
                comboBoxTemplate.SelectedItem = CommonUtilities.GetInstance().SelectedCodingTemplate;
            }
            catch { }
        }

        /// <summary>
        /// Copies only the preview rows whose column 0 formats as "True" into this grid. Source
        /// columns 4 to 7 go to columns 1 to 4, with "&lt;None&gt;" and empty text both stored as
        /// empty; source column 8's formatted text becomes the billable value; source column 5 is
        /// copied again into the operator column; column 0 gets a keyword cell with no value.
        /// Column 7 takes the source row index, so ticked rows 0 and 2 get counters 0 and 2.
        /// </summary>
        private void FillDataGridViewRowData(DataGridView dataGridViewPreviewCodingTemplate)
        {
            try
            {
                Object cellValue = null;
                for (int irow = 0; irow < dataGridViewPreviewCodingTemplate.Rows.Count; irow++)
                {
                    dr = new DataGridViewRow();
                    if (dataGridViewPreviewCodingTemplate.Rows[irow].Cells[0].FormattedValue.ToString().Equals("True"))
                    {
                        for (int jcol = 0; jcol < 8; jcol++)
                        {

                            switch (jcol)
                            {
                                case 0: textCell = new DataGridViewTextBoxCell();
                                    textCell.Style = cellStyle;
                                    dr.Cells.Add(textCell); break;
                                //Name is used because for single record from tc csv file,
                                //Either customer OR vendor OR employee will be available.
                                case 1: cellValue = dataGridViewPreviewCodingTemplate.Rows[irow].Cells[4].FormattedValue.ToString();
                                    textCell = new DataGridViewTextBoxCell();
                                    textCell.Style = cellStyle;
                                    if (cellValue == null) { continue; }
                                    if (!cellValue.Equals(string.Empty))
                                    {
                                        if (cellValue.ToString().Equals("<None>"))
                                        {
                                            textCell.Value = string.Empty;
                                        }
                                        else
                                        {
                                            textCell.Value = cellValue;
                                        }
                                    }
                                    else
                                    {
                                        textCell.Value = string.Empty;
                                    }
                                    dr.Cells.Add(textCell); break;
                                case 2: cellValue = dataGridViewPreviewCodingTemplate.Rows[irow].Cells[5].FormattedValue.ToString();
                                    textCell = new DataGridViewTextBoxCell();
                                    textCell.Style = cellStyle;
                                    if (cellValue == null) { continue; }
                                    if (!cellValue.Equals(string.Empty))
                                    {
                                        if (cellValue.ToString().Equals("<None>"))
                                        {
                                            textCell.Value = string.Empty;
                                        }
                                        else
                                        {
                                            textCell.Value = cellValue;
                                        }
                                    }
                                    else
                                    {
                                        textCell.Value = string.Empty;
                                    }
                                    dr.Cells.Add(textCell); break;
                                case 3: cellValue = dataGridViewPreviewCodingTemplate.Rows[irow].Cells[6].FormattedValue.ToString();
                                    textCell = new DataGridViewTextBoxCell();
                                    textCell.Style = cellStyle;
                                    if (cellValue == null) { continue; }
                                    if (!cellValue.Equals(string.Empty))
                                    {
                                        if (cellValue.ToString().Equals("<None>"))
                                        {
                                            textCell.Value = string.Empty;
                                        }
                                        else
                                        {
                                            textCell.Value = cellValue;
                                        }
                                    }
                                    else
                                    {
                                        textCell.Value = string.Empty;
                                    }
                                    dr.Cells.Add(textCell); break;
                                case 4: cellValue = dataGridViewPreviewCodingTemplate.Rows[irow].Cells[7].FormattedValue.ToString();
                                    textCell = new DataGridViewTextBoxCell();
                                    textCell.Style = cellStyle;
                                    if (cellValue == null) { continue; }
                                    if (!cellValue.Equals(string.Empty))
                                    {
                                        if (cellValue.ToString().Equals("<None>"))
                                        {
                                            textCell.Value = string.Empty;
                                        }
                                        else
                                        {
                                            textCell.Value = cellValue;
                                        }
                                    }
                                    else
                                    {
                                        textCell.Value = string.Empty;
                                    }
                                    dr.Cells.Add(textCell); break;
                                case 5: checkCell = new DataGridViewCheckBoxCell();
                                    cellValue = dataGridViewPreviewCodingTemplate.Rows[irow].Cells[8].FormattedValue.ToString();
                                    if (cellValue == null) { continue; }
                                    checkCell.Value = cellValue;
                                    dr.Cells.Add(checkCell); break;
                                case 6: cellValue = dataGridViewPreviewCodingTemplate.Rows[irow].Cells[5].FormattedValue.ToString();
                                    textCell = new DataGridViewTextBoxCell();
                                    textCell.Style = cellStyle;
                                    if (cellValue == null) { continue; }
                                    if (!cellValue.Equals(string.Empty))
                                    {
                                        textCell.Value = cellValue;
                                    }
                                    else
                                    {
                                        textCell.Value = string.Empty;
                                    }
                                    dr.Cells.Add(textCell); break;
                                case 7:
                                    textCell = new DataGridViewTextBoxCell();
                                    textCell.Style = cellStyle;
                                    textCell.Value = irow;
                                    dr.Cells.Add(textCell); break;
                            }
                        }
                        dataGridViewEditTemplate.Rows.Add(dr);
                    }
                }
                // When no preview row was ticked nothing was added, so Rows[0] throws and the
                // catch ends the method quietly.
                dataGridViewEditTemplate.Rows[0].Selected = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds one column per header entry by position. All text columns are read-only, so text
        /// changes only through the editor controls. The billable column 5 is a checkbox that stays
        /// editable in the grid except in the MYOB branch, and the operator and counter columns 6
        /// and 7 are hidden but still read by the close handlers.
        /// </summary>
        private void FillDataGridViewHeaderData(string[] headerRow)
        {
            try
            {
                for (int i = 0; i < headerRow.Length; i++)
                {
                    switch (i)
                    {
                        case 0: textColumn = new DataGridViewTextBoxColumn();
                            textColumn.HeaderText = headerRow[i].ToString();
                            textColumn.ReadOnly = true;
                            textColumn.Width = 100;
                            dataGridViewEditTemplate.Columns.Add(textColumn);
                            break;

                        case 1: textColumn = new DataGridViewTextBoxColumn();
                            textColumn.HeaderText = headerRow[i].ToString();
                            textColumn.ReadOnly = true;
                            textColumn.Width = 150;
                            dataGridViewEditTemplate.Columns.Add(textColumn);
                            break;

                        case 2: textColumn = new DataGridViewTextBoxColumn();
                            textColumn.HeaderText = headerRow[i].ToString();
                            textColumn.ReadOnly = true;
                            textColumn.Width = 150;
                            dataGridViewEditTemplate.Columns.Add(textColumn);
                            break;

                        case 3: textColumn = new DataGridViewTextBoxColumn();
                            textColumn.HeaderText = headerRow[i].ToString();
                            textColumn.ReadOnly = true;
                            textColumn.Width = 150;
                            dataGridViewEditTemplate.Columns.Add(textColumn);
                            break;

                        case 4: textColumn = new DataGridViewTextBoxColumn();
                            textColumn.HeaderText = headerRow[i].ToString();
                            textColumn.ReadOnly = true;
                            textColumn.Width = 150;
                            dataGridViewEditTemplate.Columns.Add(textColumn);
                            break;

                        case 5: checkColumn = new DataGridViewCheckBoxColumn();
                            checkColumn.HeaderText = headerRow[i].ToString();
                            checkColumn.FlatStyle = FlatStyle.Standard;
                            dataGridViewEditTemplate.Columns.Add(checkColumn);
                            // ReadOnly is applied after the column is added; in the QB branch the
                            // box can be ticked directly in the grid without going through the
                            // editor.
                            if (ConnectedSoft == "MYOB")
                            {
                                checkColumn.ReadOnly = true;
                            }
                            break;
                        case 6: textColumn = new DataGridViewTextBoxColumn();
                            textColumn.HeaderText = headerRow[i].ToString();
                            textColumn.ReadOnly = true;
                            textColumn.Visible = false;
                            dataGridViewEditTemplate.Columns.Add(textColumn);
                            break;
                        case 7: textColumn = new DataGridViewTextBoxColumn();
                            textColumn.HeaderText = headerRow[i].ToString();
                            textColumn.ReadOnly = true;
                            textColumn.Visible = false;
                            dataGridViewEditTemplate.Columns.Add(textColumn);
                            break;
                    }
                }

                // Sorting is turned off so rows keep their positions, which rowIndex and the
                // delete handler use to address rows. A header array with more than eight entries
                // makes this loop reach a column that was never added; the exception is caught
                // after the first eight are set.
                for (int i = 0; i < headerRow.Length; i++)
                {
                    dataGridViewEditTemplate.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                }
            }
            catch
            {
            }
        }

        #endregion


        #region Methods for Save/cancel of TemplateEdit

        private void dataGridViewEditTemplate_MouseClick(object sender, MouseEventArgs e)
        {
            // The click point itself is hit-tested, so a click anywhere on a row, including its
            // header cell, picks that row for the editor.
            DataGridView.HitTestInfo info;
            info = dataGridViewEditTemplate.HitTest(e.X, e.Y);
            // HitTest gives -1 for clicks on headers or empty space. rowIndex then keeps the row
            // the editor shows, and UpdateEditTemplateControll ignores -1.
            if (info.RowIndex != -1)
                rowIndex = info.RowIndex;
            // The editor is reloaded on every click that hits a row, replacing any unsaved values
            // in the editor controls.
            UpdateEditTemplateControll(info.RowIndex);

        }

        /// <summary>
        /// Copies one grid row into the editor controls; its rowIndex parameter hides the field, so
        /// only the controls change. An empty text cell clears its combo; otherwise the combo's
        /// SelectedItem is set to the cell text, which can select an entry only when the list holds
        /// that exact text.
        /// </summary>
        private void UpdateEditTemplateControll(int rowIndex)
        {
            try
            {
                if (rowIndex != -1)
                {
                    textBoxKeyword.Text = dataGridViewEditTemplate.Rows[rowIndex].Cells[0].FormattedValue.ToString();

                    if (string.IsNullOrEmpty(dataGridViewEditTemplate.Rows[rowIndex].Cells[1].FormattedValue.ToString()))
                    {
                        comboBoxName.SelectedIndex = -1;
                    }
                    else
                    {
                        comboBoxName.SelectedItem = dataGridViewEditTemplate.Rows[rowIndex].Cells[1].FormattedValue.ToString();
                    }

                    if (string.IsNullOrEmpty(dataGridViewEditTemplate.Rows[rowIndex].Cells[2].FormattedValue.ToString()))
                    {
                        comboBoxAccount.SelectedIndex = -1;
                    }
                    else
                    {
                        comboBoxAccount.SelectedItem = dataGridViewEditTemplate.Rows[rowIndex].Cells[2].FormattedValue.ToString();
                    }

                    if (string.IsNullOrEmpty(dataGridViewEditTemplate.Rows[rowIndex].Cells[3].FormattedValue.ToString()))
                    {
                        comboBoxTaxCode.SelectedIndex = -1;
                    }
                    else
                    {
                        comboBoxTaxCode.SelectedItem = dataGridViewEditTemplate.Rows[rowIndex].Cells[3].FormattedValue.ToString();
                    }

                    if (string.IsNullOrEmpty(dataGridViewEditTemplate.Rows[rowIndex].Cells[4].FormattedValue.ToString()))
                    {
                        comboBoxCustomer.SelectedIndex = -1;
                    }
                    else
                    {
                        comboBoxCustomer.SelectedItem = dataGridViewEditTemplate.Rows[rowIndex].Cells[4].FormattedValue.ToString();
                    }

                    // The billable cell formats as "True" only when it is ticked; any other value
                    // clears the box.
                    if (dataGridViewEditTemplate.Rows[rowIndex].Cells[5].FormattedValue.ToString().Equals("True"))
                    {
                        checkBoxBilling.Checked = true;
                    }
                    else
                    {
                        checkBoxBilling.Checked = false;
                    }

                    // The operator is compared after lowering, so "Contains" also counts. When the
                    // cell holds neither word, as in a blank row, both radio buttons keep the
                    // state the previous row left them in.
                    if (dataGridViewEditTemplate.Rows[rowIndex].Cells[6].FormattedValue.ToString().ToLower().Equals("contains"))
                    {
                        radioButtonContains.Checked = true;
                    }
                    else if (dataGridViewEditTemplate.Rows[rowIndex].Cells[6].FormattedValue.ToString().ToLower().Equals("matches"))
                    {
                        radioButtonMatches.Checked = true;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Writes the editor back into the row it shows (rowIndex), after the same checks that
        /// New makes.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            ValidateControlls();

            // Same keyword and operator checks as New, so Save never writes an empty keyword or a
            // row without an operator.
            if (string.IsNullOrEmpty(textBoxKeyword.Text.Trim()))
            {
                MessageBox.Show("Please enter keyword", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!radioButtonContains.Checked && !radioButtonMatches.Checked)
            {
                MessageBox.Show("Please either select Contains/Matches", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            #region to avoid similar pair for MYOB
            List<String[]> keywordCheckList = new List<String[]>();
            for (int c = 0; c < dataGridViewEditTemplate.RowCount; c++)
            {
                try
                {
                    String[] keywordList = new String[2];
                    keywordList[0] = dataGridViewEditTemplate.Rows[c].Cells[0].FormattedValue.ToString();
                    keywordList[1] = dataGridViewEditTemplate.Rows[c].Cells[6].FormattedValue.ToString();
                    keywordCheckList.Add(keywordList);
                }
                catch
                { }
            }

            String checkoperator = string.Empty;
            if (radioButtonContains.Checked)
            {
                checkoperator = "contains";
            }
            else if (radioButtonMatches.Checked)
            {
                checkoperator = "matches";
            }
            for (int c = 0; c < keywordCheckList.Count; c++)
            {
                try
                {
                    if (!string.IsNullOrEmpty(keywordCheckList[c][0]) && !string.IsNullOrEmpty(keywordCheckList[c][1]))
                    {
                        // The row being edited is skipped, so saving a row with its keyword and
                        // operator unchanged does not clash with itself. rowIndex is the row the
                        // editor shows.
                        if (rowIndex != c)
                        {
                            if (keywordCheckList[c][0].ToString().ToLower().Equals(textBoxKeyword.Text.Trim().ToLower()) && keywordCheckList[c][1].ToString().ToLower().Equals(checkoperator))
                            {
                                MessageBox.Show("Please enter unique Keyword/operator pair.");
                                return;
                            }
                        }
                    }
                }
                catch
                {

                }
            }
            #endregion
            try
            {
                // Writes into the row held in the rowIndex field, which is 0 until a row is
                // clicked. If that index is outside the grid the write throws and is ignored.
                dataGridViewEditTemplate.Rows[rowIndex].Cells[0].Value = textBoxKeyword.Text.Trim();
                // Combo cells receive SelectedItem itself, which is null after ValidateControlls
                // cleared a first-entry choice; such a cell then formats as empty text.
                dataGridViewEditTemplate.Rows[rowIndex].Cells[1].Value = comboBoxName.SelectedItem;
                dataGridViewEditTemplate.Rows[rowIndex].Cells[2].Value = comboBoxAccount.SelectedItem;
                dataGridViewEditTemplate.Rows[rowIndex].Cells[3].Value = comboBoxTaxCode.SelectedItem;
                dataGridViewEditTemplate.Rows[rowIndex].Cells[4].Value = comboBoxCustomer.SelectedItem;
                // In the QB branch the billable box is copied into the cell; in the MYOB branch
                // the cell is only made read-only and keeps its old value.
                if (ConnectedSoft == "QuickBooks")
                {
                    dataGridViewEditTemplate.Rows[rowIndex].Cells[5].Value = checkBoxBilling.Checked;
                }
                else if (ConnectedSoft == "MYOB")
                {
                    dataGridViewEditTemplate.Rows[rowIndex].Cells[5].ReadOnly = true;
                }

                // Matches is the only other choice the checks above allow, so the else branch
                // writes it.
                if (radioButtonContains.Checked)
                {
                    dataGridViewEditTemplate.Rows[rowIndex].Cells[6].Value = "contains";
                }
                else
                {
                    dataGridViewEditTemplate.Rows[rowIndex].Cells[6].Value = "matches";
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// For Account, Tax Code, Customer and Name, if the first entry (None) is selected
        /// reset the selection to -1
        /// </summary>
        private void ValidateControlls()
        {
            // Works by position, not by text, so whatever item is first in each list is treated as
            // no choice; for the QB name and customer lists that item is "<None>". Setting
            // SelectedIndex raises the name and customer SelectedIndexChanged handlers, which do
            // nothing for -1.
            if (comboBoxAccount.SelectedIndex == 0)
            {
                comboBoxAccount.SelectedIndex = -1;
            }
            if (comboBoxCustomer.SelectedIndex == 0)
            {
                comboBoxCustomer.SelectedIndex = -1;
            }
            if (comboBoxName.SelectedIndex == 0)
            {
                comboBoxName.SelectedIndex = -1;
            }

            if (comboBoxTaxCode.SelectedIndex == 0)
            {
                comboBoxTaxCode.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Handler of the Close button: publishes the grid to CommonUtilities and closes the form.
        /// In add mode it first needs a non-empty template name that is not already on file; a
        /// duplicate keeps the form open but sets flagForm. On success flagForm is set before Close
        /// so EditTemplate_FormClosed does not repeat this work.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            ValidateControlls();

            if (IsAddCodingTemplate)
            {
                String txtTemplateValue = string.Empty;
                // Trim already removes spaces at both ends, so a name made only of spaces counts
                // as empty and brings up the message looked up by its code.
                if (textBoxTemplate.Text.Trim().TrimStart().TrimEnd() == string.Empty)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG0131"), "Zed Axis");
                    return;
                }
                else
                {
                    txtTemplateValue = textBoxTemplate.Text.Trim().TrimStart().TrimEnd();                    
                    bool matchedFound = false;
                    List<string> codingTemplateNameBeforeAdd = new List<string>();
                    codingTemplateNameBeforeAdd = CommonUtilities.GetInstance().getCodingTemplateNameFromFile();
                    // The name match is exact and case-sensitive, so "Rent" and "rent" count as
                    // different templates.
                    foreach (var item in codingTemplateNameBeforeAdd)
                    {
                        if (item.Equals(txtTemplateValue))
                        {
                            matchedFound = true;
                            break;
                        }
                    }
                    if (!matchedFound)
                    {
                        // The shared ConnectedSoftware and NewTemplateName values are in place
                        // before the template file is written.
                        CommonUtilities.GetInstance().ConnectedSoftware = ConnectedSoft;
                        CommonUtilities.GetInstance().NewTemplateName = txtTemplateValue;
                        CommonUtilities.GetInstance().WriteCodingTemplateFile(txtTemplateValue);
                    }
                    else
                    {
                        // On a duplicate, flagForm is set and the form stays open; if the user
                        // then closes the form another way, EditTemplate_FormClosed returns at
                        // once.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG0132"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        flagForm = true;
                        return;
                    }                    

                    // After Close, this method carries on into the block below, which publishes
                    // the grid and then sets DialogResult again to Cancel.
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            else
            {
                // In edit mode the shared NewTemplateName is cleared.
                CommonUtilities.GetInstance().NewTemplateName = string.Empty;
            }
            try
            {
                #region FillKeywordList
                // KeywordList is cleared first and set again only at the end, so if reading any
                // row throws, it stays null.
                List<string[]> keywordDetailsList = new List<string[]>();
                CommonUtilities.GetInstance().KeywordList = null;
                for (int irow = 0; irow < dataGridViewEditTemplate.RowCount; irow++)
                {
                    // Cells are read as formatted text, so a combo cell holding null reads as an
                    // empty string.
                    string rowColumn0 = dataGridViewEditTemplate.Rows[irow].Cells[0].FormattedValue.ToString();//keyword
                    string rowColumn1 = dataGridViewEditTemplate.Rows[irow].Cells[1].FormattedValue.ToString();//name
                    string rowColumn2 = dataGridViewEditTemplate.Rows[irow].Cells[2].FormattedValue.ToString();//account/item
                    string rowColumn3 = dataGridViewEditTemplate.Rows[irow].Cells[3].FormattedValue.ToString();//taxcode
                    string rowColumn4 = dataGridViewEditTemplate.Rows[irow].Cells[4].FormattedValue.ToString();//customer
                    string rowColumn5 = dataGridViewEditTemplate.Rows[irow].Cells[5].FormattedValue.ToString();//billable
                    string rowColumn6 = dataGridViewEditTemplate.Rows[irow].Cells[6].FormattedValue.ToString();//operator


                    // Only rows with a keyword enter KeywordList; each entry has seven strings in
                    // column order, with billable as the checkbox's formatted text such as "True".
                    if ((!string.IsNullOrEmpty(rowColumn0)))
                    {
                        string[] keywordDetails = new string[7];
                        keywordDetails[0] = rowColumn0;
                        keywordDetails[1] = rowColumn1;
                        keywordDetails[2] = rowColumn2;
                        keywordDetails[3] = rowColumn3;
                        keywordDetails[4] = rowColumn4;
                        keywordDetails[5] = rowColumn5;
                        keywordDetails[6] = rowColumn6;

                        keywordDetailsList.Add(keywordDetails);
                    }
                }
                CommonUtilities.GetInstance().KeywordList = keywordDetailsList;
                #endregion
                #region ModifyCodingXML
                // Every row is sent, keyword or not, as eight strings: billable becomes "Billable"
                // or "NotBillable", the operator is lowered to "contains" or "matches" and left
                // null when it is neither, and column 7 carries the counter text. A ticked row
                // with operator "Contains" gives slot 5 "Billable" and slot 6 "contains".
                List<string[]> forModifyXMLDetailsList = new List<string[]>();
                for (int irow = 0; irow < dataGridViewEditTemplate.RowCount; irow++)
                {
                    string[] forModifyKeyworkdDetails = new string[8];
                    for (int jcol = 0; jcol < dataGridViewEditTemplate.ColumnCount; jcol++)
                    {
                        if (jcol == 5)
                        {
                            if (dataGridViewEditTemplate.Rows[irow].Cells[jcol].FormattedValue.ToString().ToLower().Equals("true"))
                            {
                                forModifyKeyworkdDetails[jcol] = "Billable";
                            }
                            else
                            {
                                forModifyKeyworkdDetails[jcol] = "NotBillable";
                            }
                        }
                        else if (jcol == 6)
                        {
                            if (dataGridViewEditTemplate.Rows[irow].Cells[jcol].FormattedValue.ToString().ToLower().Equals("contains"))
                            {
                                forModifyKeyworkdDetails[jcol] = "contains";
                            }
                            else if (dataGridViewEditTemplate.Rows[irow].Cells[jcol].FormattedValue.ToString().ToLower().Equals("matches"))
                            {
                                forModifyKeyworkdDetails[jcol] = "matches";
                            }
                        }
                        else
                        {
                            forModifyKeyworkdDetails[jcol] = dataGridViewEditTemplate.Rows[irow].Cells[jcol].FormattedValue.ToString();
                        }
                    }
                    forModifyXMLDetailsList.Add(forModifyKeyworkdDetails);
                }
                // ModifyCodingXML is skipped only when the grid has no rows at all.
                if (forModifyXMLDetailsList.Count > 0)
                {
                    CommonUtilities.GetInstance().ModifyCodingXML(forModifyXMLDetailsList);
                }
                #endregion

                // EditGridviewData gets the same rows again, one slot per column, with billable
                // converted the same way but the operator kept as the cell's text. A checkbox cell
                // formats as a bool whose text is "True" or "False", so the case-sensitive test
                // here agrees with the lowered test above.
                List<string[]> dgvData_ChangesForEditTemplate = new List<string[]>();
                for (int irow = 0; irow < dataGridViewEditTemplate.RowCount; irow++)
                {
                    string[] forChangesForEditTemplate = new string[dataGridViewEditTemplate.ColumnCount];
                    for (int jcol = 0; jcol < dataGridViewEditTemplate.ColumnCount; jcol++)
                    {
                        if (jcol == 5)
                        {
                            if (dataGridViewEditTemplate.Rows[irow].Cells[jcol].FormattedValue.ToString().Equals("True"))
                            {
                                forChangesForEditTemplate[jcol] = "Billable";
                            }
                            else
                            {
                                forChangesForEditTemplate[jcol] = "NotBillable";
                            }

                        }
                        else
                        {
                            forChangesForEditTemplate[jcol] = dataGridViewEditTemplate.Rows[irow].Cells[jcol].FormattedValue.ToString();
                        }
                    }
                    dgvData_ChangesForEditTemplate.Add(forChangesForEditTemplate);
                }
                CommonUtilities.GetInstance().EditGridviewData = dgvData_ChangesForEditTemplate;

                // DialogResult becomes Cancel only when collecting the grid succeeded; an
                // exception skips it and still reaches the close below.
                DialogResult = DialogResult.Cancel;
            }
            catch
            {
            }
            // flagForm is set before Close so the FormClosed handler returns without doing the
            // work a second time.
            flagForm = true;
            this.Close();
        }


        #endregion

        /// <summary>
        /// Reassigns the selected entry as its own text. With the string entries the loaders add,
        /// this picks the same entry again; -1 is left alone and any exception is swallowed.
        /// </summary>
        private void comboBoxName_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (comboBoxName.SelectedIndex != -1)
                {
                    comboBoxName.SelectedItem = comboBoxName.SelectedItem.ToString();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Same reassignment as for the name list, applied to the customer list.
        /// </summary>
        private void comboBoxCustomer_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (comboBoxCustomer.SelectedIndex != -1)
                {
                    comboBoxCustomer.SelectedItem = comboBoxCustomer.SelectedItem.ToString();
                }
            }
            catch
            {

            }
        }

        private void dataGridViewEditTemplate_AllowUserToDeleteRowsChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// this event is used for right mouse button click event. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewEditTemplate_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Only right-button presses on a real cell count, since header cells report index
                // -1. The pressed row is marked selected so the delete command can find it;
                // rowIndex and the editor stay as they were.
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.Button == MouseButtons.Right)
                {
                    dataGridViewEditTemplate.Rows[e.RowIndex].Selected = true;
                    // The menu opens at the press point: the cell's rectangle in grid coordinates
                    // plus the press offset inside the cell. For a cell at (100, 40) pressed at
                    // (10, 5), the menu opens at (110, 45) on the grid.
                    System.Drawing.Rectangle displayRectangle = dataGridViewEditTemplate.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
                    contextMenuStripDeleteRows.Show(sender as Control, displayRectangle.Left + e.X, displayRectangle.Top + e.Y);
                }
            }
            catch { }

        }

        /// <summary>
        /// Delete rows selected in gridview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deleteRowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // A read-only grid blocks deletion entirely.
                if (!dataGridViewEditTemplate.ReadOnly)
                {
                    // This local rowIndex hides the field; the field is set below to row 0, which
                    // the editor then edits. Only the first selected row is removed.
                    int rowIndex = dataGridViewEditTemplate.Rows.GetFirstRow(DataGridViewElementStates.Selected);
                    // Check if any row is selected.
                    if (rowIndex > -1)
                    {
                        dataGridViewEditTemplate.Rows.RemoveAt(rowIndex);
                        // When rows remain, row 0 exists and the editor is reloaded from it, so
                        // rowIndex and the editor agree. When the grid becomes empty a blank row
                        // is added instead, and the editor keeps the values of the deleted row.
                        this.rowIndex = 0;
                        //Create a blank row after the last row in the grid was removed.
                        if (dataGridViewEditTemplate.RowCount.Equals(0))
                        {
                            CreateBlankRow();
                        }
                        else
                        {
                            UpdateEditTemplateControll(0);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs after any close. When flagForm is set, the Close button has already published the
        /// grid or refused a duplicate name, so the method stops here. Otherwise it repeats that
        /// work with three differences: an empty new name returns without publishing anything, a
        /// duplicate name shows the warning without setting flagForm, and ConnectedSoftware is not
        /// set before the template file is written.
        /// </summary>
        private void EditTemplate_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (flagForm)
            {
                this.Close();
                return;
            }

            ValidateControlls();

            if (IsAddCodingTemplate)
            {
                String txtTemplateValue = string.Empty;
                if (textBoxTemplate.Text.Trim().TrimStart().TrimEnd() == string.Empty)
                {
                    // An empty name in add mode ends here, so nothing from the grid is published
                    // on this path.
                    return;
                }
                else
                {
                    txtTemplateValue = textBoxTemplate.Text.Trim().TrimStart().TrimEnd();
                    bool matchedFound = false;
                    List<string> codingTemplateNameBeforeAdd = new List<string>();
                    codingTemplateNameBeforeAdd = CommonUtilities.GetInstance().getCodingTemplateNameFromFile();
                    foreach (var item in codingTemplateNameBeforeAdd)
                    {
                        if (item.Equals(txtTemplateValue))
                        {
                            matchedFound = true;
                            break;
                        }
                    }
                    if (!matchedFound)
                    {
                        CommonUtilities.GetInstance().NewTemplateName = txtTemplateValue;
                        CommonUtilities.GetInstance().WriteCodingTemplateFile(txtTemplateValue);
                    }
                    else
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG0132"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // As in the Close handler, control continues into the publishing block after
                    // this Close.
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            else
            {
                CommonUtilities.GetInstance().NewTemplateName = string.Empty;
            }
            try
            {
                #region FillKeywordList
                List<string[]> keywordDetailsList = new List<string[]>();
                // Same publishing steps as the Close handler: KeywordList for rows with a keyword,
                // every row to ModifyCodingXML, and every row again as EditGridviewData.
                CommonUtilities.GetInstance().KeywordList = null;
                for (int irow = 0; irow < dataGridViewEditTemplate.RowCount; irow++)
                {
                    string rowColumn0 = dataGridViewEditTemplate.Rows[irow].Cells[0].FormattedValue.ToString();//keyword
                    string rowColumn1 = dataGridViewEditTemplate.Rows[irow].Cells[1].FormattedValue.ToString();//name
                    string rowColumn2 = dataGridViewEditTemplate.Rows[irow].Cells[2].FormattedValue.ToString();//account/item
                    string rowColumn3 = dataGridViewEditTemplate.Rows[irow].Cells[3].FormattedValue.ToString();//taxcode
                    string rowColumn4 = dataGridViewEditTemplate.Rows[irow].Cells[4].FormattedValue.ToString();//customer
                    string rowColumn5 = dataGridViewEditTemplate.Rows[irow].Cells[5].FormattedValue.ToString();//billable
                    string rowColumn6 = dataGridViewEditTemplate.Rows[irow].Cells[6].FormattedValue.ToString();//operator

                    if ((!string.IsNullOrEmpty(rowColumn0)))
                    {
                        string[] keywordDetails = new string[7];
                        keywordDetails[0] = rowColumn0;
                        keywordDetails[1] = rowColumn1;
                        keywordDetails[2] = rowColumn2;
                        keywordDetails[3] = rowColumn3;
                        keywordDetails[4] = rowColumn4;
                        keywordDetails[5] = rowColumn5;
                        keywordDetails[6] = rowColumn6;

                        keywordDetailsList.Add(keywordDetails);
                    }
                }
                CommonUtilities.GetInstance().KeywordList = keywordDetailsList;
                #endregion
                #region ModifyCodingXML
                List<string[]> forModifyXMLDetailsList = new List<string[]>();
                for (int irow = 0; irow < dataGridViewEditTemplate.RowCount; irow++)
                {
                    string[] forModifyKeyworkdDetails = new string[8];
                    for (int jcol = 0; jcol < dataGridViewEditTemplate.ColumnCount; jcol++)
                    {
                        if (jcol == 5)
                        {
                            if (dataGridViewEditTemplate.Rows[irow].Cells[jcol].FormattedValue.ToString().ToLower().Equals("true"))
                            {
                                forModifyKeyworkdDetails[jcol] = "Billable";
                            }
                            else
                            {
                                forModifyKeyworkdDetails[jcol] = "NotBillable";
                            }
                        }
                        else if (jcol == 6)
                        {
                            if (dataGridViewEditTemplate.Rows[irow].Cells[jcol].FormattedValue.ToString().ToLower().Equals("contains"))
                            {
                                forModifyKeyworkdDetails[jcol] = "contains";
                            }
                            else if (dataGridViewEditTemplate.Rows[irow].Cells[jcol].FormattedValue.ToString().ToLower().Equals("matches"))
                            {
                                forModifyKeyworkdDetails[jcol] = "matches";
                            }
                        }
                        else
                        {
                            forModifyKeyworkdDetails[jcol] = dataGridViewEditTemplate.Rows[irow].Cells[jcol].FormattedValue.ToString();
                        }
                    }
                    forModifyXMLDetailsList.Add(forModifyKeyworkdDetails);
                }
                if (forModifyXMLDetailsList.Count > 0)
                {
                    CommonUtilities.GetInstance().ModifyCodingXML(forModifyXMLDetailsList);
                }
                #endregion

                List<string[]> dgvData_ChangesForEditTemplate = new List<string[]>();
                for (int irow = 0; irow < dataGridViewEditTemplate.RowCount; irow++)
                {
                    string[] forChangesForEditTemplate = new string[dataGridViewEditTemplate.ColumnCount];
                    for (int jcol = 0; jcol < dataGridViewEditTemplate.ColumnCount; jcol++)
                    {
                        if (jcol == 5)
                        {
                            if (dataGridViewEditTemplate.Rows[irow].Cells[jcol].FormattedValue.ToString().Equals("True"))
                            {
                                forChangesForEditTemplate[jcol] = "Billable";
                            }
                            else
                            {
                                forChangesForEditTemplate[jcol] = "NotBillable";
                            }

                        }
                        else
                        {
                            forChangesForEditTemplate[jcol] = dataGridViewEditTemplate.Rows[irow].Cells[jcol].FormattedValue.ToString();
                        }
                    }
                    dgvData_ChangesForEditTemplate.Add(forChangesForEditTemplate);
                }
                CommonUtilities.GetInstance().EditGridviewData = dgvData_ChangesForEditTemplate;

                DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch
            {
            }
        }
    }
}

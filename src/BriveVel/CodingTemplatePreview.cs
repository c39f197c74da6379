/*
 * Previews how a saved coding template codes the transactions of a browsed OFX, QFX, QBO or QIF
 * statement, in a grid the user can edit. CreateDatasetForCodingTemplatePreview reads the file
 * into one line list per transaction and turns each list into a key/value Hashtable. It adds one
 * row per transaction, then applies the template's keyword rules to the coding columns. The combo,
 * the Edit button, the OK button and form close all act on that grid; OK and close copy it into a
 * DataTable on the shared CommonUtilities instance and reload the importer's template combo.
 * ConnectedSoft must be set first, since every branch tests it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using BriveVel;
using MYOBEntities;
using Streams;

namespace BriveVel
{
    /// <summary>
    /// Grid columns follow one fixed layout: 0 a selection check box, 1 the date, 2 the FITID or
    /// QIF N value, 3 the NAME or QIF P value, 4 to 7 drop-downs fed from lookup lists, 8 a second
    /// check box, 9 the amount shown without its minus sign outside import, and 10 a hidden
    /// read-only column holding the amount as read. Keyword entries write their fields 1 to 5 into
    /// columns 4 to 8.
    /// </summary>
    public class CodingTemplatePreview : Form
    {
        private IContainer components;
        private Button buttonPreviewOK;
        private Button buttonPreviewEdit;
        public ComboBox comboBoxPreviewCodingTemplate;
        private Panel panelComboCoding;
        private Panel panelEditOk;
        private Panel panelGrid;
        public DataGridView dataGridViewPreviewCodingTemplate;
        private Label lblTemplateName;

        /// <summary>
        /// Backs CodingTemplateList. It starts as 100 null slots, and the setter replaces the whole
        /// array rather than copying into it.
        /// </summary>
        string[] m_codingTemplateList = new string[100];
        /// <summary>
        /// When false, the next SelectedIndexChanged only validates and records the template and
        /// does not rebuild the grid from the file. CreateDatasetForCodingTemplatePreview sets it
        /// from its flag argument before it changes the combo selection. The handler sets it back
        /// to true after each valid selection.
        /// </summary>
        bool selectionFlag = true;
        /// <summary>
        /// Every text and drop-down cell built in this class is given this style. Its Verdana font
        /// and black fore colour are set at the start of CreateDatasetForCodingTemplatePreview and
        /// CreateDataForExistingDataTable, before any cell is made.
        /// </summary>
        private DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
        /// <summary>
        /// Scratch text for GetListsOfQBOFileData: the current file line, which shrinks as each
        /// transaction block is cut out of it.
        /// </summary>
        private string data = string.Empty;
        /// <summary>
        /// The current "&lt;STMTTRN&gt;" to "&lt;/STMTTRN&gt;" span taken from data by
        /// GetListsOfQBOFileData.
        /// </summary>
        private string subStr = string.Empty;
        /// <summary>
        /// The pieces of subStr split on '&lt;'. Each loop pass replaces the 500-slot array with
        /// the Split result, so its length is the piece count, not 500.
        /// </summary>
        string[] val = new string[500];

        /// <summary>
        /// Row under construction, shared by every fill method. Each method assigns a fresh row
        /// before adding cells and adds it to the grid at the end, so the field holds nothing that
        /// outlives one call.
        /// </summary>
        private DataGridViewRow dr;
        /// <summary>
        /// Read from MYOBAccounts when the form is constructed, whatever ConnectedSoft later holds.
        /// It is the drop-down source for column 4 on the MYOB path.
        /// </summary>
        object[] objCardNames = MYOBAccounts.GetInstance().GetCardNamesList();
        /// <summary>
        /// Drop-down source for column 7 on the MYOB path, read at construction like objCardNames.
        /// </summary>
        object[] objCustomerNames = MYOBAccounts.GetInstance().GetCustomerList();
        /// <summary>
        /// Drop-down source for column 6 on the MYOB path, read at construction.
        /// </summary>
        object[] objTaxCode = MYOBAccounts.GetInstance().GetTaxCodeList();
        /// <summary>
        /// Read from CommonUtilities at construction and used for column 5 on the MYOB path.
        /// CreateDatasetForCodingTemplatePreview later assigns a new list to AccountItemList, but
        /// this field keeps the value it read at construction.
        /// </summary>
        List<string> accountItemList = CommonUtilities.GetInstance().AccountItemList;
        /// <summary>
        /// These column and cell fields are scratch variables. Each switch case assigns a new
        /// instance before adding it, so none of them keeps state between rows.
        /// </summary>
        private DataGridViewCheckBoxColumn checkColumn;
        private DataGridViewComboBoxColumn comboColumn;
        private DataGridViewTextBoxColumn textColumn;
        private DataGridViewCheckBoxCell checkCell;
        private DataGridViewComboBoxCell comboCell;
        private DataGridViewTextBoxCell textCell;
        /// <summary>
        /// Drop-down source for columns 4 and 7 on the QuickBooks path.
        /// CreateDatasetForCodingTemplatePreview fills it only while it is null, merging customers,
        /// employees and vendors without duplicates and putting "&lt;None&gt;" first. Later calls
        /// reuse it.
        /// </summary>
        List<string> custList;
        List<string> empList;
        List<string> vendList;
        /// <summary>
        /// Recreated on each call of CreateDatasetForCodingTemplatePreview that takes the
        /// QuickBooks branch. They are queried only while custList is still null.
        /// </summary>
        QBCustomerListCollection customerList;
        QBEmployeeListCollection employeeList;
        QBVendorListCollection vendorList;
        /// <summary>
        /// Last form built by GetInstance. The OK and close handlers set it back to null.
        /// </summary>
        private static CodingTemplatePreview m_CodingTemplatePreview = null;
        private string m_ConnectedSoft;
        /// <summary>
        /// A true value makes GetDataInKeyValueFormat use tag parsing whatever the file extension.
        /// The code shown only ever sets it to false.
        /// </summary>
        bool flagQBO = false;
        /// <summary>
        /// startIndex and endIndex hold the positions of "&lt;STMTTRN&gt;" and "&lt;/STMTTRN&gt;"
        /// in data while GetListsOfQBOFileData cuts out blocks. IndexOf gives -1 when a tag is
        /// absent.
        /// </summary>
        int startIndex;
        int endIndex;


        /// <summary>
        /// Field initializers run before this body, so the MYOB lookups and the accountItemList
        /// read happen before any control exists.
        /// </summary>
        public CodingTemplatePreview()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the designer container only when called from Dispose() rather than a finalizer,
        /// then lets Form release its own handles.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a top panel with the label, the template combo and the Edit button, a
        /// bottom panel with OK, and a grid filling the rest. panelGrid is added to Controls first,
        /// so the later-added top and bottom panels dock to their edges first and the Fill grid
        /// takes what remains. It also wires the combo, grid, Load and FormClosed events this class
        /// handles.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle alternatingCellStyle = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CodingTemplatePreview));
            this.comboBoxPreviewCodingTemplate = new ComboBox();
            this.buttonPreviewOK = new Button();
            this.buttonPreviewEdit = new Button();
            this.panelComboCoding = new Panel();
            this.lblTemplateName = new Label();
            this.panelEditOk = new Panel();
            this.panelGrid = new Panel();
            this.dataGridViewPreviewCodingTemplate = new DataGridView();
            this.panelComboCoding.SuspendLayout();
            this.panelEditOk.SuspendLayout();
            this.panelGrid.SuspendLayout();
            ((ISupportInitialize)(this.dataGridViewPreviewCodingTemplate)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxPreviewCodingTemplate
            // 
            this.comboBoxPreviewCodingTemplate.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxPreviewCodingTemplate.FormattingEnabled = true;
            this.comboBoxPreviewCodingTemplate.Location = new Point(91, 6);
            this.comboBoxPreviewCodingTemplate.Name = "comboBoxPreviewCodingTemplate";
            this.comboBoxPreviewCodingTemplate.Size = new Size(189, 21);
            this.comboBoxPreviewCodingTemplate.TabIndex = 1;
            this.comboBoxPreviewCodingTemplate.SelectedIndexChanged += new EventHandler(this.comboBoxPreviewCodingTemplate_SelectedIndexChanged);
            // 
            // buttonPreviewOK
            // 
            this.buttonPreviewOK.BackColor = SystemColors.ControlLight;
            this.buttonPreviewOK.Font = new System.Drawing.Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonPreviewOK.Location = new Point(878, 8);
            this.buttonPreviewOK.Name = "buttonPreviewOK";
            this.buttonPreviewOK.Size = new Size(57, 23);
            this.buttonPreviewOK.TabIndex = 2;
            this.buttonPreviewOK.Text = "OK";
            this.buttonPreviewOK.UseVisualStyleBackColor = false;
            this.buttonPreviewOK.Click += new EventHandler(this.buttonPreviewOK_Click);
            // 
            // buttonPreviewEdit
            // 
            this.buttonPreviewEdit.BackColor = SystemColors.ControlLight;
            this.buttonPreviewEdit.Font = new System.Drawing.Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonPreviewEdit.Location = new Point(286, 5);
            this.buttonPreviewEdit.Name = "buttonPreviewEdit";
            this.buttonPreviewEdit.Size = new Size(62, 23);
            this.buttonPreviewEdit.TabIndex = 3;
            this.buttonPreviewEdit.Text = "Edit";
            this.buttonPreviewEdit.UseVisualStyleBackColor = false;
            this.buttonPreviewEdit.Click += new EventHandler(this.buttonPreviewEdit_Click);
            // 
            // panelComboCoding
            // 
            this.panelComboCoding.AutoSize = true;
            this.panelComboCoding.Controls.Add(this.lblTemplateName);
            this.panelComboCoding.Controls.Add(this.buttonPreviewEdit);
            this.panelComboCoding.Controls.Add(this.comboBoxPreviewCodingTemplate);
            this.panelComboCoding.Dock = DockStyle.Top;
            this.panelComboCoding.Location = new Point(0, 0);
            this.panelComboCoding.Name = "panelComboCoding";
            this.panelComboCoding.Size = new Size(948, 31);
            this.panelComboCoding.TabIndex = 4;
            // 
            // lblTemplateName
            // 
            this.lblTemplateName.AutoSize = true;
            this.lblTemplateName.Location = new Point(6, 10);
            this.lblTemplateName.Name = "lblTemplateName";
            this.lblTemplateName.Size = new Size(80, 13);
            this.lblTemplateName.TabIndex = 4;
            this.lblTemplateName.Text = "Template name";
            // 
            // panelEditOk
            // 
            this.panelEditOk.Controls.Add(this.buttonPreviewOK);
            this.panelEditOk.Dock = DockStyle.Bottom;
            this.panelEditOk.Location = new Point(0, 415);
            this.panelEditOk.Name = "panelEditOk";
            this.panelEditOk.Size = new Size(948, 40);
            this.panelEditOk.TabIndex = 5;
            // 
            // panelGrid
            // 
            this.panelGrid.Controls.Add(this.dataGridViewPreviewCodingTemplate);
            this.panelGrid.Dock = DockStyle.Fill;
            this.panelGrid.Location = new Point(0, 31);
            this.panelGrid.Name = "panelGrid";
            this.panelGrid.Size = new Size(948, 384);
            this.panelGrid.TabIndex = 6;
            // 
            // dataGridViewPreviewCodingTemplate
            // 
            this.dataGridViewPreviewCodingTemplate.AllowUserToAddRows = false;
            this.dataGridViewPreviewCodingTemplate.AllowUserToDeleteRows = false;
            alternatingCellStyle.BackColor = SystemColors.MenuBar;
            this.dataGridViewPreviewCodingTemplate.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
            this.dataGridViewPreviewCodingTemplate.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewPreviewCodingTemplate.BackgroundColor = Color.White;
            this.dataGridViewPreviewCodingTemplate.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewPreviewCodingTemplate.Dock = DockStyle.Fill;
            this.dataGridViewPreviewCodingTemplate.EnableHeadersVisualStyles = false;
            this.dataGridViewPreviewCodingTemplate.Location = new Point(0, 0);
            this.dataGridViewPreviewCodingTemplate.Name = "dataGridViewPreviewCodingTemplate";
            this.dataGridViewPreviewCodingTemplate.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dataGridViewPreviewCodingTemplate.Size = new Size(948, 384);
            this.dataGridViewPreviewCodingTemplate.TabIndex = 1;
            this.dataGridViewPreviewCodingTemplate.CellClick += new DataGridViewCellEventHandler(this.dataGridViewPreviewCodingTemplate_CellClick);
            this.dataGridViewPreviewCodingTemplate.DataError += new DataGridViewDataErrorEventHandler(this.dataGridViewPreviewCodingTemplate_DataError);
            // 
            // CodingTemplatePreview
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = Color.AliceBlue;
            this.ClientSize = new Size(948, 455);
            this.Controls.Add(this.panelGrid);
            this.Controls.Add(this.panelEditOk);
            this.Controls.Add(this.panelComboCoding);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CodingTemplatePreview";
            this.Text = " Statement Coding Template Preview";
            this.Load += new EventHandler(this.CodingTemplatePreview_Load);
            this.FormClosed += new FormClosedEventHandler(this.CodingTemplatePreview_FormClosed);
            this.panelComboCoding.ResumeLayout(false);
            this.panelComboCoding.PerformLayout();
            this.panelEditOk.ResumeLayout(false);
            this.panelGrid.ResumeLayout(false);
            ((ISupportInitialize)(this.dataGridViewPreviewCodingTemplate)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Each call builds a new form and stores it in the static field, replacing any earlier
        /// instance.
        /// </summary>
        public static CodingTemplatePreview GetInstance()
        {
            m_CodingTemplatePreview = new CodingTemplatePreview();
            return m_CodingTemplatePreview;
        }

        /// <summary>
        /// Gets or replaces the whole template-name array; no copy is made in either direction.
        /// </summary>
        public string[] CodingTemplateList
        {
            get
            {
                return m_codingTemplateList;
            }
            set
            {
                m_codingTemplateList = value;
            }
        }

        /// <summary>
        /// The exact strings "QuickBooks" and "MYOB" select the lookup lists and fill methods. Any
        /// other value leaves the drop-down sources unset and adds no rows from the file.
        /// </summary>
        public string ConnectedSoft
        {
            get { return m_ConnectedSoft; }
            set { m_ConnectedSoft = value; }
        }

        /// <summary>
        /// Load Event of CodingTemplatePreviw Form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CodingTemplatePreview_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Click Event of Coding Template Preview for OK button.
        /// OnClick of OK button the grid data is stored and the template list of the import form is refreshed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonPreviewOK_Click(object sender, EventArgs e)
        {
            // On a modal form, setting DialogResult makes ShowDialog return OK to the caller.
            DialogResult = DialogResult.OK;
            // Update and Refresh repaint the grid before its cells are read into the DataTable.
            dataGridViewPreviewCodingTemplate.Update();
            dataGridViewPreviewCodingTemplate.Refresh();
            // Stores the grid as a DataTable on the shared CommonUtilities instance. GetDataTable
            // gives null when the grid has no rows or the copy fails.
            CommonUtilities.GetInstance().StatementDataTable = GetDataTable(dataGridViewPreviewCodingTemplate);
            // SelectedItem is null when nothing is selected, so the index is checked before
            // ToString.
            if (comboBoxPreviewCodingTemplate.SelectedIndex != -1)
            {
                CommonUtilities.GetInstance().SelectedCodingTemplate = comboBoxPreviewCodingTemplate.SelectedItem.ToString();
            }
            // Clears the static reference so GetInstance callers do not hold this closed form.
            m_CodingTemplatePreview = null;
            
            try
            {
                // OpenForms gives null when no form has that name. The next line then throws, and
                // the empty catch skips the whole combo refresh.
                TransactionImporter.TransactionImporter importForm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
                ComboBox comboBoxCodingTemplate = importForm.comboBoxCodingTemplate;
                // The importer combo is rebuilt from scratch: first the "<Add New Coding
                // Template>" entry, then every non-empty name read from the template file, so a
                // template just saved or edited appears.
                comboBoxCodingTemplate.Items.Clear();
                comboBoxCodingTemplate.Items.Add("<Add New Coding Template>");
                List<string> templateList = new List<string>();
                // The new list made on the line above is replaced at once by the list read from
                // the template file.
                templateList = CommonUtilities.GetInstance().getCodingTemplateNameFromFile();
                foreach (string str in templateList)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        comboBoxCodingTemplate.Items.Add(str);
                    }
                }
                // Selects the same template in the importer. With no selection here, SelectedItem
                // is null, and ToString throws into the catch after the list is already reloaded.
                comboBoxCodingTemplate.SelectedItem = comboBoxPreviewCodingTemplate.SelectedItem.ToString();
            }
            catch
            {}
            // Close raises FormClosed, whose handler repeats this same storing and combo reload.
            Close();
        }

        /// <summary>
        /// Function to convert DataGridView to DataTable.
        /// </summary>
        /// <param name="dataGridView"></param>
        /// <returns></returns>
        private DataTable GetDataTable(DataGridView dataGridView)
        {
            // Copies the grid into a string DataTable with one column per grid column, named by
            // header text, and one row per grid row.
            try
            {
                DataTable dt = new DataTable();
                // An empty grid gives null, not an empty table.
                if (dataGridView.RowCount > 0)
                {
                    for (int i = 0; i < dataGridView.Columns.Count; i++)
                    {
                        // Columns.Add with only a name creates string columns. Two grid columns
                        // with the same header text make Add throw, and the catch returns null.
                        dt.Columns.Add(dataGridView.Columns[i].HeaderText);
                    }
                    for (int j = 0; j < dataGridView.RowCount; j++)
                    {
                        DataRow dr = dt.NewRow();
                        for (int k = 0; k < dataGridView.ColumnCount; k++)
                        {
                            // FormattedValue is used, so check boxes arrive as booleans that the
                            // string column stores as "True" or "False".
                            // CreateDataForExistingDataTable compares against those exact strings.
                            if (!dataGridView.Rows[j].Cells[k].FormattedValue.Equals("<None>"))
                            {
                                // "<None>" from a drop-down is stored as an empty string, and any
                                // other shown text is kept as it is.
                                dr[k] = dataGridView.Rows[j].Cells[k].FormattedValue;
                            }
                            else
                            {
                                dr[k] = string.Empty;
                            }
                        }
                        dt.Rows.Add(dr);
                    }
                }
                else
                {
                    // Callers get null for a grid with no rows.
                    dt = null;
                }
                return dt;
            }
            catch
            {
                // Any failure while copying gives null, so a partly built table never reaches the
                // caller.
                return null;
            }
        }

        /// <summary>
        /// Click Event of Coding Template Preview for Edit button.
        /// OnClick of Edit button the template editor is opened and the keywords are applied again.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonPreviewEdit_Click(object sender, EventArgs e)
        {
            // Opens the template editor on the current grid, then re-applies keyword rules when
            // the editor is cancelled. At least one row must be ticked.
            EditTemplate frmEditTemplate = new EditTemplate();
            // Only the two known software values are passed on; any other leaves the editor's
            // ConnectedSoft as it was.
            if (ConnectedSoft == "QuickBooks")
            {
                frmEditTemplate.ConnectedSoft = "QuickBooks";
            }
            else if (ConnectedSoft == "MYOB")
            {
                frmEditTemplate.ConnectedSoft = "MYOB";
            }
            DataGridView dataGridViewEditCodingTemplate = new DataGridView();
            bool flag = false;
            // The loop stops at the first row whose column-0 check box shows true. An empty grid
            // leaves flag false.
            for (int i = 0; i < dataGridViewPreviewCodingTemplate.RowCount; i++)
            {
                // FormattedValue of a check cell is a boxed bool, so Equals(true) is true only for
                // a ticked box; a null Value formats as false.
                if (dataGridViewPreviewCodingTemplate.Rows[i].Cells[0].FormattedValue.Equals(true))
                {
                    flag = true;
                    break;
                }
                flag = false;
            }
            // With no ticked row, a warning is shown and the editor is not opened.
            if (flag.Equals(false))
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG0136"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Records the selected template name on the shared instance before the editor opens,
            // as the OK handler does.
            if (comboBoxPreviewCodingTemplate.SelectedIndex != -1)
            {
                CommonUtilities.GetInstance().SelectedCodingTemplate = comboBoxPreviewCodingTemplate.SelectedItem.ToString();
            }
            // The row count is stored as text on the shared instance before the editor receives
            // the grid.
            CommonUtilities.GetInstance().RowCountOfCodingTemplateGridView = dataGridViewPreviewCodingTemplate.RowCount.ToString();
            // Passes this grid to the editor with false before ShowDialog, so the editor is filled
            // before it is shown.
            frmEditTemplate.CreateDatasetForEditTemplatePreview(dataGridViewPreviewCodingTemplate, false);
            // ShowDialog blocks until the editor closes, and the rest of this handler acts on its
            // result.
            DialogResult dr = frmEditTemplate.ShowDialog();
            // Only a Cancel result re-applies keywords; any other result leaves the grid as it is.
            if (dr == DialogResult.Cancel)
            {
                string flagEdit = CommonUtilities.GetInstance().EditCodingTemplate;
                //Edited to replace keywords in Preview Template 
                try
                {
                    // Uses the KeywordList held on the shared instance as it stands after the
                    // editor, not a fresh read for the template. Each entry holds the keyword at
                    // 0, the values for columns 4 to 8 at 1 to 5, and the match mode at 6.
                    List<string[]> KeywordList = CommonUtilities.GetInstance().KeywordList;
                    for (int i = 0; i < dataGridViewPreviewCodingTemplate.Rows.Count; i++)
                    {
                        for (int j = 0; j < KeywordList.Count; j++)
                        {
                            // Mode "contains" and mode "matches" are compared case-insensitively.
                            // An entry with any other mode is ignored.
                            if (KeywordList[j][6].ToString().ToLower().Equals("contains"))
                            {
                                // Matches in either direction. Keyword "coffee" fits name "Coffee
                                // Shop 12", and name "coffee shop" fits keyword "coffee shop 12".
                                // An empty name matches every "contains" keyword, since any string
                                // contains "". A null name Value throws, and the catch ends the
                                // whole pass at that row.
                                if (dataGridViewPreviewCodingTemplate.Rows[i].Cells[3].Value.ToString().ToLower().Contains(KeywordList[j][0].ToLower()) || KeywordList[j][0].ToLower().Contains(dataGridViewPreviewCodingTemplate.Rows[i].Cells[3].Value.ToString().ToLower()))
                                {
                                    // A match ticks the row and writes fields 1 to 5 into columns
                                    // 4 to 8. Later entries that also match overwrite earlier
                                    // ones, so the last matching keyword wins.
                                    dataGridViewPreviewCodingTemplate.Rows[i].Cells[0].Value = true;
                                    dataGridViewPreviewCodingTemplate.Rows[i].Cells[4].Value = KeywordList[j][1];
                                    dataGridViewPreviewCodingTemplate.Rows[i].Cells[5].Value = KeywordList[j][2];
                                    dataGridViewPreviewCodingTemplate.Rows[i].Cells[6].Value = KeywordList[j][3];
                                    dataGridViewPreviewCodingTemplate.Rows[i].Cells[7].Value = KeywordList[j][4];
                                    dataGridViewPreviewCodingTemplate.Rows[i].Cells[8].Value = KeywordList[j][5];
                                }
                            }
                            else if (KeywordList[j][6].ToString().ToLower().Equals("matches"))
                            {
                                // "matches" needs the whole lower-cased name to equal the
                                // lower-cased keyword: "Coffee" fits "coffee", but "Coffee Shop"
                                // does not.
                                if (dataGridViewPreviewCodingTemplate.Rows[i].Cells[3].Value.ToString().ToLower().Equals(KeywordList[j][0].ToLower()))
                                {
                                    dataGridViewPreviewCodingTemplate.Rows[i].Cells[0].Value = true;
                                    dataGridViewPreviewCodingTemplate.Rows[i].Cells[4].Value = KeywordList[j][1];
                                    dataGridViewPreviewCodingTemplate.Rows[i].Cells[5].Value = KeywordList[j][2];
                                    dataGridViewPreviewCodingTemplate.Rows[i].Cells[6].Value = KeywordList[j][3];
                                    dataGridViewPreviewCodingTemplate.Rows[i].Cells[7].Value = KeywordList[j][4];
                                    dataGridViewPreviewCodingTemplate.Rows[i].Cells[8].Value = KeywordList[j][5];
                                }
                            }
                        }
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Function to add new data submitted by user to Preview Template
        /// </summary>
        /// <param name="dataRow"></param>
        private void AddNewDataRow(List<string> dataRow)
        {
            // Builds a ticked row with blank text columns from one list of user values. Item 0
            // goes to column 4, 1 to column 5, 2 to column 6, 4 to the column-7 check cell and 3
            // to the column-8 drop-down. A list shorter than five items throws, and the catch adds
            // no row.
            try
            {
                dr = new DataGridViewRow();
                // Only cells 0 to 9 are built here; there is no cell for the hidden column 10.
                for (int k = 0; k < 10; k++)
                {
                    switch (k)
                    {
                        case 0:
                            checkCell = new DataGridViewCheckBoxCell();
                            // Column 0 is ticked, so the row counts as selected for the Edit
                            // check.
                            checkCell.Value = true;
                            dr.Cells.Add(checkCell);
                            break;
                        case 1:
                            textCell = new DataGridViewTextBoxCell();
                            textCell.Style = cellStyle;
                            textCell.Value = string.Empty;
                            dr.Cells.Add(textCell);
                            break;
                        case 2:
                            textCell = new DataGridViewTextBoxCell();
                            textCell.Style = cellStyle;
                            textCell.Value = string.Empty;
                            dr.Cells.Add(textCell);
                            break;
                        case 3:
                            textCell = new DataGridViewTextBoxCell();
                            textCell.Style = cellStyle;
                            textCell.Value = string.Empty;
                            dr.Cells.Add(textCell);
                            break;
                        case 4:
                            comboCell = new DataGridViewComboBoxCell();
                            comboCell.DataSource = custList;
                            // The drop-down takes custList as its source. A value not in that list
                            // raises the grid's DataError event, which the empty handler swallows.
                            comboCell.Value = dataRow[0];
                            comboCell.Style = cellStyle;
                            dr.Cells.Add(comboCell);
                            break;
                        case 5:
                            comboCell = new DataGridViewComboBoxCell();
                            // Items and tax codes come from the shared CommonUtilities lists,
                            // while the name columns use custList.
                            comboCell.DataSource = CommonUtilities.GetInstance().ItemList;
                            comboCell.Value = dataRow[1];
                            comboCell.Style = cellStyle;
                            dr.Cells.Add(comboCell);
                            break;
                        case 6:
                            comboCell = new DataGridViewComboBoxCell();
                            comboCell.DataSource = CommonUtilities.GetInstance().TaxCodeList;
                            comboCell.Value = dataRow[2];
                            comboCell.Style = cellStyle;
                            dr.Cells.Add(comboCell);
                            break;
                        case 7:
                            checkCell = new DataGridViewCheckBoxCell();
                            // The check cell receives the raw string from the list; the grid
                            // converts it when the cell is formatted.
                            checkCell.Value = dataRow[4];
                            dr.Cells.Add(checkCell);
                            break;
                        case 8:
                            comboCell = new DataGridViewComboBoxCell();
                            comboCell.DataSource = custList;
                            // The column-8 drop-down shares custList with column 4.
                            comboCell.Value = dataRow[3];
                            comboCell.Style = cellStyle;
                            dr.Cells.Add(comboCell);
                            break;
                        case 9:
                            textCell = new DataGridViewTextBoxCell();
                            textCell.Style = cellStyle;
                            textCell.Value = string.Empty;
                            dr.Cells.Add(textCell);
                            break;
                    }
                }
                // The row is added only after every cell is built, so a failure part way through
                // leaves the grid unchanged.
                dataGridViewPreviewCodingTemplate.Rows.Add(dr);
            }
            catch
            { }
        }

        /// <summary>
        /// Turns user-entered text into a list of string lists: lines split on CRLF, fields on '~'.
        /// For example, "A~B\r\nC~D" gives [[A, B], [C, D]]. Any exception gives null.
        /// </summary>
        private ArrayList GetNewlyAddedData(string newdata)
        {
            try
            {
                // Only the exact pair "\r\n" splits lines, so text with bare "\n" stays one line.
                // A trailing CRLF adds a final list holding one empty string.
                string[] lstNewdata = System.Text.RegularExpressions.Regex.Split(newdata, "\r\n");
                List<string> rowData = null;
                ArrayList dataList = new ArrayList();
                foreach (string str in lstNewdata)
                {
                    rowData = new List<string>();
                    // '~' has no special meaning in a regular expression, so this is a plain
                    // split; "A~~B" gives A, an empty string and B.
                    string[] fileRowData = System.Text.RegularExpressions.Regex.Split(str, "~");
                    foreach (string strRowData in fileRowData)
                    {
                        rowData.Add(strRowData);
                    }
                    dataList.Add(rowData);
                }
                return dataList;
            }
            catch
            {
                // Callers get null instead of a partly filled list.
                return null;
            }
        }

        /// <summary>
        /// Method to add cell data in DataGridView
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public DataGridView CreateDatasetForCodingTemplatePreview(string fileName, string codingTemplateName, bool flag)
        {
            selectionFlag = flag;
            // The header names and the per-format key lists come from the shared instance. The key
            // lists are later used to add empty entries for missing keys.
            string[] headerRow = CommonUtilities.GetInstance().HeaderForCodingTemplate;
            string[] typeOfDataForQIF = CommonUtilities.GetInstance().TypeOfDataForQIF;
            string[] typeOfDataForOFX = CommonUtilities.GetInstance().TypeOfDataForOFX;
            // The shared cell style is set before any row is built, so all new cells share this
            // font and colour.
            cellStyle.Font = new System.Drawing.Font(new System.Drawing.FontFamily("Verdana"), 8.25f);
            cellStyle.ForeColor = Color.Black;
            // Columns are created only on a first build. FillDataGridViewHeaderData adds columns
            // without removing any, so a second call with false would add a second set.
            if (!flag)
            {
                FillDataGridViewHeaderData(headerRow);
            }
            // The QuickBooks lookup lists are built only once per form, while custList is null.
            // Employees and vendors are fetched inside that block, so they are never fetched once
            // custList exists.
            if (ConnectedSoft == "QuickBooks")
            {
                customerList = new QBCustomerListCollection();
                employeeList = new QBEmployeeListCollection();
                vendorList = new QBVendorListCollection();
                // Example: customers [A, B], employees [B, C], vendors [D] give custList
                // ["<None>", A, B, C, D]. Duplicates are skipped by Contains, and "<None>" is
                // inserted at the front last.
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
                    foreach (string str in empList)
                    {
                        if (!custList.Contains(str))
                        {
                            custList.Add(str);
                        }
                    }
                    foreach (string str in vendList)
                    {
                        if (!custList.Contains(str))
                        {
                            custList.Add(str);
                        }
                    }
                    // "<None>" at index 0 is the blank choice. GetDataTable turns it into an empty
                    // string, and CellClick treats it as no customer.
                    custList.Insert(0, "<None>");
                }
            }
            else if (ConnectedSoft == "MYOB")
            {
                // Items are appended to the account list, and the merged list is stored on the
                // shared instance as AccountItemList.
                List<string> accountList = MYOBAccounts.GetInstance().GetAccountList();
                List<string> itemList = MYOBAccounts.GetInstance().GetItemList();
                foreach (string str in itemList)
                {
                    accountList.Add(str);
                }
                CommonUtilities.GetInstance().AccountItemList = accountList;
            }
            // Setting SelectedItem can raise SelectedIndexChanged, which validates and records the
            // template. selectionFlag, set above, decides whether that handler rebuilds the grid.
            comboBoxPreviewCodingTemplate.SelectedItem = codingTemplateName;

            // The extension is compared lower-cased, so "OFX" and "ofx" take the same branch.
            // Other extensions add no rows, but keyword rules still run over any rows already
            // present.
            if (CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("ofx") || CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("qfx"))
            {
                flagQBO = false;
                ArrayList fileMatchData = new ArrayList();
                // OFX and QFX are read line by line into one list per <STMTTRN> block. A failed
                // read gives null, and the Count below then throws out of this method.
                fileMatchData = this.GetListsOfFileData(fileName);
                int ctr = fileMatchData.Count;

                // matchCtr counts the transactions walked, and nothing here reads it.
                if (!ctr.Equals(0))
                {
                    int matchCtr = 0;
                    foreach (List<string> matchedData in fileMatchData)
                    {
                        Hashtable hashTableInfoMatch = new Hashtable();
                        // OFX, QFX and QBO all use the OFX key list, so missing tags become empty
                        // strings rather than null.
                        hashTableInfoMatch = this.GetDataInKeyValueFormat(matchedData, typeOfDataForOFX);
                        // A row is added when a saved record exists for this template. Without
                        // one, rows are added only outside the import process, so an import with
                        // an unknown template shows no rows.
                        if (CommonUtilities.GetInstance().IsRecordExistForCodingTemplateName(codingTemplateName))
                        {
                            if (ConnectedSoft == "QuickBooks")
                            {
                                this.FillDataGridViewRowWithFileData(hashTableInfoMatch, CommonUtilities.GetInstance().BrowseFileExtension);
                            }
                            else if (ConnectedSoft == "MYOB")
                            {
                                this.FillDataGridViewRowWithFileDataMYOB(hashTableInfoMatch, CommonUtilities.GetInstance().BrowseFileExtension);
                            }
                        }
                        else
                        {
                            // Outside import the preview still lists every transaction, even for a
                            // template with no saved record.
                            if (!CommonUtilities.GetInstance().IsImportProcess)
                            {
                                if (ConnectedSoft == "QuickBooks")
                                {
                                    this.FillDataGridViewRowWithFileData(hashTableInfoMatch, CommonUtilities.GetInstance().BrowseFileExtension);
                                }
                                else if (ConnectedSoft == "MYOB")
                                {
                                    this.FillDataGridViewRowWithFileDataMYOB(hashTableInfoMatch, CommonUtilities.GetInstance().BrowseFileExtension);
                                }
                            }
                        }
                        matchCtr++;
                    }
                }
            }
            else if (CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("qbo"))
            {
                flagQBO = false;
                ArrayList fileMatchData = new ArrayList();
                fileMatchData = this.GetListsOfQBOFileData(fileName);
                int ctr = fileMatchData.Count;
                if (!ctr.Equals(0))
                {
                    int matchCtr = 0;
                    foreach (List<string> matchedData in fileMatchData)
                    {
                        Hashtable hashTableInfoMatch = new Hashtable();
                        // QBO uses the same OFX key list as OFX and QFX.
                        hashTableInfoMatch = this.GetDataInKeyValueFormat(matchedData, typeOfDataForOFX);
                        if (CommonUtilities.GetInstance().IsRecordExistForCodingTemplateName(codingTemplateName))
                        {
                            if (ConnectedSoft == "QuickBooks")
                            {
                                this.FillDataGridViewRowWithFileData(hashTableInfoMatch, CommonUtilities.GetInstance().BrowseFileExtension);
                            }
                            else if (ConnectedSoft == "MYOB")
                            {
                                this.FillDataGridViewRowWithFileDataMYOB(hashTableInfoMatch, CommonUtilities.GetInstance().BrowseFileExtension);
                            }
                        }
                        else
                        {
                            if (!CommonUtilities.GetInstance().IsImportProcess)
                            {
                                if (ConnectedSoft == "QuickBooks")
                                {
                                    this.FillDataGridViewRowWithFileData(hashTableInfoMatch, CommonUtilities.GetInstance().BrowseFileExtension);
                                }
                                else if (ConnectedSoft == "MYOB")
                                {
                                    this.FillDataGridViewRowWithFileDataMYOB(hashTableInfoMatch, CommonUtilities.GetInstance().BrowseFileExtension);
                                }
                            }
                        }
                        matchCtr++;
                    }
                }
            }
            else if (CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("qif"))
            {
                flagQBO = false;
                ArrayList fileMatchData = new ArrayList();
                fileMatchData = this.GetQifFileData(fileName);
                if (!fileMatchData.Count.Equals(0))
                {
                    int matchCtr = 0;
                    foreach (List<string> matchedData in fileMatchData)
                    {
                        Hashtable hashTableInfoMatch = new Hashtable();
                        // QIF uses its own key list, so missing code letters such as N or P become
                        // empty strings.
                        hashTableInfoMatch = this.GetDataInKeyValueFormat(matchedData, typeOfDataForQIF);
                        if (CommonUtilities.GetInstance().IsRecordExistForCodingTemplateName(codingTemplateName))
                        {
                            if (ConnectedSoft == "QuickBooks")
                            {
                                this.FillDataGridViewRowWithFileData(hashTableInfoMatch, CommonUtilities.GetInstance().BrowseFileExtension);
                            }
                            else if (ConnectedSoft == "MYOB")
                            {
                                this.FillDataGridViewRowWithFileDataMYOB(hashTableInfoMatch, CommonUtilities.GetInstance().BrowseFileExtension);
                            }
                        }
                        else
                        {
                            if (!CommonUtilities.GetInstance().IsImportProcess)
                            {
                                if (ConnectedSoft == "QuickBooks")
                                {
                                    this.FillDataGridViewRowWithFileData(hashTableInfoMatch, CommonUtilities.GetInstance().BrowseFileExtension);
                                }
                                else if (ConnectedSoft == "MYOB")
                                {
                                    this.FillDataGridViewRowWithFileDataMYOB(hashTableInfoMatch, CommonUtilities.GetInstance().BrowseFileExtension);
                                }
                            }
                        }
                        matchCtr++;
                    }
                }
            }

            // Records the connected software on the shared instance before the template's keywords
            // are read.
            CommonUtilities.GetInstance().ConnectedSoftware = ConnectedSoft;
            // Keyword entries for this template: keyword at 0, values for columns 4 to 8 at 1 to
            // 5, and mode "contains" or "matches" at 6.
            List<string[]> KeywordList = CommonUtilities.GetInstance().GetKeywordDataForCodingTemplate(codingTemplateName);
            // Rules run for every grid row, including rows added by other paths, and a later match
            // overwrites an earlier one. This pass has no try, so a null column-3 Value throws to
            // the caller.
            for (int i = 0; i < dataGridViewPreviewCodingTemplate.Rows.Count; i++)
            {
                for (int j = 0; j < KeywordList.Count; j++)
                {
                    if (KeywordList[j][6].ToString().ToLower().Equals("contains"))
                    {
                        // Same two-way test as in the Edit handler: name "Coffee Shop 12" and
                        // keyword "coffee" match. A blank name matches every "contains" keyword.
                        if (dataGridViewPreviewCodingTemplate.Rows[i].Cells[3].Value.ToString().ToLower().Contains(KeywordList[j][0].ToLower()) || KeywordList[j][0].ToLower().Contains(dataGridViewPreviewCodingTemplate.Rows[i].Cells[3].Value.ToString().ToLower()))
                        {
                            dataGridViewPreviewCodingTemplate.Rows[i].Cells[0].Value = true;
                            dataGridViewPreviewCodingTemplate.Rows[i].Cells[4].Value = KeywordList[j][1];
                            dataGridViewPreviewCodingTemplate.Rows[i].Cells[5].Value = KeywordList[j][2];
                            dataGridViewPreviewCodingTemplate.Rows[i].Cells[6].Value = KeywordList[j][3];
                            dataGridViewPreviewCodingTemplate.Rows[i].Cells[7].Value = KeywordList[j][4];
                            dataGridViewPreviewCodingTemplate.Rows[i].Cells[8].Value = KeywordList[j][5];
                        }
                    }
                    else if (KeywordList[j][6].ToString().ToLower().Equals("matches"))
                    {
                        // "matches" requires equal text once both sides are lower-cased.
                        if (dataGridViewPreviewCodingTemplate.Rows[i].Cells[3].Value.ToString().ToLower().Equals(KeywordList[j][0].ToLower()))
                        {
                            dataGridViewPreviewCodingTemplate.Rows[i].Cells[0].Value = true;
                            dataGridViewPreviewCodingTemplate.Rows[i].Cells[4].Value = KeywordList[j][1];
                            dataGridViewPreviewCodingTemplate.Rows[i].Cells[5].Value = KeywordList[j][2];
                            dataGridViewPreviewCodingTemplate.Rows[i].Cells[6].Value = KeywordList[j][3];
                            dataGridViewPreviewCodingTemplate.Rows[i].Cells[7].Value = KeywordList[j][4];
                            dataGridViewPreviewCodingTemplate.Rows[i].Cells[8].Value = KeywordList[j][5];
                        }
                    }
                }
            }
            // Returns this form's own grid rather than a copy, so the caller sees the rows just
            // added.
            return dataGridViewPreviewCodingTemplate;
        }

        /// <summary>
        /// Adds the grid rows for one transaction using saved per-row coding from GetXMLCodingData.
        /// Entries are matched by row number: index 2 is the number, 3 to 6 the drop-down values,
        /// and 7 the billable flag. Dates come from DTUSER instead of DTPOSTED. When lastRow is
        /// true, saved entries numbered beyond this row become extra rows with no file data.
        /// </summary>
        private void FillDataGridViewRowWithXMLFileData(Hashtable hashTableInfo, string fileExtension, string codingTemplateName, int rowCount, bool lastRow)
        {
            // The saved coding is reread for every call, once per transaction row.
            List<string[]> valueList = CommonUtilities.GetInstance().GetXMLCodingData(codingTemplateName);
            try
            {
                bool flag = false;
                for (int p = 0; p < valueList.Count; p++)
                {
                    // The comparison is on text, so rowCount 5 matches "5" but not "05". Each
                    // matching entry adds its own row, so two entries numbered 5 give two rows for
                    // one transaction.
                    if (rowCount.ToString().Equals(valueList[p][2]))
                    {
                        flag = true;
                        // Rows built from a saved entry are ticked, and their drop-downs and
                        // billable box come from that entry.
                        dr = new DataGridViewRow();
                        object giveData = null;
                        for (int k = 0; k < 10; k++)
                        {
                            switch (k)
                            {
                                case 0:
                                    checkCell = new DataGridViewCheckBoxCell();
                                    checkCell.Value = true;
                                    dr.Cells.Add(checkCell);
                                    break;
                                case 1:
                                    // Any extension other than "qif" reads OFX tag names; QIF uses
                                    // the letters D, N, P and T.
                                    if (!fileExtension.Equals("qif"))
                                    {
                                        // Date values longer than 14 characters go to
                                        // GetDateFormat and shorter ones to GetDateFormatforRest.
                                        // An 18-character value takes the first path and an
                                        // 8-character one the second.
                                        if (hashTableInfo["DTUSER"].ToString().Length > 14)
                                        {
                                            giveData = CommonUtilities.GetInstance().GetDateFormat(hashTableInfo["DTUSER"].ToString());
                                        }
                                        else
                                        {
                                            giveData = CommonUtilities.GetInstance().GetDateFormatforRest(hashTableInfo["DTUSER"].ToString());
                                        }
                                    }
                                    else
                                    {
                                        if (hashTableInfo["D"].ToString().Length > 14)
                                        {
                                            giveData = CommonUtilities.GetInstance().GetDateFormat(hashTableInfo["D"].ToString());
                                        }
                                        else
                                        {
                                            giveData = CommonUtilities.GetInstance().GetDateFormatforRest(hashTableInfo["D"].ToString());
                                        }
                                    }

                                    textCell = new DataGridViewTextBoxCell();
                                    textCell.Style = cellStyle;
                                    if (giveData == null)
                                    {
                                        continue;
                                    }
                                    if (!giveData.Equals(string.Empty))
                                    {
                                        textCell.Value = giveData;
                                    }
                                    else
                                    {
                                        textCell.Value = string.Empty;
                                    }
                                    dr.Cells.Add(textCell);
                                    break;

                                case 2:
                                    // The qbo branch and the non-qif branch both read FITID; only
                                    // QIF reads N.
                                    if (fileExtension.Equals("qbo"))
                                    {
                                        giveData = hashTableInfo["FITID"];
                                    }
                                    else if (!fileExtension.Equals("qif"))
                                    {
                                        giveData = hashTableInfo["FITID"];
                                    }
                                    else
                                    {
                                        giveData = hashTableInfo["N"];
                                    }


                                    textCell = new DataGridViewTextBoxCell();
                                    textCell.Style = cellStyle;
                                    if (giveData == null)
                                    {
                                        continue;
                                    }
                                    if (!giveData.Equals(string.Empty))
                                    {
                                        textCell.Value = giveData;
                                    }
                                    else
                                    {
                                        textCell.Value = string.Empty;
                                    }
                                    dr.Cells.Add(textCell);
                                    break;

                                case 3:
                                    if (!fileExtension.Equals("qif"))
                                    {
                                        giveData = hashTableInfo["NAME"];
                                    }
                                    else
                                    {
                                        giveData = hashTableInfo["P"];
                                    }

                                    textCell = new DataGridViewTextBoxCell();
                                    textCell.Style = cellStyle;
                                    if (giveData == null)
                                    {
                                        continue;
                                    }
                                    if (!giveData.Equals(string.Empty))
                                    {
                                        textCell.Value = giveData;
                                    }
                                    else
                                    {
                                        textCell.Value = string.Empty;
                                    }
                                    dr.Cells.Add(textCell);
                                    break;
                                case 4:
                                    comboCell = new DataGridViewComboBoxCell();
                                    comboCell.DataSource = custList;
                                    // Saved drop-down values are set as they stand. A value
                                    // missing from the source list raises the swallowed DataError
                                    // event.
                                    comboCell.Value = valueList[p][3];
                                    comboCell.Style = cellStyle;
                                    dr.Cells.Add(comboCell);
                                    break;
                                case 5:
                                    comboCell = new DataGridViewComboBoxCell();
                                    comboCell.DataSource = CommonUtilities.GetInstance().ItemList;
                                    comboCell.Value = valueList[p][4];
                                    comboCell.Style = cellStyle;
                                    dr.Cells.Add(comboCell);
                                    break;
                                case 6:
                                    comboCell = new DataGridViewComboBoxCell();
                                    comboCell.DataSource = CommonUtilities.GetInstance().TaxCodeList;
                                    comboCell.Value = valueList[p][5];
                                    comboCell.Style = cellStyle;
                                    dr.Cells.Add(comboCell);
                                    break;
                                case 7:
                                    comboCell = new DataGridViewComboBoxCell();
                                    comboCell.DataSource = custList;
                                    comboCell.Value = valueList[p][6];
                                    comboCell.Style = cellStyle;
                                    dr.Cells.Add(comboCell);
                                    break;
                                case 8:
                                    checkCell = new DataGridViewCheckBoxCell();
                                    // Only the exact text "Billable" ticks column 8; "billable" or
                                    // an empty string leaves it clear.
                                    if (valueList[p][7].Equals("Billable"))
                                    {
                                        checkCell.Value = true;
                                    }
                                    else
                                    {
                                        checkCell.Value = false;
                                    }
                                    dr.Cells.Add(checkCell);
                                    break;
                                case 9:
                                    if (!fileExtension.Equals("qif"))
                                    {
                                        // During import the amount is kept as read. Otherwise any
                                        // '-' is removed, so "-45.00" is shown as "45.00".
                                        if (CommonUtilities.GetInstance().IsImportProcess)
                                        {
                                            giveData = hashTableInfo["TRNAMT"];
                                        }
                                        else if (!string.IsNullOrEmpty(hashTableInfo["TRNAMT"].ToString()))
                                        {
                                            if (hashTableInfo["TRNAMT"].ToString().Contains("-"))
                                            {
                                                giveData = hashTableInfo["TRNAMT"].ToString().Replace("-", "");
                                            }
                                            else
                                            {
                                                giveData = hashTableInfo["TRNAMT"];
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (CommonUtilities.GetInstance().IsImportProcess)
                                        {
                                            giveData = hashTableInfo["T"];
                                        }
                                        else if (!string.IsNullOrEmpty(hashTableInfo["T"].ToString()))
                                        {
                                            if (hashTableInfo["T"].ToString().Contains("-"))
                                            {
                                                giveData = hashTableInfo["T"].ToString().Replace("-", "");
                                            }
                                            else
                                            {
                                                giveData = hashTableInfo["T"];
                                            }
                                        }
                                    }

                                    textCell = new DataGridViewTextBoxCell();
                                    textCell.Style = cellStyle;
                                    if (giveData == null)
                                    {
                                        continue;
                                    }
                                    if (!giveData.Equals(string.Empty))
                                    {
                                        textCell.Value = giveData;
                                    }
                                    else
                                    {
                                        textCell.Value = string.Empty;
                                    }
                                    dr.Cells.Add(textCell);
                                    break;
                            }
                        }
                        dataGridViewPreviewCodingTemplate.Rows.Add(dr);
                    }
                }
                // A transaction with no saved entry still gets a row, left unticked and with empty
                // drop-downs, so the preview covers every transaction.
                if (!flag)
                {
                    dr = new DataGridViewRow();
                    object giveData = null;
                    for (int k = 0; k < 10; k++)
                    {
                        switch (k)
                        {
                            case 0:
                                checkCell = new DataGridViewCheckBoxCell();
                                // The row is unticked because no saved coding matched it.
                                checkCell.Value = false;
                                dr.Cells.Add(checkCell);
                                break;
                            case 1:
                                if (!fileExtension.Equals("qif"))
                                {
                                    if (hashTableInfo["DTUSER"].ToString().Length > 14)
                                    {
                                        giveData = CommonUtilities.GetInstance().GetDateFormat(hashTableInfo["DTUSER"].ToString());
                                    }
                                    else
                                    {
                                        giveData = CommonUtilities.GetInstance().GetDateFormatforRest(hashTableInfo["DTUSER"].ToString());
                                    }
                                }
                                else
                                {
                                    if (hashTableInfo["D"].ToString().Length > 14)
                                    {
                                        giveData = CommonUtilities.GetInstance().GetDateFormat(hashTableInfo["D"].ToString());
                                    }
                                    else
                                    {
                                        giveData = CommonUtilities.GetInstance().GetDateFormatforRest(hashTableInfo["D"].ToString());
                                    }
                                }
                                textCell = new DataGridViewTextBoxCell();
                                textCell.Style = cellStyle;
                                if (giveData == null)
                                {
                                    continue;
                                }
                                if (!giveData.Equals(string.Empty))
                                {
                                    textCell.Value = giveData;
                                }
                                else
                                {
                                    textCell.Value = string.Empty;
                                }
                                dr.Cells.Add(textCell);
                                break;

                            case 2:
                                if (fileExtension.Equals("qbo"))
                                {
                                    giveData = hashTableInfo["FITID"];
                                }
                                else if (!fileExtension.Equals("qif"))
                                {
                                    giveData = hashTableInfo["FITID"];
                                }
                                else
                                {
                                    giveData = hashTableInfo["N"];
                                }

                                textCell = new DataGridViewTextBoxCell();
                                textCell.Style = cellStyle;
                                if (giveData == null)
                                {
                                    continue;
                                }
                                if (!giveData.Equals(string.Empty))
                                {
                                    textCell.Value = giveData;
                                }
                                else
                                {
                                    textCell.Value = string.Empty;
                                }
                                dr.Cells.Add(textCell);
                                break;

                            case 3:
                                if (!fileExtension.Equals("qif"))
                                {
                                    giveData = hashTableInfo["NAME"];
                                }
                                else
                                {
                                    giveData = hashTableInfo["P"];
                                }

                                textCell = new DataGridViewTextBoxCell();
                                textCell.Style = cellStyle;
                                if (giveData == null)
                                {
                                    continue;
                                }
                                if (!giveData.Equals(string.Empty))
                                {
                                    textCell.Value = giveData;
                                }
                                else
                                {
                                    textCell.Value = string.Empty;
                                }
                                dr.Cells.Add(textCell);
                                break;
                            // Drop-downs get their sources but no value, so they show blank until
                            // a keyword or the user picks one.
                            case 4:
                                comboCell = new DataGridViewComboBoxCell();
                                comboCell.DataSource = custList;
                                comboCell.Style = cellStyle;
                                dr.Cells.Add(comboCell);
                                break;
                            case 5:
                                comboCell = new DataGridViewComboBoxCell();
                                comboCell.DataSource = CommonUtilities.GetInstance().ItemList;
                                comboCell.Style = cellStyle;
                                dr.Cells.Add(comboCell);
                                break;
                            case 6:
                                comboCell = new DataGridViewComboBoxCell();
                                comboCell.DataSource = CommonUtilities.GetInstance().TaxCodeList;
                                comboCell.Style = cellStyle;
                                dr.Cells.Add(comboCell);
                                break;
                            case 7:
                                comboCell = new DataGridViewComboBoxCell();
                                comboCell.DataSource = custList;
                                comboCell.Style = cellStyle;
                                dr.Cells.Add(comboCell);
                                break;
                            case 8:
                                checkCell = new DataGridViewCheckBoxCell();
                                dr.Cells.Add(checkCell);
                                break;
                            case 9:
                                if (!fileExtension.Equals("qif"))
                                {
                                    if (CommonUtilities.GetInstance().IsImportProcess)
                                    {
                                        giveData = hashTableInfo["TRNAMT"];
                                    }
                                    else if (!string.IsNullOrEmpty(hashTableInfo["TRNAMT"].ToString()))
                                    {
                                        if (hashTableInfo["TRNAMT"].ToString().Contains("-"))
                                        {
                                            giveData = hashTableInfo["TRNAMT"].ToString().Replace("-", "");
                                        }
                                        else
                                        {
                                            giveData = hashTableInfo["TRNAMT"];
                                        }
                                    }
                                }
                                else
                                {
                                    if (CommonUtilities.GetInstance().IsImportProcess)
                                    {
                                        giveData = hashTableInfo["T"];
                                    }
                                    else if (!string.IsNullOrEmpty(hashTableInfo["T"].ToString()))
                                    {
                                        if (hashTableInfo["T"].ToString().Contains("-"))
                                        {
                                            giveData = hashTableInfo["T"].ToString().Replace("-", "");
                                        }
                                        else
                                        {
                                            giveData = hashTableInfo["T"];
                                        }
                                    }
                                }

                                textCell = new DataGridViewTextBoxCell();
                                textCell.Style = cellStyle;
                                if (giveData == null)
                                {
                                    continue;
                                }
                                if (!giveData.Equals(string.Empty))
                                {
                                    textCell.Value = giveData;
                                }
                                else
                                {
                                    textCell.Value = string.Empty;
                                }
                                dr.Cells.Add(textCell);
                                break;
                        }
                    }
                    dataGridViewPreviewCodingTemplate.Rows.Add(dr);
                }
                // Runs after the normal rows for the last transaction. Saved entries numbered
                // beyond rowCount each become a ticked row with blank date, id, name and amount.
                // With rowCount 10, entries 11 and 12 add two such rows.
                if (lastRow)
                {
                    for (int p = 0; p < valueList.Count; p++)
                    {
                        // Convert.ToInt32 throws on a non-numeric number, and the outer catch then
                        // drops the remaining extra rows.
                        if (Convert.ToInt32(valueList[p][2]) > rowCount)
                        {
                            flag = true;
                            dr = new DataGridViewRow();
                            for (int k = 0; k < 10; k++)
                            {
                                switch (k)
                                {
                                    case 0:
                                        checkCell = new DataGridViewCheckBoxCell();
                                        checkCell.Value = true;
                                        dr.Cells.Add(checkCell);
                                        break;
                                    // No file transaction backs these rows, so the text columns
                                    // are blank.
                                    case 1:
                                        textCell = new DataGridViewTextBoxCell();
                                        textCell.Style = cellStyle;
                                        textCell.Value = string.Empty;
                                        dr.Cells.Add(textCell);
                                        break;
                                    case 2:
                                        textCell = new DataGridViewTextBoxCell();
                                        textCell.Style = cellStyle;
                                        textCell.Value = string.Empty;
                                        dr.Cells.Add(textCell);
                                        break;
                                    case 3:
                                        textCell = new DataGridViewTextBoxCell();
                                        textCell.Style = cellStyle;
                                        textCell.Value = string.Empty;
                                        dr.Cells.Add(textCell);
                                        break;
                                    case 4:
                                        comboCell = new DataGridViewComboBoxCell();
                                        comboCell.DataSource = custList;
                                        comboCell.Value = valueList[p][3];
                                        comboCell.Style = cellStyle;
                                        dr.Cells.Add(comboCell);
                                        break;
                                    case 5:
                                        comboCell = new DataGridViewComboBoxCell();
                                        comboCell.DataSource = CommonUtilities.GetInstance().ItemList;
                                        comboCell.Value = valueList[p][4];
                                        comboCell.Style = cellStyle;
                                        dr.Cells.Add(comboCell);
                                        break;
                                    case 6:
                                        comboCell = new DataGridViewComboBoxCell();
                                        comboCell.DataSource = CommonUtilities.GetInstance().TaxCodeList;
                                        comboCell.Value = valueList[p][5];
                                        comboCell.Style = cellStyle;
                                        dr.Cells.Add(comboCell);
                                        break;
                                    case 7:
                                        comboCell = new DataGridViewComboBoxCell();
                                        comboCell.DataSource = custList;
                                        comboCell.Value = valueList[p][6];
                                        comboCell.Style = cellStyle;
                                        dr.Cells.Add(comboCell);
                                        break;
                                    case 8:
                                        checkCell = new DataGridViewCheckBoxCell();
                                        if (valueList[p][7].Equals("Billable"))
                                        {
                                            checkCell.Value = true;
                                        }
                                        else
                                        {
                                            checkCell.Value = false;
                                        }
                                        dr.Cells.Add(checkCell);
                                        break;
                                    case 9:
                                        textCell = new DataGridViewTextBoxCell();
                                        textCell.Style = cellStyle;
                                        textCell.Value = string.Empty;
                                        dr.Cells.Add(textCell);
                                        break;
                                }
                            }

                            dataGridViewPreviewCodingTemplate.Rows.Add(dr);
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Gathers QIF transactions whose P (payee) line contains the template name,
        /// case-insensitively. A transaction is added once for each matching line, so two P lines
        /// can add it twice. Failures end the scan but keep what was found.
        /// </summary>
        private System.Collections.ArrayList GetQIFFileMatchData(System.Collections.ArrayList qifFileData, string codingTemplateName)
        {
            System.Collections.ArrayList matchedValues = new System.Collections.ArrayList();
            try
            {
                foreach (List<string> qifData in qifFileData)
                {
                    foreach (string str in qifData)
                    {
                        // Lines come from GetQifFileData as "P~Coffee", so the code letter is
                        // checked with StartsWith and the value is the part after '~'.
                        if (str.ToLower().StartsWith("p"))
                        {
                            string[] fileData = System.Text.RegularExpressions.Regex.Split(str, "~");
                            // Example: template name "coffee" matches "P~Coffee Shop" because
                            // "coffee shop" contains "coffee".
                            if (Convert.ToString(fileData[1]).ToLower().Contains(codingTemplateName.ToLower()))
                            {
                                matchedValues.Add(qifData);
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return matchedValues;
        }

        /// <summary>
        /// Builds one ticked row of 11 cells for the QuickBooks path. Cells 1 to 3 and 9 to 10 come
        /// from the transaction table; drop-downs use custList and the shared item and tax lists
        /// with no value set, so keyword rules can fill them later.
        /// </summary>
        private void FillDataGridViewRowWithFileData(Hashtable hashTableInfo, string fileExtension)
        {
            try
            {
                dr = new DataGridViewRow();
                object giveData = null;
                // Eleven cells, one for each column 0 to 10 that FillDataGridViewHeaderData can
                // create.
                for (int k = 0; k < 11; k++)
                {
                    switch (k)
                    {
                        case 0:
                            checkCell = new DataGridViewCheckBoxCell();
                            // New rows start ticked, so they are included in Edit and in the
                            // stored table.
                            checkCell.Value = true;
                            dr.Cells.Add(checkCell);
                            break;
                        case 1:
                            if (!fileExtension.Equals("qif"))
                            {
                                // Non-QIF files take the posting date from DTPOSTED. The same
                                // length test as in the XML variant picks the date formatter.
                                if (hashTableInfo["DTPOSTED"].ToString().Length > 14)
                                {
                                    giveData = CommonUtilities.GetInstance().GetDateFormat(hashTableInfo["DTPOSTED"].ToString());
                                }
                                else
                                {
                                    giveData = CommonUtilities.GetInstance().GetDateFormatforRest(hashTableInfo["DTPOSTED"].ToString());
                                }
                            }
                            else
                            {
                                if (hashTableInfo["D"].ToString().Length > 14)
                                {
                                    giveData = CommonUtilities.GetInstance().GetDateFormat(hashTableInfo["D"].ToString());
                                }
                                else
                                {
                                    giveData = CommonUtilities.GetInstance().GetDateFormatforRest(hashTableInfo["D"].ToString());
                                }
                            }

                            textCell = new DataGridViewTextBoxCell();
                            textCell.Style = cellStyle;
                            if (giveData == null)
                            {
                                continue;
                            }
                            if (!giveData.Equals(string.Empty))
                            {
                                textCell.Value = giveData;
                            }
                            else
                            {
                                textCell.Value = string.Empty;
                            }
                            dr.Cells.Add(textCell);
                            break;

                        case 2:
                            // FITID is used for every non-QIF file; QIF supplies its N value.
                            if (fileExtension.Equals("qbo"))
                            {
                                giveData = hashTableInfo["FITID"];
                            }
                            else if (!fileExtension.Equals("qif"))
                            {
                                giveData = hashTableInfo["FITID"];
                            }
                            else
                            {
                                giveData = hashTableInfo["N"];
                            }
                            textCell = new DataGridViewTextBoxCell();
                            textCell.Style = cellStyle;
                            if (giveData == null)
                            {
                                continue;
                            }
                            if (!giveData.Equals(string.Empty))
                            {
                                textCell.Value = giveData;
                            }
                            else
                            {
                                textCell.Value = string.Empty;
                            }
                            dr.Cells.Add(textCell);
                            break;

                        case 3:
                            if (!fileExtension.Equals("qif"))
                            {
                                giveData = hashTableInfo["NAME"];
                            }
                            else
                            {
                                giveData = hashTableInfo["P"];
                            }

                            textCell = new DataGridViewTextBoxCell();
                            textCell.Style = cellStyle;
                            if (giveData == null)
                            {
                                continue;
                            }
                            if (!giveData.Equals(string.Empty))
                            {
                                textCell.Value = giveData;
                            }
                            else
                            {
                                textCell.Value = string.Empty;
                            }

                            dr.Cells.Add(textCell);
                            break;
                        // Columns 4 and 7 share custList, whose first item is "<None>".
                        case 4:
                            comboCell = new DataGridViewComboBoxCell();
                            comboCell.DataSource = custList;
                            comboCell.Style = cellStyle;
                            dr.Cells.Add(comboCell);
                            break;
                        case 5:
                            comboCell = new DataGridViewComboBoxCell();
                            comboCell.DataSource = CommonUtilities.GetInstance().ItemList;
                            comboCell.Style = cellStyle;
                            dr.Cells.Add(comboCell);
                            break;
                        case 6:
                            comboCell = new DataGridViewComboBoxCell();
                            comboCell.DataSource = CommonUtilities.GetInstance().TaxCodeList;
                            comboCell.Style = cellStyle;
                            dr.Cells.Add(comboCell);
                            break;
                        case 7:
                            comboCell = new DataGridViewComboBoxCell();
                            comboCell.DataSource = custList;
                            comboCell.Style = cellStyle;
                            dr.Cells.Add(comboCell);
                            break;
                        case 8:
                            checkCell = new DataGridViewCheckBoxCell();
                            dr.Cells.Add(checkCell);
                            break;
                        case 9:
                            if (!fileExtension.Equals("qif"))
                            {
                                // Column 9 drops the sign outside import: TRNAMT "-45.00" shows as
                                // "45.00". During import the raw text is kept.
                                if (CommonUtilities.GetInstance().IsImportProcess)
                                {
                                    giveData = hashTableInfo["TRNAMT"];
                                }
                                else if (!string.IsNullOrEmpty(hashTableInfo["TRNAMT"].ToString()))
                                {
                                    if (hashTableInfo["TRNAMT"].ToString().Contains("-"))
                                    {
                                        giveData = hashTableInfo["TRNAMT"].ToString().Replace("-", "");
                                    }
                                    else
                                    {
                                        giveData = hashTableInfo["TRNAMT"];
                                    }
                                }
                            }
                            else
                            {
                                if (CommonUtilities.GetInstance().IsImportProcess)
                                {
                                    giveData = hashTableInfo["T"];
                                }
                                else if (!string.IsNullOrEmpty(hashTableInfo["T"].ToString()))
                                {
                                    if (hashTableInfo["T"].ToString().Contains("-"))
                                    {
                                        giveData = hashTableInfo["T"].ToString().Replace("-", "");
                                    }
                                    else
                                    {
                                        giveData = hashTableInfo["T"];
                                    }
                                }
                            }

                            textCell = new DataGridViewTextBoxCell();
                            textCell.Style = cellStyle;

                            if (giveData == null)
                            {
                                continue;
                            }
                            if (!giveData.Equals(string.Empty))
                            {
                                textCell.Value = giveData;
                            }
                            else
                            {
                                textCell.Value = string.Empty;
                            }
                            dr.Cells.Add(textCell);
                            break;
                        case 10:
                            // Column 10 always keeps the amount as read, so "-45.00" stays signed
                            // in the hidden column.
                            if (!fileExtension.Equals("qif"))
                            {
                                giveData = hashTableInfo["TRNAMT"];
                            }
                            else
                            {
                                giveData = hashTableInfo["T"];
                            }

                            textCell = new DataGridViewTextBoxCell();
                            textCell.Style = cellStyle;
                            if (giveData == null)
                            {
                                continue;
                            }
                            if (!giveData.Equals(string.Empty))
                            {
                                textCell.Value = giveData;
                            }
                            else
                            {
                                textCell.Value = string.Empty;
                            }
                            dr.Cells.Add(textCell);
                            break;
                    }
                }
                // The finished row is added only if no lookup threw. A null transaction table
                // throws at the first lookup, and the catch skips the row.
                dataGridViewPreviewCodingTemplate.Rows.Add(dr);
            }
            catch
            { }
        }

        /// <summary>
        /// MYOB version of the row builder. It takes the same file fields and ticks the row, but
        /// uses the MYOB lists read at construction as drop-down sources and keeps only the last
        /// eight characters of the transaction id.
        /// </summary>
        private void FillDataGridViewRowWithFileDataMYOB(Hashtable hashTableInfo, string fileExtension)
        {
            try
            {
                dr = new DataGridViewRow();
                object giveData = null;
                for (int k = 0; k < 11; k++)
                {
                    switch (k)
                    {
                        case 0:
                            checkCell = new DataGridViewCheckBoxCell();
                            checkCell.Value = true;
                            dr.Cells.Add(checkCell);
                            break;
                        case 1:
                            if (!fileExtension.Equals("qif"))
                            {
                                if (hashTableInfo["DTPOSTED"].ToString().Length > 14)
                                {
                                    giveData = CommonUtilities.GetInstance().GetDateFormat(hashTableInfo["DTPOSTED"].ToString());
                                }
                                else
                                {
                                    giveData = CommonUtilities.GetInstance().GetDateFormatforRest(hashTableInfo["DTPOSTED"].ToString());
                                }
                            }
                            else
                            {
                                if (hashTableInfo["D"].ToString().Length > 14)
                                {
                                    giveData = CommonUtilities.GetInstance().GetDateFormat(hashTableInfo["D"].ToString());
                                }
                                else
                                {
                                    giveData = CommonUtilities.GetInstance().GetDateFormatforRest(hashTableInfo["D"].ToString());
                                }
                            }
                            textCell = new DataGridViewTextBoxCell();
                            textCell.Style = cellStyle;
                            if (giveData == null)
                            {
                                continue;
                            }
                            if (!giveData.Equals(string.Empty))
                            {
                                textCell.Value = giveData;
                            }
                            else
                            {
                                textCell.Value = string.Empty;
                            }
                            dr.Cells.Add(textCell);
                            break;

                        case 2:
                            if (fileExtension.Equals("qbo"))
                            {
                                giveData = hashTableInfo["FITID"];
                            }
                            else if (!fileExtension.Equals("qif"))
                            {
                                giveData = hashTableInfo["FITID"];
                            }
                            else
                            {
                                giveData = hashTableInfo["N"];
                            }
                            textCell = new DataGridViewTextBoxCell();
                            textCell.Style = cellStyle;
                            if (giveData == null)
                            {
                                continue;
                            }
                            if (!giveData.Equals(string.Empty))
                            {
                                string strnumber = giveData.ToString();
                                int length = strnumber.Length;
                                // Ids longer than eight characters keep their last eight:
                                // "ABC1234567890" (13 characters) becomes Substring(5), giving
                                // "34567890". Shorter ids stay whole.
                                if (length > 8)
                                {
                                    textCell.Value = strnumber.Substring(length - 8);
                                }
                                else
                                {
                                    textCell.Value = strnumber;
                                }
                            }
                            else
                            {
                                textCell.Value = string.Empty;
                            }
                            dr.Cells.Add(textCell);
                            break;

                        case 3:
                            if (!fileExtension.Equals("qif"))
                            {
                                giveData = hashTableInfo["NAME"];
                            }
                            else
                            {
                                giveData = hashTableInfo["P"];
                            }
                            textCell = new DataGridViewTextBoxCell();
                            textCell.Style = cellStyle;
                            if (giveData == null)
                            {
                                continue;
                            }
                            if (!giveData.Equals(string.Empty))
                            {
                                textCell.Value = giveData;
                            }
                            else
                            {
                                textCell.Value = string.Empty;
                            }

                            dr.Cells.Add(textCell);
                            break;
                        case 4:
                            comboCell = new DataGridViewComboBoxCell();
                            // Column 4 lists card names read at construction.
                            comboCell.DataSource = objCardNames;
                            comboCell.Style = cellStyle;
                            dr.Cells.Add(comboCell);
                            break;
                        // Column 5 uses the account-plus-item list field read at construction.
                        case 5:
                            comboCell = new DataGridViewComboBoxCell();
                            comboCell.DataSource = accountItemList;
                            comboCell.Style = cellStyle;
                            dr.Cells.Add(comboCell);
                            break;
                        // Column 6 lists the MYOB tax codes.
                        case 6:
                            comboCell = new DataGridViewComboBoxCell();
                            comboCell.DataSource = objTaxCode;
                            comboCell.Style = cellStyle;
                            dr.Cells.Add(comboCell);
                            break;
                        // Column 7 lists customer names.
                        case 7:
                            comboCell = new DataGridViewComboBoxCell();
                            comboCell.DataSource = objCustomerNames;
                            comboCell.Style = cellStyle;
                            dr.Cells.Add(comboCell);
                            break;
                        // Column 8 gets no value, and CellClick makes it read-only on the MYOB
                        // path.
                        case 8:
                            checkCell = new DataGridViewCheckBoxCell();
                            dr.Cells.Add(checkCell);
                            break;
                        case 9:
                            if (!fileExtension.Equals("qif"))
                            {
                                if (CommonUtilities.GetInstance().IsImportProcess)
                                {
                                    giveData = hashTableInfo["TRNAMT"];
                                }
                                else if (!string.IsNullOrEmpty(hashTableInfo["TRNAMT"].ToString()))
                                {
                                    if (hashTableInfo["TRNAMT"].ToString().Contains("-"))
                                    {
                                        giveData = hashTableInfo["TRNAMT"].ToString().Replace("-", "");
                                    }
                                    else
                                    {
                                        giveData = hashTableInfo["TRNAMT"];
                                    }
                                }
                            }
                            else
                            {
                                if (CommonUtilities.GetInstance().IsImportProcess)
                                {
                                    giveData = hashTableInfo["T"];
                                }
                                else if (!string.IsNullOrEmpty(hashTableInfo["T"].ToString()))
                                {
                                    if (hashTableInfo["T"].ToString().Contains("-"))
                                    {
                                        giveData = hashTableInfo["T"].ToString().Replace("-", "");
                                    }
                                    else
                                    {
                                        giveData = hashTableInfo["T"];
                                    }
                                }
                            }
                            textCell = new DataGridViewTextBoxCell();
                            textCell.Style = cellStyle;
                            if (giveData == null)
                            {
                                continue;
                            }
                            if (!giveData.Equals(string.Empty))
                            {
                                textCell.Value = giveData;
                            }
                            else
                            {
                                textCell.Value = string.Empty;
                            }
                            dr.Cells.Add(textCell);
                            break;
                        case 10:
                            if (!fileExtension.Equals("qif"))
                            {
                                giveData = hashTableInfo["TRNAMT"];
                            }
                            else
                            {
                                giveData = hashTableInfo["T"];
                            }
                            textCell = new DataGridViewTextBoxCell();
                            textCell.Style = cellStyle;
                            if (giveData == null)
                            {
                                continue;
                            }
                            if (!giveData.Equals(string.Empty))
                            {
                                textCell.Value = giveData;
                            }
                            else
                            {
                                textCell.Value = string.Empty;
                            }
                            dr.Cells.Add(textCell);
                            break;
                    }
                }
                dataGridViewPreviewCodingTemplate.Rows.Add(dr);
            }
            catch
            { }
        }

        /// <summary>
        /// Gathers transaction lists holding a line that starts with "NAME" (case-sensitive) whose
        /// text after '~' contains the template name, case-insensitively. The input is shaped like
        /// GetQBOFileData output, "NAME~Coffee". Any exception gives null rather than a partial
        /// list.
        /// </summary>
        private System.Collections.ArrayList GetQBOFileMatchData(System.Collections.ArrayList qboDataList, string codingTemplateName)
        {
            System.Collections.ArrayList matchedValues = new System.Collections.ArrayList();
            try
            {
                foreach (List<string> strQBO in qboDataList)
                {
                    foreach (string str in strQBO)
                    {
                        // A line such as "NAME~Coffee" is split on '~', and index 1 holds the
                        // value.
                        if (str.StartsWith("NAME"))
                        {
                            string[] fileData = System.Text.RegularExpressions.Regex.Split(str, "~");
                            if (Convert.ToString(fileData[1]).ToLower().Contains(codingTemplateName.ToLower()))
                            {
                                matchedValues.Add(strQBO);
                            }
                        }
                    }
                }
                return matchedValues;
            }
            catch
            {
                // Unlike the QIF matcher, a failure here returns null rather than the matches
                // found so far.
                return null;
            }
        }

        /// <summary>
        /// Adds one column per header entry with a fixed type per position: check boxes at 0 and 8,
        /// text at 1 to 3 and 9, drop-downs at 4 to 7, and a hidden read-only text column at 10.
        /// Entries past index 10 get no column.
        /// </summary>
        private void FillDataGridViewHeaderData(string[] headerRow)
        {
            try
            {
                // The header array supplies only the titles; the column types come from the
                // position.
                for (int k = 0; k < headerRow.Length; k++)
                {
                    switch (k)
                    {
                        case 0:
                            checkColumn = new DataGridViewCheckBoxColumn();
                            checkColumn.HeaderText = headerRow[k].ToString();
                            checkColumn.FlatStyle = FlatStyle.Standard;
                            dataGridViewPreviewCodingTemplate.Columns.Add(checkColumn);
                            break;
                        case 1:
                            textColumn = new DataGridViewTextBoxColumn();
                            textColumn.HeaderText = headerRow[k].ToString();
                            dataGridViewPreviewCodingTemplate.Columns.Add(textColumn);
                            break;
                        case 2:
                            textColumn = new DataGridViewTextBoxColumn();
                            textColumn.HeaderText = headerRow[k].ToString();
                            dataGridViewPreviewCodingTemplate.Columns.Add(textColumn);
                            break;
                        case 3:
                            textColumn = new DataGridViewTextBoxColumn();
                            textColumn.HeaderText = headerRow[k].ToString();
                            dataGridViewPreviewCodingTemplate.Columns.Add(textColumn);
                            break;
                        case 4:
                            comboColumn = new DataGridViewComboBoxColumn();
                            comboColumn.HeaderText = headerRow[k].ToString();
                            // Drop-down lists open 160 pixels wide while the column starts at 90.
                            // Fill auto-size mode can still change the column width.
                            comboColumn.DropDownWidth = 160;
                            comboColumn.Width = 90;
                            comboColumn.FlatStyle = FlatStyle.Standard;
                            dataGridViewPreviewCodingTemplate.Columns.Add(comboColumn);
                            break;
                        case 5:
                            comboColumn = new DataGridViewComboBoxColumn();
                            comboColumn.HeaderText = headerRow[k].ToString();
                            comboColumn.DropDownWidth = 160;
                            comboColumn.Width = 90;
                            comboColumn.FlatStyle = FlatStyle.Standard;
                            dataGridViewPreviewCodingTemplate.Columns.Add(comboColumn);
                            break;
                        case 6:
                            comboColumn = new DataGridViewComboBoxColumn();
                            comboColumn.HeaderText = headerRow[k].ToString();
                            comboColumn.DropDownWidth = 160;
                            comboColumn.Width = 90;
                            comboColumn.FlatStyle = FlatStyle.Standard;
                            dataGridViewPreviewCodingTemplate.Columns.Add(comboColumn);
                            break;
                        case 7:
                            comboColumn = new DataGridViewComboBoxColumn();
                            comboColumn.HeaderText = headerRow[k].ToString();
                            comboColumn.DropDownWidth = 160;
                            comboColumn.Width = 90;
                            comboColumn.FlatStyle = FlatStyle.Standard;
                            dataGridViewPreviewCodingTemplate.Columns.Add(comboColumn);
                            break;
                        case 8:
                            checkColumn = new DataGridViewCheckBoxColumn();
                            checkColumn.HeaderText = headerRow[k].ToString();
                            checkColumn.FlatStyle = FlatStyle.Standard;
                            dataGridViewPreviewCodingTemplate.Columns.Add(checkColumn);
                            break;
                        case 9:
                            textColumn = new DataGridViewTextBoxColumn();
                            textColumn.HeaderText = headerRow[k].ToString();
                            dataGridViewPreviewCodingTemplate.Columns.Add(textColumn);
                            break;
                        case 10:
                            textColumn = new DataGridViewTextBoxColumn();
                            textColumn.HeaderText = headerRow[k].ToString();
                            // Column 10 holds the signed amount out of sight and cannot be edited.
                            textColumn.ReadOnly = true;
                            textColumn.Visible = false;
                            dataGridViewPreviewCodingTemplate.Columns.Add(textColumn);
                            break;
                    }
                }
                // Sorting is turned off for one column per header entry. A header longer than 11
                // entries makes Columns[i] throw, and the empty catch hides it.
                for (int i = 0; i < headerRow.Length; i++)
                {
                    dataGridViewPreviewCodingTemplate.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Gathers transactions whose "&lt;NAME&gt;" line contains the template name,
        /// case-insensitively; any failure gives null. Example: "&lt;NAME&gt;Coffee Shop" splits on
        /// '&gt;' into "&lt;NAME" and "Coffee Shop", and "coffee shop" contains "coffee".
        /// </summary>
        private System.Collections.ArrayList GetMatchListOfData(System.Collections.ArrayList fileData, string codingTemplateName)
        {
            System.Collections.ArrayList matchedValues = new System.Collections.ArrayList();
            try
            {
                foreach (List<string> strMatch in fileData)
                {
                    foreach (string str in strMatch)
                    {
                        if (str.Contains("<NAME>"))
                        {
                            string[] fileData1 = System.Text.RegularExpressions.Regex.Split(str, ">");
                            // With the closing tag on the same line, "<NAME>Coffee</NAME>" gives
                            // index 1 as "Coffee</NAME", which still works for a contains test.
                            if (Convert.ToString(fileData1[1]).ToLower().Contains(codingTemplateName.ToLower()))
                            {
                                matchedValues.Add(strMatch);
                            }
                        }
                    }
                }
                return matchedValues;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Turns one transaction's lines into a Hashtable of key to value. Tag parsing is used for
        /// OFX, QFX and QBO, '~' splitting for QIF, and any other extension gives an empty table.
        /// Each key from typeOfDataForFile that the file lacks is added with an empty string.
        /// </summary>
        private Hashtable GetDataInKeyValueFormat(List<string> dataList, string[] typeOfDataForFile)
        {
            try
            {
                Hashtable keyValueData = new Hashtable();
                // The extension is read again from the shared instance, not passed in, so it must
                // match the file being parsed.
                if (CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("ofx") || CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("qfx") || CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("qbo") || flagQBO.Equals(true))
                {
                    foreach (String data in dataList)
                    {
                        if (!string.IsNullOrEmpty(data))
                        {
                            // Every "<" is dropped and the rest is split on ">". So
                            // "<TRNAMT>-45.00" gives key TRNAMT and value "-45.00". When the
                            // closing tag is on the same line, "<NAME>Coffee</NAME>" becomes
                            // "NAME>Coffee/NAME>", and the closing-tag cut below keeps "Coffee".
                            string dataString = data.Replace("<", "").Trim();
                            string[] strdata = System.Text.RegularExpressions.Regex.Split(dataString, ">");
                            // Skips the block's own "<STMTTRN>" and "</STMTTRN>" lines, which
                            // become keys "STMTTRN" and "/STMTTRN" after the '<' is removed.
                            if (!strdata[0].Contains("STMTTRN"))
                            {
                                // A value that ends with its own closing tag has that tag cut
                                // off, so "Coffee/NAME" is stored as "Coffee" and "A/B" stays whole.
                                if (strdata[1].EndsWith("/" + strdata[0]))
                                {
                                    string[] strValue = new string[] { strdata[1].Substring(0, strdata[1].Length - strdata[0].Length - 1) };
                                    // Hashtable.Add throws on a key seen twice in one transaction.
                                    // The catch then returns null for the whole transaction.
                                    keyValueData.Add(strdata[0], strValue[0]);
                                }
                                else
                                {
                                    // A line without '>' has no index 1, so it throws and the
                                    // transaction gives null.
                                    keyValueData.Add(strdata[0], strdata[1]);
                                }
                            }
                        }
                    }

                    // Padding makes a lookup of any listed key return "" instead of null, so the
                    // fill methods can call ToString on those keys.
                    foreach (string str in typeOfDataForFile)
                    {
                        if (!keyValueData.Contains(str))
                        {
                            keyValueData.Add(str, string.Empty);
                        }
                    }
                }
                else if (!CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("qbo"))
                {
                    // Only "qif" is parsed in this branch; other extensions return the empty
                    // table.
                    if (CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("qif"))
                    {
                        foreach (String data in dataList)
                        {
                            // The line is split on every "~", so a QIF value that holds "~" keeps
                            // only the part before it. If a code letter appears twice in one
                            // transaction, such as several split lines, the first value is kept.
                            string[] strdata = System.Text.RegularExpressions.Regex.Split(data, "~");
                            if (!keyValueData.Contains(strdata[0]))
                            {
                                // Index 1 always exists, because GetQifFileData inserts '~' after
                                // each code letter.
                                keyValueData.Add(strdata[0], strdata[1]);
                            }
                        }

                        // Missing QIF letters, such as N for a transaction with no number, become
                        // empty strings.
                        foreach (string str in typeOfDataForFile)
                        {
                            if (!keyValueData.Contains(str))
                            {
                                keyValueData.Add(str, string.Empty);
                            }
                        }
                    }
                }
                return keyValueData;
            }
            catch
            {
                // On a null result the fill methods throw at their first lookup inside their own
                // try, so that transaction adds no row.
                return null;
            }
        }

        /// <summary>
        /// Reads a QIF file into one list per transaction. Blank lines and "!" header lines are
        /// skipped, "^" closes the current transaction, and each other line is stored as its first
        /// character, '~', then the rest.
        /// </summary>
        private System.Collections.ArrayList GetQifFileData(string fileName)
        {
            System.Collections.ArrayList dataList = new System.Collections.ArrayList();
            try
            {
                // The whole file is read at once; a read failure is caught and gives null.
                string[] singleRow = System.IO.File.ReadAllLines(fileName);
                List<string> rowData = null;
                Boolean isEndOfTransaction = true;
                foreach (string str in singleRow)
                {
                    // Header lines such as a "!"-prefixed account type line are skipped, so they
                    // never join a transaction.
                    if (!string.IsNullOrEmpty(str.Trim()) && !str.Trim().StartsWith("!"))
                    {
                        if (!str.Trim().StartsWith("^"))
                        {
                            // The first data line after a "^", or at the start of the file, opens
                            // a new list.
                            if (isEndOfTransaction.Equals(true))
                            {
                                rowData = new List<string>();
                            }
                            isEndOfTransaction = false;
                            string fileData = string.Empty;
                            // "T-45.00" becomes "T~-45.00" and "PCoffee" becomes "P~Coffee". The
                            // split uses the untrimmed line, so its first character is the code
                            // letter only when the line has no leading spaces.
                            fileData = str.Substring(0, 1) + "~" + str.Substring(1);
                            rowData.Add(fileData);
                        }
                        else
                        {
                            // The list is added only on "^", so lines after the last "^" are not
                            // returned.
                            isEndOfTransaction = true;
                            dataList.Add(rowData);
                        }
                    }
                }
                return dataList;
            }
            catch
            {
                dataList = null;
                return dataList;
            }
        }

        /// <summary>
        /// Turns XML nodes into lists of "ChildName~InnerText" strings, one list per node, giving
        /// the shape GetQBOFileMatchData reads. Any exception gives null.
        /// </summary>
        private System.Collections.ArrayList GetQBOFileData(System.Xml.XmlNodeList dataList)
        {
            System.Collections.ArrayList dataListValues = new System.Collections.ArrayList();
            try
            {
                List<string> rowValues = null;
                foreach (XmlNode node in dataList)
                {
                    rowValues = new List<string>();
                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        // InnerText joins all text under a child, so a nested child gives its
                        // combined text. A '~' inside the text ends up in the split parts later.
                        rowValues.Add(node.ChildNodes[i].Name + "~" + node.ChildNodes[i].InnerText);
                    }
                    dataListValues.Add(rowValues);
                }
                return dataListValues;
            }
            catch
            {
                dataListValues = null;
                return dataListValues;
            }
        }

        /// <summary>
        /// Wraps the file's "&lt;OFX&gt;" line in a "QBO" root element and saves it as an XML file
        /// named by the current tick count, returning the path. The path is returned whether or not
        /// the save worked.
        /// </summary>
        private string CreateXMLForQBO(string fileName)
        {
            // This read is outside any try, so a missing file throws to the caller.
            string[] allRows = System.IO.File.ReadAllLines(fileName);
            string newData = string.Empty;
            try
            {
                foreach (string strData in allRows)
                {
                    // Only lines that start with "<OFX>" are used; with several, the last one
                    // wins. With none, the QBO element stays empty.
                    if (strData.StartsWith("<OFX>"))
                    {
                        newData = strData;
                    }
                }
            }
            catch
            {

            }
            string newFilePath = string.Empty;
            // The tick count makes a new name on each call, and the file goes under the
            // application's startup folder.
            newFilePath = Application.StartupPath + "\\" + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // The path changes only if it contains "Program Files". For example, "C:\Program
                // Files\App\1.xml" becomes "C:\Users\Public\Documents\App\1.xml" when OSName lacks
                // "XP".
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    newFilePath = newFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    newFilePath = newFilePath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {

            }
            try
            {
                XmlDocument newXMLDoc = new XmlDocument();
                // The declaration names ISO-8859-1, and XmlDocument.Save writes in the encoding
                // its declaration names.
                newXMLDoc.AppendChild(newXMLDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
                XmlElement newEle = newXMLDoc.CreateElement("QBO");
                newXMLDoc.AppendChild(newEle);
                // InnerXml parses the line as XML, so SGML-style OFX with unclosed tags throws
                // here. The catch then leaves nothing saved.
                newEle.InnerXml = newData;
                newXMLDoc.Save(newFilePath);
            }
            catch
            {

            }
            return newFilePath;
        }

        //Get file Data for Checking matched Template
        private System.Collections.ArrayList GetListsOfFileData(string fileName)
        {
            // Reads OFX or QFX line by line into one list of trimmed lines per block. A block
            // starts at "<STMTTRN>" or "<CCSTMTRS>" and ends at "</STMTTRN>". Example:
            // "<STMTTRN>", "<TRNAMT>-45.00", "<NAME>Coffee", "</STMTTRN>" give one list of those
            // four lines.
            System.Collections.ArrayList dataList = new System.Collections.ArrayList();
            try
            {
                string[] singleRow = System.IO.File.ReadAllLines(fileName);
                // isEndOfTransaction is true while lines are being collected, and it starts false
                // before the first block.
                bool isEndOfTransaction = false;
                List<string> rowData = null;
                for (int i = 0; i < singleRow.Length; i++)
                {
                    if (!string.IsNullOrEmpty(singleRow[i]))
                    {
                        // Once collecting, every line except "</STMTTRN>" is added. That includes
                        // whitespace-only lines, which become "" and are skipped later by
                        // GetDataInKeyValueFormat.
                        if ((singleRow[i].Trim().Equals("<STMTTRN>") || singleRow[i].Trim().Equals("<CCSTMTRS>") || isEndOfTransaction.Equals(true)) && !singleRow[i].Trim().Equals("</STMTTRN>"))
                        {
                            // A new list starts only when not already collecting, so all lines up
                            // to the closing tag share one list.
                            if (isEndOfTransaction.Equals(false))
                            {
                                rowData = new List<string>();
                            }
                            isEndOfTransaction = true;
                            rowData.Add(System.Convert.ToString(singleRow[i]).Trim());
                        }
                        else if (singleRow[i].Trim().Equals("</STMTTRN>") || (singleRow[i].Trim().Equals("</CCSTMTRS>") && isEndOfTransaction.Equals(true)))
                        {
                            // The closing tag is kept in the list and then the list is stored.
                            // Lines outside any block are ignored.
                            isEndOfTransaction = false;
                            rowData.Add(System.Convert.ToString(singleRow[i]).Trim());
                            dataList.Add(rowData);
                        }
                    }
                }
                return dataList;
            }
            catch
            {
                dataList = null;
                return dataList;
            }
        }

        //Get QBO file Data for Checking matched Template
        private System.Collections.ArrayList GetListsOfQBOFileData(string fileName)
        {
            // Like GetListsOfFileData, but also handles a QBO file whose OFX body is on one line.
            // That line is cut into "<STMTTRN>" blocks, and each block is split back into
            // "<"-prefixed pieces. It uses the instance fields data, subStr, val, startIndex and
            // endIndex as scratch, so it must not run twice at once.
            System.Collections.ArrayList dataList = new System.Collections.ArrayList();
            try
            {
                string[] singleRow = System.IO.File.ReadAllLines(fileName);
                bool isEndOfTransaction = false;
                List<string> rowData = new List<string>();
                for (int forCheck = 0; forCheck < singleRow.Length; forCheck++)
                {
                    if (!string.IsNullOrEmpty(singleRow[forCheck]))
                    {
                        data = singleRow[forCheck].ToString();
                        // Only lines containing "<OFX>" are searched for inline blocks; all other
                        // lines take the line-by-line path below.
                        if (data.Contains("<OFX>"))
                        {
                            if (data.Contains("<STMTTRN>"))
                            {
                                startIndex = data.IndexOf("<STMTTRN>");
                                endIndex = data.IndexOf("</STMTTRN>");
                                // A "<STMTTRN>" at index 0 of the line is not taken by this test.
                                // The loop below accepts any index from 0 up.
                                if (startIndex > 0)
                                {
                                    // Ten is the length of "</STMTTRN>", so the span ends just
                                    // after the closing tag. With startIndex 20 and endIndex 45
                                    // the span runs 35 characters, from 20 to 54.
                                    subStr = data.Substring(startIndex, ((endIndex - startIndex) + 10));
                                    for (bool condition = true; condition; )
                                    {
                                        rowData = new List<string>();
                                        val = new string[500];
                                        // Example: "<STMTTRN><TRNAMT>-45.00<NAME>Coffee</STMTTRN>"
                                        // splits into "", "STMTTRN>", "TRNAMT>-45.00",
                                        // "NAME>Coffee" and "/STMTTRN>". Index 0 is skipped,
                                        // giving "<STMTTRN>", "<TRNAMT>-45.00", "<NAME>Coffee" and
                                        // "</STMTTRN>".
                                        val = subStr.Split('<');

                                        // Each piece is trimmed before '<' is put back, so spaces
                                        // between tags are dropped.
                                        for (int k = 1; k < val.Length; k++)
                                        {
                                            rowData.Add("<" + val[k].Trim().ToString());
                                        }
                                        dataList.Add(rowData);
                                        // Removing the block just read lets the next IndexOf find
                                        // the following block. The loop breaks when no "<STMTTRN>"
                                        // is left.
                                        data = data.Remove(startIndex, ((endIndex - startIndex) + 10));
                                        startIndex = data.IndexOf("<STMTTRN>");
                                        endIndex = data.IndexOf("</STMTTRN>");
                                        if (startIndex > -1)
                                        {
                                            subStr = data.Substring(startIndex, ((endIndex - startIndex) + 10));
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            else if ((singleRow[forCheck].Trim().Equals("<STMTTRN>") || singleRow[forCheck].Trim().Equals("<CCSTMTRS>") || isEndOfTransaction.Equals(true)) && !singleRow[forCheck].Trim().Equals("</STMTTRN>"))
                            {
                                if (isEndOfTransaction.Equals(false))
                                {
                                    rowData = new List<string>();
                                }
                                isEndOfTransaction = true;
                                rowData.Add(System.Convert.ToString(singleRow[forCheck]).Trim());
                            }
                            else if (singleRow[forCheck].Trim().Equals("</STMTTRN>") || (singleRow[forCheck].Trim().Equals("</CCSTMTRS>") && isEndOfTransaction.Equals(true)))
                            {
                                isEndOfTransaction = false;
                                rowData.Add(System.Convert.ToString(singleRow[forCheck]).Trim());
                                dataList.Add(rowData);
                            }
                        }
                        else
                        {
                            // Lines without "<OFX>" go through the same start-and-end-tag state
                            // machine as GetListsOfFileData.
                            if ((singleRow[forCheck].Trim().Equals("<STMTTRN>") || singleRow[forCheck].Trim().Equals("<CCSTMTRS>") || isEndOfTransaction.Equals(true)) && !singleRow[forCheck].Trim().Equals("</STMTTRN>"))
                            {
                                if (isEndOfTransaction.Equals(false))
                                {
                                    rowData = new List<string>();
                                }
                                isEndOfTransaction = true;
                                rowData.Add(System.Convert.ToString(singleRow[forCheck]).Trim());
                            }
                            else if (singleRow[forCheck].Trim().Equals("</STMTTRN>") || (singleRow[forCheck].Trim().Equals("</CCSTMTRS>") && isEndOfTransaction.Equals(true)))
                            {
                                isEndOfTransaction = false;
                                rowData.Add(System.Convert.ToString(singleRow[forCheck]).Trim());
                                dataList.Add(rowData);
                            }
                        }
                    }
                }
                return dataList;
            }
            catch
            {
                dataList = null;
                return dataList;
            }
        }

        /// <summary>
        /// Validates the newly chosen template and records it. When selectionFlag is true, it
        /// rebuilds the grid from the browsed file with that template and enables Edit only if rows
        /// were produced.
        /// </summary>
        private void comboBoxPreviewCodingTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Index -1 comes from clearing the selection, including the reset below, and is
                // ignored.
                if (comboBoxPreviewCodingTemplate.SelectedIndex > -1)
                {
                    // Validation runs on a new CommonUtilities object, not the shared GetInstance
                    // one. Only that object's ConnectedSoftware is set for the check.
                    CommonUtilities settingsCommonChild = new CommonUtilities();
                    if (ConnectedSoft == "QuickBooks")
                    {
                        settingsCommonChild.ConnectedSoftware = "QuickBooks";
                    }
                    else if (ConnectedSoft == "MYOB")
                    {
                        settingsCommonChild.ConnectedSoftware = "MYOB";
                    }
                    // The selected item's text is checked with ValidateCodingTemplate, and only a
                    // valid template is stored as CodingTemplateName.
                    bool isValidTemplate = settingsCommonChild.ValidateCodingTemplate(comboBoxPreviewCodingTemplate.SelectedItem.ToString());
                    if (isValidTemplate)
                    {
                        CommonUtilities.GetInstance().CodingTemplateName = comboBoxPreviewCodingTemplate.SelectedItem.ToString();
                    }
                    else
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG0138"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Clearing the selection re-enters this handler with index -1, which does
                        // nothing. The grid is then emptied.
                        comboBoxPreviewCodingTemplate.SelectedIndex = -1;
                        dataGridViewPreviewCodingTemplate.Rows.Clear();
                        return;
                    }
                    // False during a first build by CreateDatasetForCodingTemplatePreview, so only
                    // the validation above runs.
                    if (selectionFlag)
                    {
                        DataGridView dataGridViewCodingTemplatePreview = new DataGridView();
                        string templateName = string.Empty;
                        templateName = comboBoxPreviewCodingTemplate.SelectedItem.ToString();
                        CommonUtilities.GetInstance().SelectedCodingTemplate = templateName;
                        // Rows are cleared before the rebuild; the columns stay because true is
                        // passed below.
                        dataGridViewPreviewCodingTemplate.Rows.Clear();
                        // Passing true keeps the existing columns and leaves selectionFlag true.
                        // This method returns this same grid, so the count checked next is the
                        // number of rows just added.
                        dataGridViewCodingTemplatePreview = CreateDatasetForCodingTemplatePreview(CommonUtilities.GetInstance().BrowseFileName, templateName, true);
                        if (!dataGridViewCodingTemplatePreview.Rows.Count.Equals(0))
                        {
                            // The grid is its own returned object, so this sets its DataSource to
                            // the value it already has.
                            dataGridViewPreviewCodingTemplate.DataSource = dataGridViewCodingTemplatePreview.DataSource;
                            buttonPreviewEdit.Enabled = true;
                            dataGridViewPreviewCodingTemplate.Refresh();
                            // A fresh build clears the stored table, so a table from a previous
                            // template is not reused.
                            CommonUtilities.GetInstance().StatementDataTable = null;
                        }
                        else
                        {
                            // With no rows there is nothing to edit, so Edit is disabled and a
                            // warning is shown.
                            buttonPreviewEdit.Enabled = false;
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG0135"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            dataGridViewPreviewCodingTemplate.DataSource = dataGridViewCodingTemplatePreview.DataSource;
                            dataGridViewPreviewCodingTemplate.Refresh();
                        }
                    }
                    // Any valid selection leaves selectionFlag true, so later user picks rebuild
                    // the grid.
                    selectionFlag = true;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Rebuilds the grid from a DataTable in the shape GetDataTable makes. Each row supplies 11
        /// values for columns 0 to 10: check boxes from "True", text as stored, and drop-down
        /// values only when non-empty. A row with fewer values or another failure is skipped alone.
        /// </summary>
        public void CreateDataForExistingDataTable(DataTable dt, string codingTemplateName)
        {
            try
            {
                string[] headerRow = CommonUtilities.GetInstance().HeaderForCodingTemplate;
                cellStyle.Font = new System.Drawing.Font(new System.Drawing.FontFamily("Verdana"), 8.25f);
                cellStyle.ForeColor = Color.Black;
                // Columns are added here, so this is meant for a grid that has no columns yet.
                FillDataGridViewHeaderData(headerRow);

                // Selecting the template can run the combo handler, which may rebuild rows from
                // the file. The Clear on the next line removes those before the table rows are
                // added.
                comboBoxPreviewCodingTemplate.SelectedItem = codingTemplateName;
                dataGridViewPreviewCodingTemplate.Rows.Clear();
                if (ConnectedSoft == "QuickBooks")
                {
                    // On the QuickBooks path the drop-downs use custList and the shared item and
                    // tax lists, the same sources as a fresh build.
                    for (int matchCount = 0; matchCount < dt.Rows.Count; matchCount++)
                    {
                        // Each row has its own try, so one bad row is skipped and the rest still
                        // load.
                        try
                        {
                            dr = new DataGridViewRow();
                            for (int k = 0; k < 11; k++)
                            {
                                switch (k)
                                {
                                    case 0:
                                        checkCell = new DataGridViewCheckBoxCell();
                                        // GetDataTable stored check boxes as "True" or "False"
                                        // text, so only the exact string "True" ticks the box.
                                        if (dt.Rows[matchCount].ItemArray[k].Equals("True"))
                                        {
                                            checkCell.Value = true;
                                            dr.Cells.Add(checkCell);
                                        }
                                        else
                                        {
                                            checkCell.Value = false;
                                            dr.Cells.Add(checkCell);
                                        }
                                        break;
                                    case 1:
                                        textCell = new DataGridViewTextBoxCell();
                                        textCell.Style = cellStyle;
                                        textCell.Value = dt.Rows[matchCount].ItemArray[k];
                                        dr.Cells.Add(textCell);
                                        break;
                                    case 2:
                                        textCell = new DataGridViewTextBoxCell();
                                        textCell.Style = cellStyle;
                                        textCell.Value = dt.Rows[matchCount].ItemArray[k];
                                        dr.Cells.Add(textCell);
                                        break;
                                    case 3:
                                        textCell = new DataGridViewTextBoxCell();
                                        textCell.Style = cellStyle;
                                        textCell.Value = dt.Rows[matchCount].ItemArray[k];
                                        dr.Cells.Add(textCell);
                                        break;
                                    case 4:
                                        comboCell = new DataGridViewComboBoxCell();
                                        comboCell.DataSource = custList;
                                        // Empty values, including former "<None>" choices stored
                                        // as "", leave the drop-down unset and blank.
                                        if (!string.IsNullOrEmpty(dt.Rows[matchCount].ItemArray[k].ToString()))
                                        {
                                            comboCell.Value = dt.Rows[matchCount].ItemArray[k].ToString();
                                        }
                                        comboCell.Style = cellStyle;
                                        dr.Cells.Add(comboCell);
                                        break;
                                    case 5:
                                        comboCell = new DataGridViewComboBoxCell();
                                        comboCell.DataSource = CommonUtilities.GetInstance().ItemList;
                                        if (!string.IsNullOrEmpty(dt.Rows[matchCount].ItemArray[k].ToString()))
                                        {
                                            comboCell.Value = dt.Rows[matchCount].ItemArray[k].ToString();
                                        }
                                        comboCell.Style = cellStyle;
                                        dr.Cells.Add(comboCell);
                                        break;
                                    case 6:
                                        comboCell = new DataGridViewComboBoxCell();
                                        comboCell.DataSource = CommonUtilities.GetInstance().TaxCodeList;
                                        if (!string.IsNullOrEmpty(dt.Rows[matchCount].ItemArray[k].ToString()))
                                        {
                                            comboCell.Value = dt.Rows[matchCount].ItemArray[k].ToString();
                                        }
                                        comboCell.Style = cellStyle;
                                        dr.Cells.Add(comboCell);
                                        break;
                                    case 7:
                                        comboCell = new DataGridViewComboBoxCell();
                                        comboCell.DataSource = custList;
                                        if (!string.IsNullOrEmpty(dt.Rows[matchCount].ItemArray[k].ToString()))
                                        {
                                            comboCell.Value = dt.Rows[matchCount].ItemArray[k].ToString();
                                        }
                                        comboCell.Style = cellStyle;
                                        dr.Cells.Add(comboCell);
                                        break;
                                    case 8:
                                        checkCell = new DataGridViewCheckBoxCell();
                                        if (dt.Rows[matchCount].ItemArray[k].Equals("True"))
                                        {
                                            checkCell.Value = true;
                                            dr.Cells.Add(checkCell);
                                        }
                                        else
                                        {
                                            checkCell.Value = false;
                                            dr.Cells.Add(checkCell);
                                        }
                                        break;
                                    case 9:
                                        textCell = new DataGridViewTextBoxCell();
                                        textCell.Style = cellStyle;
                                        textCell.Value = dt.Rows[matchCount].ItemArray[k];
                                        dr.Cells.Add(textCell);
                                        break;
                                    case 10:
                                        textCell = new DataGridViewTextBoxCell();
                                        textCell.Style = cellStyle;
                                        // Column 10 gets back the signed amount that was stored.
                                        textCell.Value = dt.Rows[matchCount].ItemArray[k];
                                        dr.Cells.Add(textCell);
                                        break;
                                }
                            }
                            dataGridViewPreviewCodingTemplate.Rows.Add(dr);
                        }
                        catch
                        { }
                    }
                }
                else if (ConnectedSoft == "MYOB")
                {
                    // The MYOB path uses the lists read at construction as drop-down sources,
                    // matching FillDataGridViewRowWithFileDataMYOB.
                    for (int matchCount = 0; matchCount < dt.Rows.Count; matchCount++)
                    {
                        try
                        {
                            dr = new DataGridViewRow();
                            for (int k = 0; k < 11; k++)
                            {
                                switch (k)
                                {
                                    case 0:
                                        checkCell = new DataGridViewCheckBoxCell();
                                        if (dt.Rows[matchCount].ItemArray[k].Equals("True"))
                                        {
                                            checkCell.Value = true;
                                            dr.Cells.Add(checkCell);
                                        }
                                        else
                                        {
                                            checkCell.Value = false;
                                            dr.Cells.Add(checkCell);
                                        }
                                        break;
                                    case 1:
                                        textCell = new DataGridViewTextBoxCell();
                                        textCell.Style = cellStyle;
                                        textCell.Value = dt.Rows[matchCount].ItemArray[k];
                                        dr.Cells.Add(textCell);
                                        break;
                                    case 2:
                                        textCell = new DataGridViewTextBoxCell();
                                        textCell.Style = cellStyle;
                                        textCell.Value = dt.Rows[matchCount].ItemArray[k];
                                        dr.Cells.Add(textCell);
                                        break;
                                    case 3:
                                        textCell = new DataGridViewTextBoxCell();
                                        textCell.Style = cellStyle;
                                        textCell.Value = dt.Rows[matchCount].ItemArray[k];
                                        dr.Cells.Add(textCell);
                                        break;
                                    case 4:
                                        comboCell = new DataGridViewComboBoxCell();
                                        // Card names feed column 4, as in the MYOB row builder.
                                        comboCell.DataSource = objCardNames;
                                        if (!string.IsNullOrEmpty(dt.Rows[matchCount].ItemArray[k].ToString()))
                                        {
                                            comboCell.Value = dt.Rows[matchCount].ItemArray[k].ToString();
                                        }
                                        comboCell.Style = cellStyle;
                                        dr.Cells.Add(comboCell);
                                        break;
                                    case 5:
                                        comboCell = new DataGridViewComboBoxCell();
                                        comboCell.DataSource = accountItemList;
                                        if (!string.IsNullOrEmpty(dt.Rows[matchCount].ItemArray[k].ToString()))
                                        {
                                            comboCell.Value = dt.Rows[matchCount].ItemArray[k].ToString();
                                        }
                                        comboCell.Style = cellStyle;
                                        dr.Cells.Add(comboCell);
                                        break;
                                    case 6:
                                        comboCell = new DataGridViewComboBoxCell();
                                        comboCell.DataSource = objTaxCode;
                                        if (!string.IsNullOrEmpty(dt.Rows[matchCount].ItemArray[k].ToString()))
                                        {
                                            comboCell.Value = dt.Rows[matchCount].ItemArray[k].ToString();
                                        }
                                        comboCell.Style = cellStyle;
                                        dr.Cells.Add(comboCell);
                                        break;
                                    case 7:
                                        comboCell = new DataGridViewComboBoxCell();
                                        comboCell.DataSource = objCustomerNames;
                                        if (!string.IsNullOrEmpty(dt.Rows[matchCount].ItemArray[k].ToString()))
                                        {
                                            comboCell.Value = dt.Rows[matchCount].ItemArray[k].ToString();
                                        }
                                        comboCell.Style = cellStyle;
                                        dr.Cells.Add(comboCell);
                                        break;
                                    case 8:
                                        checkCell = new DataGridViewCheckBoxCell();
                                        if (dt.Rows[matchCount].ItemArray[k].Equals("True"))
                                        {
                                            checkCell.Value = true;
                                            dr.Cells.Add(checkCell);
                                        }
                                        else
                                        {
                                            checkCell.Value = false;
                                            dr.Cells.Add(checkCell);
                                        }
                                        break;
                                    case 9:
                                        textCell = new DataGridViewTextBoxCell();
                                        textCell.Style = cellStyle;
                                        textCell.Value = dt.Rows[matchCount].ItemArray[k];
                                        dr.Cells.Add(textCell);
                                        break;
                                    case 10:
                                        textCell = new DataGridViewTextBoxCell();
                                        textCell.Style = cellStyle;
                                        textCell.Value = dt.Rows[matchCount].ItemArray[k];
                                        dr.Cells.Add(textCell);
                                        break;
                                }
                            }
                            dataGridViewPreviewCodingTemplate.Rows.Add(dr);
                        }
                        catch
                        { }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Keeps the column-8 check box in step with the column-7 choice on every click in a row,
        /// not only clicks on column 7.
        /// </summary>
        private void dataGridViewPreviewCodingTemplate_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Header clicks have row index -1 and are ignored.
                if (e.RowIndex >= 0)
                {
                    if (ConnectedSoft == "QuickBooks")
                    {
                        // On the QuickBooks path an empty column-7 value clears column 8 and locks
                        // it.
                        if (!string.IsNullOrEmpty(dataGridViewPreviewCodingTemplate.Rows[e.RowIndex].Cells[7].FormattedValue.ToString()))
                        {
                            // "<None>" counts as no choice, so column 8 is cleared and made
                            // read-only. Any other name unlocks it.
                            if (dataGridViewPreviewCodingTemplate.Rows[e.RowIndex].Cells[7].FormattedValue.ToString().Equals("<None>"))
                            {
                                dataGridViewPreviewCodingTemplate.Rows[e.RowIndex].Cells[8].Value = false;
                                dataGridViewPreviewCodingTemplate.Rows[e.RowIndex].Cells[8].ReadOnly = true;
                                dataGridViewPreviewCodingTemplate.Refresh();
                            }
                            else
                            {
                                dataGridViewPreviewCodingTemplate.Rows[e.RowIndex].Cells[8].ReadOnly = false;
                                dataGridViewPreviewCodingTemplate.Refresh();
                            }
                        }
                        else
                        {
                            // An empty column 7 also clears and locks column 8.
                            dataGridViewPreviewCodingTemplate.Rows[e.RowIndex].Cells[8].Value = false;
                            dataGridViewPreviewCodingTemplate.Rows[e.RowIndex].Cells[8].ReadOnly = true;
                            dataGridViewPreviewCodingTemplate.Refresh();
                        }
                    }
                    else if (ConnectedSoft == "MYOB")
                    {
                        // On the MYOB path column 8 is always read-only.
                        dataGridViewPreviewCodingTemplate.Rows[e.RowIndex].Cells[8].ReadOnly = true;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Event called on close of Coding Template Preview Form.
        /// Data from DataGridView is fed to DataTable.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CodingTemplatePreview_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Repeats the OK handler's work, so closing by any means stores the grid and reloads
            // the importer combo. After OK this runs a second time.
            DialogResult = DialogResult.OK;
            dataGridViewPreviewCodingTemplate.Update();
            dataGridViewPreviewCodingTemplate.Refresh();
            // Reads the grid again, so edits made after OK are included in the stored table.
            CommonUtilities.GetInstance().StatementDataTable = GetDataTable(dataGridViewPreviewCodingTemplate);
            if (comboBoxPreviewCodingTemplate.SelectedIndex != -1)
            {
                CommonUtilities.GetInstance().SelectedCodingTemplate = comboBoxPreviewCodingTemplate.SelectedItem.ToString();
            }
            // Clears the static reference to this closing form.
            m_CodingTemplatePreview = null;

            try
            {
                // A missing importer form or an empty selection throws, and the empty catch skips
                // the rest of the reload.
                TransactionImporter.TransactionImporter importForm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
                ComboBox comboBoxCodingTemplate = importForm.comboBoxCodingTemplate;
                comboBoxCodingTemplate.Items.Clear();
                comboBoxCodingTemplate.Items.Add("<Add New Coding Template>");
                List<string> templateList = new List<string>();
                templateList = CommonUtilities.GetInstance().getCodingTemplateNameFromFile();
                foreach (string str in templateList)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        comboBoxCodingTemplate.Items.Add(str);
                    }
                }
                comboBoxCodingTemplate.SelectedItem = comboBoxPreviewCodingTemplate.SelectedItem.ToString();
            }
            catch
            { }
            // Close runs here while the form is already closing.
            Close();
        }

        /// <summary>
        /// Having a handler stops the grid from showing its own error dialog. Errors such as a
        /// drop-down value missing from its list are silently ignored.
        /// </summary>
        private void dataGridViewPreviewCodingTemplate_DataError(object sender,  DataGridViewDataErrorEventArgs e)
        {
        }
    }
}

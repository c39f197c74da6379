namespace TransactionImporter
{
    public partial class Mappings
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Creates the mapping form's controls. The grid has four columns in the order the save
        /// methods read them by index: 0 the target field, 1 the source column (a combo cell bound
        /// to the file's columns), 2 a constant and 3 a function (a combo cell).
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelImportType = new System.Windows.Forms.Label();
            this.comboBoxTmportType = new System.Windows.Forms.ComboBox();
            this.textBoxImportType = new System.Windows.Forms.TextBox();
            this.linkLabelImportType = new System.Windows.Forms.LinkLabel();
            this.labelMappings = new System.Windows.Forms.Label();
            this.comboBoxMappingNames = new System.Windows.Forms.ComboBox();
            this.textBoxMappingName = new System.Windows.Forms.TextBox();
            this.dataGridViewMapping = new System.Windows.Forms.DataGridView();
            this.DatagridViewColumnQuickBooks = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataGridViewColumnMappFields = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.DataGridViewColumnsConstant = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataGridViewColumnsFunction = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonSaveAs = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMapping)).BeginInit();
            this.SuspendLayout();
            // 
            // labelImportType
            // 
            this.labelImportType.AutoSize = true;
            this.labelImportType.Location = new System.Drawing.Point(12, 15);
            this.labelImportType.Name = "labelImportType";
            this.labelImportType.Text = "Import Type :";
            // 
            // comboBoxTmportType
            // 
            this.comboBoxTmportType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTmportType.Location = new System.Drawing.Point(110, 12);
            this.comboBoxTmportType.Name = "comboBoxTmportType";
            this.comboBoxTmportType.Size = new System.Drawing.Size(220, 21);
            this.comboBoxTmportType.SelectedIndexChanged += new System.EventHandler(this.comboBoxTmportType_SelectedIndexChanged);
            // 
            // textBoxImportType
            // 
            this.textBoxImportType.Location = new System.Drawing.Point(110, 12);
            this.textBoxImportType.Name = "textBoxImportType";
            this.textBoxImportType.ReadOnly = true;
            this.textBoxImportType.Size = new System.Drawing.Size(220, 20);
            this.textBoxImportType.Visible = false;
            // 
            // linkLabelImportType
            // 
            this.linkLabelImportType.AutoSize = true;
            this.linkLabelImportType.Location = new System.Drawing.Point(350, 15);
            this.linkLabelImportType.Name = "linkLabelImportType";
            this.linkLabelImportType.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelImportType_LinkClicked);
            // 
            // labelMappings
            // 
            this.labelMappings.AutoSize = true;
            this.labelMappings.Location = new System.Drawing.Point(12, 45);
            this.labelMappings.Name = "labelMappings";
            this.labelMappings.Text = "Mapping Name :";
            // 
            // comboBoxMappingNames
            // 
            this.comboBoxMappingNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMappingNames.Location = new System.Drawing.Point(110, 42);
            this.comboBoxMappingNames.Name = "comboBoxMappingNames";
            this.comboBoxMappingNames.Size = new System.Drawing.Size(220, 21);
            this.comboBoxMappingNames.SelectedIndexChanged += new System.EventHandler(this.comboBoxMappingNames_SelectedIndexChanged);
            // 
            // textBoxMappingName
            // 
            this.textBoxMappingName.Location = new System.Drawing.Point(110, 42);
            this.textBoxMappingName.Name = "textBoxMappingName";
            this.textBoxMappingName.Size = new System.Drawing.Size(220, 20);
            // 
            // DatagridViewColumnQuickBooks
            // 
            this.DatagridViewColumnQuickBooks.HeaderText = "QuickBooks :";
            this.DatagridViewColumnQuickBooks.Name = "DatagridViewColumnQuickBooks";
            this.DatagridViewColumnQuickBooks.ReadOnly = true;
            this.DatagridViewColumnQuickBooks.Width = 220;
            // 
            // DataGridViewColumnMappFields
            // 
            this.DataGridViewColumnMappFields.HeaderText = "Column";
            this.DataGridViewColumnMappFields.Name = "DataGridViewColumnMappFields";
            this.DataGridViewColumnMappFields.Width = 200;
            // 
            // DataGridViewColumnsConstant
            // 
            this.DataGridViewColumnsConstant.HeaderText = "Constant";
            this.DataGridViewColumnsConstant.Name = "DataGridViewColumnsConstant";
            this.DataGridViewColumnsConstant.Width = 170;
            // 
            // DataGridViewColumnsFunction
            // 
            this.DataGridViewColumnsFunction.HeaderText = "Function";
            this.DataGridViewColumnsFunction.Name = "DataGridViewColumnsFunction";
            this.DataGridViewColumnsFunction.Width = 160;
            // 
            // dataGridViewMapping
            // 
            this.dataGridViewMapping.AllowUserToAddRows = false;
            this.dataGridViewMapping.AllowUserToDeleteRows = false;
            this.dataGridViewMapping.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DatagridViewColumnQuickBooks,
            this.DataGridViewColumnMappFields,
            this.DataGridViewColumnsConstant,
            this.DataGridViewColumnsFunction});
            this.dataGridViewMapping.Location = new System.Drawing.Point(12, 75);
            this.dataGridViewMapping.Name = "dataGridViewMapping";
            this.dataGridViewMapping.RowHeadersVisible = false;
            this.dataGridViewMapping.Size = new System.Drawing.Size(770, 380);
            this.dataGridViewMapping.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewMapping_CellEnter);
            this.dataGridViewMapping.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridViewMapping_EditingControlShowing);
            this.dataGridViewMapping.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewMapping_DataError);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(302, 470);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(90, 25);
            this.buttonSave.Text = "&Save";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonSaveAs
            // 
            this.buttonSaveAs.Location = new System.Drawing.Point(398, 470);
            this.buttonSaveAs.Name = "buttonSaveAs";
            this.buttonSaveAs.Size = new System.Drawing.Size(90, 25);
            this.buttonSaveAs.Text = "Save &As";
            this.buttonSaveAs.Click += new System.EventHandler(this.buttonSaveAs_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(494, 470);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(90, 25);
            this.buttonDelete.Text = "&Delete";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(590, 470);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(90, 25);
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonHelp
            // 
            this.buttonHelp.Location = new System.Drawing.Point(686, 470);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(90, 25);
            this.buttonHelp.Text = "&Help";
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // Mappings
            // 
            this.ClientSize = new System.Drawing.Size(794, 507);
            this.Controls.Add(this.labelImportType);
            this.Controls.Add(this.comboBoxTmportType);
            this.Controls.Add(this.textBoxImportType);
            this.Controls.Add(this.linkLabelImportType);
            this.Controls.Add(this.labelMappings);
            this.Controls.Add(this.comboBoxMappingNames);
            this.Controls.Add(this.textBoxMappingName);
            this.Controls.Add(this.dataGridViewMapping);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonSaveAs);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonHelp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Mappings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Mappings";
            this.Load += new System.EventHandler(this.Mappings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMapping)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}

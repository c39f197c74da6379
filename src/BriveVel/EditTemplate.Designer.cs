namespace BriveVel
{
    partial class EditTemplate
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditTemplate));
            this.contextMenuStripDeleteRows = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBoxEditTemplate = new System.Windows.Forms.GroupBox();
            this.lblEditTemplateDesc = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonNew = new System.Windows.Forms.Button();
            this.radioButtonMatches = new System.Windows.Forms.RadioButton();
            this.radioButtonContains = new System.Windows.Forms.RadioButton();
            this.checkBoxBilling = new System.Windows.Forms.CheckBox();
            this.comboBoxTaxCode = new System.Windows.Forms.ComboBox();
            this.labelTaxCode = new System.Windows.Forms.Label();
            this.comboBoxCustomer = new System.Windows.Forms.ComboBox();
            this.comboBoxAccount = new System.Windows.Forms.ComboBox();
            this.comboBoxName = new System.Windows.Forms.ComboBox();
            this.labelCustomer = new System.Windows.Forms.Label();
            this.labelAccount = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxKeyword = new System.Windows.Forms.TextBox();
            this.labelKeyword = new System.Windows.Forms.Label();
            this.comboBoxTemplate = new System.Windows.Forms.ComboBox();
            this.labelTemplate = new System.Windows.Forms.Label();
            this.textBoxTemplate = new System.Windows.Forms.TextBox();
            this.panelEditTemp = new System.Windows.Forms.Panel();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.dataGridViewEditTemplate = new System.Windows.Forms.DataGridView();
            this.contextMenuStripDeleteRows.SuspendLayout();
            this.groupBoxEditTemplate.SuspendLayout();
            this.panelEditTemp.SuspendLayout();
            this.panelGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewEditTemplate)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStripDeleteRows
            // 
            this.contextMenuStripDeleteRows.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteRowToolStripMenuItem});
            this.contextMenuStripDeleteRows.Name = "contextMenuStripDeleteRows";
            this.contextMenuStripDeleteRows.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenuStripDeleteRows.Size = new System.Drawing.Size(139, 26);
            this.contextMenuStripDeleteRows.Text = "Delete Rows";
            // 
            // deleteRowToolStripMenuItem
            // 
            this.deleteRowToolStripMenuItem.Name = "deleteRowToolStripMenuItem";
            this.deleteRowToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.deleteRowToolStripMenuItem.Text = "Delete Rows";
            this.deleteRowToolStripMenuItem.Click += new System.EventHandler(this.deleteRowsToolStripMenuItem_Click);
            // 
            // groupBoxEditTemplate
            // 
            this.groupBoxEditTemplate.BackColor = System.Drawing.Color.AliceBlue;
            this.groupBoxEditTemplate.Controls.Add(this.lblEditTemplateDesc);
            this.groupBoxEditTemplate.Controls.Add(this.buttonCancel);
            this.groupBoxEditTemplate.Controls.Add(this.buttonSave);
            this.groupBoxEditTemplate.Controls.Add(this.buttonNew);
            this.groupBoxEditTemplate.Controls.Add(this.radioButtonMatches);
            this.groupBoxEditTemplate.Controls.Add(this.radioButtonContains);
            this.groupBoxEditTemplate.Controls.Add(this.checkBoxBilling);
            this.groupBoxEditTemplate.Controls.Add(this.comboBoxTaxCode);
            this.groupBoxEditTemplate.Controls.Add(this.labelTaxCode);
            this.groupBoxEditTemplate.Controls.Add(this.comboBoxCustomer);
            this.groupBoxEditTemplate.Controls.Add(this.comboBoxAccount);
            this.groupBoxEditTemplate.Controls.Add(this.comboBoxName);
            this.groupBoxEditTemplate.Controls.Add(this.labelCustomer);
            this.groupBoxEditTemplate.Controls.Add(this.labelAccount);
            this.groupBoxEditTemplate.Controls.Add(this.labelName);
            this.groupBoxEditTemplate.Controls.Add(this.textBoxKeyword);
            this.groupBoxEditTemplate.Controls.Add(this.labelKeyword);
            this.groupBoxEditTemplate.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBoxEditTemplate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBoxEditTemplate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBoxEditTemplate.Location = new System.Drawing.Point(0, 328);
            this.groupBoxEditTemplate.Name = "groupBoxEditTemplate";
            this.groupBoxEditTemplate.Size = new System.Drawing.Size(766, 177);
            this.groupBoxEditTemplate.TabIndex = 2;
            this.groupBoxEditTemplate.TabStop = false;
            this.groupBoxEditTemplate.Text = "Edit Coding";
            // 
            // lblEditTemplateDesc
            // 
            this.lblEditTemplateDesc.AutoSize = true;
            this.lblEditTemplateDesc.Location = new System.Drawing.Point(12, 20);
            this.lblEditTemplateDesc.Name = "lblEditTemplateDesc";
            this.lblEditTemplateDesc.Size = new System.Drawing.Size(270, 26);
            this.lblEditTemplateDesc.TabIndex = 16;
            this.lblEditTemplateDesc.Text = "Choose a search term and the corresponding \r\nname, account/item and billable details";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(670, 141);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 15;
            this.buttonCancel.Text = "Close";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(587, 141);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 14;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonNew
            // 
            this.buttonNew.Location = new System.Drawing.Point(504, 141);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(75, 23);
            this.buttonNew.TabIndex = 13;
            this.buttonNew.Text = "New";
            this.buttonNew.UseVisualStyleBackColor = true;
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // radioButtonMatches
            // 
            this.radioButtonMatches.AutoSize = true;
            this.radioButtonMatches.Location = new System.Drawing.Point(75, 98);
            this.radioButtonMatches.Name = "radioButtonMatches";
            this.radioButtonMatches.Size = new System.Drawing.Size(71, 17);
            this.radioButtonMatches.TabIndex = 12;
            this.radioButtonMatches.TabStop = true;
            this.radioButtonMatches.Text = "Matches";
            this.radioButtonMatches.UseVisualStyleBackColor = true;
            // 
            // radioButtonContains
            // 
            this.radioButtonContains.AutoSize = true;
            this.radioButtonContains.Location = new System.Drawing.Point(75, 79);
            this.radioButtonContains.Name = "radioButtonContains";
            this.radioButtonContains.Size = new System.Drawing.Size(75, 17);
            this.radioButtonContains.TabIndex = 11;
            this.radioButtonContains.TabStop = true;
            this.radioButtonContains.Text = "Contains";
            this.radioButtonContains.UseVisualStyleBackColor = true;
            // 
            // checkBoxBilling
            // 
            this.checkBoxBilling.AutoSize = true;
            this.checkBoxBilling.Location = new System.Drawing.Point(354, 74);
            this.checkBoxBilling.Name = "checkBoxBilling";
            this.checkBoxBilling.Size = new System.Drawing.Size(73, 17);
            this.checkBoxBilling.TabIndex = 10;
            this.checkBoxBilling.Text = "Billable?";
            this.checkBoxBilling.UseVisualStyleBackColor = true;
            // 
            // comboBoxTaxCode
            // 
            this.comboBoxTaxCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTaxCode.FormattingEnabled = true;
            this.comboBoxTaxCode.Location = new System.Drawing.Point(354, 124);
            this.comboBoxTaxCode.Name = "comboBoxTaxCode";
            this.comboBoxTaxCode.Size = new System.Drawing.Size(73, 21);
            this.comboBoxTaxCode.TabIndex = 9;
            // 
            // labelTaxCode
            // 
            this.labelTaxCode.AutoSize = true;
            this.labelTaxCode.Location = new System.Drawing.Point(282, 131);
            this.labelTaxCode.Name = "labelTaxCode";
            this.labelTaxCode.Size = new System.Drawing.Size(62, 13);
            this.labelTaxCode.TabIndex = 8;
            this.labelTaxCode.Text = "Tax Code";
            // 
            // comboBoxCustomer
            // 
            this.comboBoxCustomer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCustomer.FormattingEnabled = true;
            this.comboBoxCustomer.Location = new System.Drawing.Point(354, 97);
            this.comboBoxCustomer.Name = "comboBoxCustomer";
            this.comboBoxCustomer.Size = new System.Drawing.Size(392, 21);
            this.comboBoxCustomer.TabIndex = 7;
            this.comboBoxCustomer.SelectedIndexChanged += new System.EventHandler(this.comboBoxCustomer_SelectedIndexChanged);
            // 
            // comboBoxAccount
            // 
            this.comboBoxAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAccount.FormattingEnabled = true;
            this.comboBoxAccount.Location = new System.Drawing.Point(354, 47);
            this.comboBoxAccount.Name = "comboBoxAccount";
            this.comboBoxAccount.Size = new System.Drawing.Size(392, 21);
            this.comboBoxAccount.TabIndex = 6;
            // 
            // comboBoxName
            // 
            this.comboBoxName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxName.FormattingEnabled = true;
            this.comboBoxName.Location = new System.Drawing.Point(354, 20);
            this.comboBoxName.Name = "comboBoxName";
            this.comboBoxName.Size = new System.Drawing.Size(392, 21);
            this.comboBoxName.TabIndex = 5;
            this.comboBoxName.SelectedIndexChanged += new System.EventHandler(this.comboBoxName_SelectedIndexChanged);
            // 
            // labelCustomer
            // 
            this.labelCustomer.AutoSize = true;
            this.labelCustomer.Location = new System.Drawing.Point(258, 100);
            this.labelCustomer.Name = "labelCustomer";
            this.labelCustomer.Size = new System.Drawing.Size(86, 13);
            this.labelCustomer.TabIndex = 4;
            this.labelCustomer.Text = "Customer:job";
            // 
            // labelAccount
            // 
            this.labelAccount.AutoSize = true;
            this.labelAccount.Location = new System.Drawing.Point(262, 50);
            this.labelAccount.Name = "labelAccount";
            this.labelAccount.Size = new System.Drawing.Size(82, 13);
            this.labelAccount.TabIndex = 3;
            this.labelAccount.Text = "Account/item";
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(305, 23);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(40, 13);
            this.labelName.TabIndex = 2;
            this.labelName.Text = "Name";
            // 
            // textBoxKeyword
            // 
            this.textBoxKeyword.Location = new System.Drawing.Point(75, 52);
            this.textBoxKeyword.Name = "textBoxKeyword";
            this.textBoxKeyword.Size = new System.Drawing.Size(166, 21);
            this.textBoxKeyword.TabIndex = 1;
            // 
            // labelKeyword
            // 
            this.labelKeyword.AutoSize = true;
            this.labelKeyword.Location = new System.Drawing.Point(12, 55);
            this.labelKeyword.Name = "labelKeyword";
            this.labelKeyword.Size = new System.Drawing.Size(57, 13);
            this.labelKeyword.TabIndex = 0;
            this.labelKeyword.Text = "Keyword";
            // 
            // comboBoxTemplate
            // 
            this.comboBoxTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTemplate.Enabled = false;
            this.comboBoxTemplate.FormattingEnabled = true;
            this.comboBoxTemplate.Location = new System.Drawing.Point(78, 6);
            this.comboBoxTemplate.Name = "comboBoxTemplate";
            this.comboBoxTemplate.Size = new System.Drawing.Size(232, 21);
            this.comboBoxTemplate.TabIndex = 3;
            // 
            // labelTemplate
            // 
            this.labelTemplate.AutoSize = true;
            this.labelTemplate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTemplate.Location = new System.Drawing.Point(12, 9);
            this.labelTemplate.Name = "labelTemplate";
            this.labelTemplate.Size = new System.Drawing.Size(60, 13);
            this.labelTemplate.TabIndex = 4;
            this.labelTemplate.Text = "Template";
            // 
            // textBoxTemplate
            // 
            this.textBoxTemplate.Location = new System.Drawing.Point(78, 7);
            this.textBoxTemplate.Name = "textBoxTemplate";
            this.textBoxTemplate.Size = new System.Drawing.Size(176, 20);
            this.textBoxTemplate.TabIndex = 5;
            // 
            // panelEditTemp
            // 
            this.panelEditTemp.Controls.Add(this.comboBoxTemplate);
            this.panelEditTemp.Controls.Add(this.labelTemplate);
            this.panelEditTemp.Controls.Add(this.textBoxTemplate);
            this.panelEditTemp.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelEditTemp.Location = new System.Drawing.Point(0, 0);
            this.panelEditTemp.Name = "panelEditTemp";
            this.panelEditTemp.Size = new System.Drawing.Size(766, 33);
            this.panelEditTemp.TabIndex = 6;
            // 
            // panelGrid
            // 
            this.panelGrid.Controls.Add(this.dataGridViewEditTemplate);
            this.panelGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelGrid.Location = new System.Drawing.Point(0, 33);
            this.panelGrid.Name = "panelGrid";
            this.panelGrid.Size = new System.Drawing.Size(766, 295);
            this.panelGrid.TabIndex = 7;
            // 
            // dataGridViewEditTemplate
            // 
            this.dataGridViewEditTemplate.AllowUserToAddRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.MenuBar;
            this.dataGridViewEditTemplate.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewEditTemplate.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewEditTemplate.BackgroundColor = System.Drawing.Color.White;
            this.dataGridViewEditTemplate.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewEditTemplate.ContextMenuStrip = this.contextMenuStripDeleteRows;
            this.dataGridViewEditTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewEditTemplate.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewEditTemplate.Name = "dataGridViewEditTemplate";
            this.dataGridViewEditTemplate.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dataGridViewEditTemplate.Size = new System.Drawing.Size(766, 295);
            this.dataGridViewEditTemplate.TabIndex = 2;
            this.dataGridViewEditTemplate.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dataGridViewEditTemplate_MouseClick);
            this.dataGridViewEditTemplate.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewEditTemplate_CellMouseDown);
            this.dataGridViewEditTemplate.AllowUserToDeleteRowsChanged += new System.EventHandler(this.dataGridViewEditTemplate_AllowUserToDeleteRowsChanged);
            // 
            // EditTemplate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(766, 505);
            this.Controls.Add(this.panelGrid);
            this.Controls.Add(this.panelEditTemp);
            this.Controls.Add(this.groupBoxEditTemplate);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EditTemplate";
            this.Text = "Edit Coding Template";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.EditTemplate_FormClosed);
            this.contextMenuStripDeleteRows.ResumeLayout(false);
            this.groupBoxEditTemplate.ResumeLayout(false);
            this.groupBoxEditTemplate.PerformLayout();
            this.panelEditTemp.ResumeLayout(false);
            this.panelEditTemp.PerformLayout();
            this.panelGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewEditTemplate)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxEditTemplate;
        private System.Windows.Forms.Label labelTemplate;
        private System.Windows.Forms.ComboBox comboBoxTaxCode;
        private System.Windows.Forms.Label labelTaxCode;
        private System.Windows.Forms.ComboBox comboBoxCustomer;
        private System.Windows.Forms.ComboBox comboBoxAccount;
        private System.Windows.Forms.ComboBox comboBoxName;
        private System.Windows.Forms.Label labelCustomer;
        private System.Windows.Forms.Label labelAccount;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxKeyword;
        private System.Windows.Forms.Label labelKeyword;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.RadioButton radioButtonMatches;
        private System.Windows.Forms.RadioButton radioButtonContains;
        private System.Windows.Forms.CheckBox checkBoxBilling;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripDeleteRows;
        private System.Windows.Forms.ToolStripMenuItem deleteRowToolStripMenuItem;
        private System.Windows.Forms.TextBox textBoxTemplate;
        public System.Windows.Forms.ComboBox comboBoxTemplate;
        private System.Windows.Forms.Panel panelEditTemp;
        private System.Windows.Forms.Panel panelGrid;
        private System.Windows.Forms.DataGridView dataGridViewEditTemplate;
        private System.Windows.Forms.Label lblEditTemplateDesc;
    }
}

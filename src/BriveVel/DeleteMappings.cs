/*
 * Alert form offering three choices, Continue, Edit or Delete, after warning that a mapping may no
 * longer match the import file's structure. Each button stores a different DialogResult and closes
 * the form, so a caller reading the result of ShowDialog can tell the choices apart. getInstance
 * hands out one shared instance, created on the first request and reused after that.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriveVel
{
    public class DeleteMappings : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Button buttonContinue;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.PictureBox pictureBoxWarning;
        private Button buttonEdit;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeleteMappings));
            this.labelMessage = new System.Windows.Forms.Label();
            this.buttonContinue = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.pictureBoxWarning = new System.Windows.Forms.PictureBox();
            this.buttonEdit = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.AutoSize = true;
            this.labelMessage.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMessage.Location = new System.Drawing.Point(55, 35);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(64, 13);
            this.labelMessage.TabIndex = 0;
            this.labelMessage.Text = "Message  ";
            // 
            // buttonContinue
            // 
            this.buttonContinue.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonContinue.Location = new System.Drawing.Point(110, 98);
            this.buttonContinue.Name = "buttonContinue";
            this.buttonContinue.Size = new System.Drawing.Size(75, 23);
            this.buttonContinue.TabIndex = 1;
            this.buttonContinue.Text = "&Continue";
            this.buttonContinue.UseVisualStyleBackColor = true;
            this.buttonContinue.Click += new System.EventHandler(this.buttonContinue_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonDelete.Location = new System.Drawing.Point(359, 98);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(83, 23);
            this.buttonDelete.TabIndex = 2;
            this.buttonDelete.Text = "&Delete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // pictureBoxWarning
            // 
            this.pictureBoxWarning.Location = new System.Drawing.Point(8, 22);
            this.pictureBoxWarning.Name = "pictureBoxWarning";
            this.pictureBoxWarning.Size = new System.Drawing.Size(43, 32);
            this.pictureBoxWarning.TabIndex = 3;
            this.pictureBoxWarning.TabStop = false;
            // 
            // buttonEdit
            // 
            this.buttonEdit.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonEdit.Location = new System.Drawing.Point(232, 98);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new System.Drawing.Size(83, 23);
            this.buttonEdit.TabIndex = 4;
            this.buttonEdit.Text = "&Edit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // DeleteMappings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(606, 134);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.pictureBoxWarning);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonContinue);
            this.Controls.Add(this.labelMessage);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeleteMappings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Axis Alert";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Shared instance used by getInstance; it stays null until the first call creates it.
        /// </summary>
        private static DeleteMappings m_mappings = null;

        /// <summary>
        ///Gets the reference to the instance of the this Class
        /// </summary>
        /// <returns>DeleteMapping C# Instance</returns>
        public static DeleteMappings getInstance()
        {
            if (m_mappings == null)
            {
                m_mappings = new DeleteMappings();
            }
            return m_mappings;
        }

        public void SetDialogBox(string message, MessageBoxIcon icon)
        {
        }
        public DeleteMappings()
        {
            // The designer text "Message  " is replaced here, after InitializeComponent has built
            // the label, and the picture box gets the system warning icon.
            InitializeComponent();
            labelMessage.Text = "Axis has detected that import file structure has changed. This mapping may no longer be valid.";
            pictureBoxWarning.Image = SystemIcons.Warning.ToBitmap();
        }
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // Yes marks Delete, OK marks Continue and Retry marks Edit, the three values a caller
            // has to tell apart.
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }

        private void buttonContinue_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Retry;
            this.Close();
        }
    }
}

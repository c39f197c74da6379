/*
 * Collects a mapping name in a small modal dialog. The OK handler checks and trims the text box,
 * keeps the result in a private field and closes with DialogResult.OK. Cancel closes through its
 * button's DialogResult and leaves that field untouched. Callers read mapName after ShowDialog
 * returns.
 */
using System;
using System.Windows.Forms;
using BriveVel;

namespace TransactionImporter
{
    /// <summary>
    /// Asks for the name under which the mapping form's Save As stores a copy of the mapping.
    /// OK with a name closes with DialogResult.OK and mapName holds the trimmed name.
    /// </summary>
    public class MessageMapping : Form
    {
        #region Member Variables
        /// <summary>
        /// Written only by buttonOK_Click, so a new dialog closed with Cancel reports an empty
        /// name.
        /// </summary>
        private string m_MapName = string.Empty;
        #endregion

        #region Controls
        private System.Windows.Forms.Label labelMapName;
        private System.Windows.Forms.TextBox textBoxMapName;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        #endregion

        #region Constructor
        public MessageMapping()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The name typed in the dialog, set when it closes with OK.
        /// </summary>
        public string mapName
        {
            get { return m_MapName; }
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.labelMapName = new System.Windows.Forms.Label();
            this.textBoxMapName = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelMapName
            // 
            this.labelMapName.AutoSize = true;
            this.labelMapName.Location = new System.Drawing.Point(12, 20);
            this.labelMapName.Name = "labelMapName";
            this.labelMapName.Text = "Mapping Name :";
            // 
            // textBoxMapName
            // 
            this.textBoxMapName.Location = new System.Drawing.Point(110, 17);
            this.textBoxMapName.Name = "textBoxMapName";
            this.textBoxMapName.Size = new System.Drawing.Size(220, 20);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(174, 55);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "&OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(255, 55);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "&Cancel";
            // 
            // MessageMapping
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(344, 92);
            this.Controls.Add(this.labelMapName);
            this.Controls.Add(this.textBoxMapName);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageMapping";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Save Mapping As";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Events
        /// <summary>
        /// A blank name keeps the dialog open with the same warning the mapping form gives for a
        /// blank mapping name.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Trimming first means a name of only spaces, such as "   ", counts as blank, and
            // leading or trailing spaces never reach the stored name.
            if (textBoxMapName.Text.Trim() == string.Empty)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxMapName.Focus();
                return;
            }
            m_MapName = textBoxMapName.Text.Trim();
            // Set here because buttonOK has no DialogResult of its own, unlike buttonCancel.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion
    }
}

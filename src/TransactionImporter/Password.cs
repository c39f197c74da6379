/*
 * Collects one password in a masked box; the caller reads PasswordText after the dialog closes,
 * and a null value, not an empty string, is what marks a cancel.
 */
using System;
using System.Windows.Forms;

namespace TransactionImporter
{
    /// <summary>
    /// Asks for the mail account password when the mail setup holds none. PasswordText stays
    /// null unless the dialog is closed with OK.
    /// </summary>
    public class Password : Form
    {
        #region Member Variables
        /// <summary>
        /// Starts null and is set only in the OK handler, so Cancel, Escape or the window's close
        /// box all leave it null.
        /// </summary>
        private string m_PasswordText = null;
        #endregion

        #region Controls
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        #endregion

        #region Constructor
        public Password()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The password typed, or null when the dialog was cancelled.
        /// </summary>
        public string PasswordText
        {
            get { return m_PasswordText; }
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(12, 20);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Text = "Password :";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(90, 17);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(200, 20);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(134, 55);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "&OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(215, 55);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "&Cancel";
            // 
            // Password
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(304, 92);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Password";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Mail Password";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Events
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Copied before closing; an empty box gives an empty string here, which is distinct
            // from the null left by a cancel.
            m_PasswordText = textBoxPassword.Text;
            // The OK button carries no DialogResult of its own, so it is set here; Enter reaches
            // this handler too through AcceptButton.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion
    }
}

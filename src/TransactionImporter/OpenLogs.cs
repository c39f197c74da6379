/*
 * A dialog that shows log text in a read-only, non-wrapping multiline box and reports the choice
 * only through DialogResult: Yes from the send button, or Cancel from the close button or Escape,
 * since CancelButton points at the close button.
 */
using System;
using System.Windows.Forms;

namespace TransactionImporter
{
    /// <summary>
    /// Shows the newest log file. "Send Logs" closes it with DialogResult.Yes, on which the main
    /// window mails the QuickBooks SDK logs; "Close" closes it with DialogResult.Cancel.
    /// </summary>
    public class OpenLogs : Form
    {
        #region Controls
        private System.Windows.Forms.TextBox textBoxLogs;
        private System.Windows.Forms.Button buttonSendLogs;
        private System.Windows.Forms.Button buttonClose;
        #endregion

        #region Constructor
        public OpenLogs()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The text of the log shown.
        /// </summary>
        public string OpenLogsContent
        {
            // The box is read-only, so the user cannot edit it and the getter returns the text
            // last set by code.
            get { return textBoxLogs.Text; }
            set { textBoxLogs.Text = value; }
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.textBoxLogs = new System.Windows.Forms.TextBox();
            this.buttonSendLogs = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxLogs
            // 
            this.textBoxLogs.Location = new System.Drawing.Point(12, 12);
            this.textBoxLogs.Multiline = true;
            this.textBoxLogs.Name = "textBoxLogs";
            this.textBoxLogs.ReadOnly = true;
            this.textBoxLogs.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxLogs.Size = new System.Drawing.Size(600, 380);
            this.textBoxLogs.WordWrap = false;
            // 
            // buttonSendLogs
            // 
            this.buttonSendLogs.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.buttonSendLogs.Location = new System.Drawing.Point(426, 402);
            this.buttonSendLogs.Name = "buttonSendLogs";
            this.buttonSendLogs.Size = new System.Drawing.Size(90, 25);
            this.buttonSendLogs.Text = "&Send Logs";
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(522, 402);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(90, 25);
            this.buttonClose.Text = "&Close";
            // 
            // OpenLogs
            // 
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(624, 437);
            this.Controls.Add(this.textBoxLogs);
            this.Controls.Add(this.buttonSendLogs);
            this.Controls.Add(this.buttonClose);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpenLogs";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Logs";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}

using System;
using System.Windows.Forms;

namespace TransactionImporter
{
    /// <summary>
    /// Shown when the licence holds no active module for the tab the user opened (import, export
    /// or EDI); the main window then goes back to the Connection tab. One shared instance.
    /// </summary>
    public class LicenseMessage : Form
    {
        #region Member Variables
        private static LicenseMessage m_LicenseMessage;
        #endregion

        #region Controls
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Button buttonOK;
        #endregion

        #region Constructor
        public LicenseMessage()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Returns the shared dialog, building a new one after the last was disposed.
        /// </summary>
        public static LicenseMessage GetInstance()
        {
            if (m_LicenseMessage == null || m_LicenseMessage.IsDisposed)
            {
                m_LicenseMessage = new LicenseMessage();
            }
            return m_LicenseMessage;
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.labelMessage = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.Location = new System.Drawing.Point(12, 15);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(320, 40);
            this.labelMessage.Text = "This module is not licensed.";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(257, 60);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "&OK";
            // 
            // LicenseMessage
            // 
            this.AcceptButton = this.buttonOK;
            this.ClientSize = new System.Drawing.Size(344, 95);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseMessage";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Weltevia Axis";
            this.ResumeLayout(false);
        }
        #endregion
    }
}

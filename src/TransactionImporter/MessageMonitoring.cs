/*
 * Lists tracked mailbox messages in a read-only grid. Loading the form and pressing Refresh both
 * call ShowMessages, which asks MessageController for the messages in four statuses and binds the
 * first table it returns. GetInstance keeps one static instance and builds a new one only after
 * the old one has been disposed, so callers share the same window. Errors while reading go to the
 * error log and are never shown to the user.
 */
using System;
using System.Data;
using System.Windows.Forms;
using EDI.Message;

namespace MessageMonitoringService
{
    /// <summary>
    /// Shows the mailbox messages whose processing is followed: received, processed, not
    /// recognised and failed ones, with their status, refreshed on demand. One shared instance is
    /// handed out by GetInstance.
    /// </summary>
    public class MessageMonitoring : Form
    {
        #region Member Variables
        /// <summary>
        /// The instance GetInstance returns; it stays null until the first call and is replaced
        /// once disposed.
        /// </summary>
        private static MessageMonitoring m_MessageMonitoring;
        #endregion

        #region Controls
        private System.Windows.Forms.DataGridView dataGridViewMessages;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.Button buttonClose;
        #endregion

        #region Constructor
        public MessageMonitoring()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Returns the shared dialog, building a new one after the last was disposed.
        /// </summary>
        public static MessageMonitoring GetInstance()
        {
            // A modeless form that has been closed is disposed and cannot be shown again, so a
            // fresh one is built in its place.
            if (m_MessageMonitoring == null || m_MessageMonitoring.IsDisposed)
            {
                m_MessageMonitoring = new MessageMonitoring();
            }
            return m_MessageMonitoring;
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.dataGridViewMessages = new System.Windows.Forms.DataGridView();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMessages)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewMessages
            // 
            this.dataGridViewMessages.AllowUserToAddRows = false;
            this.dataGridViewMessages.AllowUserToDeleteRows = false;
            this.dataGridViewMessages.Location = new System.Drawing.Point(12, 12);
            this.dataGridViewMessages.Name = "dataGridViewMessages";
            this.dataGridViewMessages.ReadOnly = true;
            this.dataGridViewMessages.RowHeadersVisible = false;
            this.dataGridViewMessages.Size = new System.Drawing.Size(660, 360);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Location = new System.Drawing.Point(486, 382);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(90, 25);
            this.buttonRefresh.Text = "&Refresh";
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(582, 382);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(90, 25);
            this.buttonClose.Text = "&Close";
            // 
            // MessageMonitoring
            // 
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(684, 417);
            this.Controls.Add(this.dataGridViewMessages);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.buttonClose);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageMonitoring";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Message Monitoring";
            this.Load += new System.EventHandler(this.MessageMonitoring_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMessages)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region Events
        private void MessageMonitoring_Load(object sender, EventArgs e)
        {
            ShowMessages();
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            ShowMessages();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Binds the received, processed, not recognised and failed messages. A database error is
        /// logged and leaves the grid as it was.
        /// </summary>
        private void ShowMessages()
        {
            try
            {
                // The statuses are passed as their int values. The grid defines no columns of its
                // own, so its columns are whatever this table holds.
                DataSet messages = new MessageController().ShowMessages((int)Enums.MessageStatus.Received, (int)Enums.MessageStatus.Processed,
                                                                        (int)Enums.MessageStatus.NotRecognized, (int)Enums.MessageStatus.Failed);
                // If the result is null or has no tables, the previous binding stays, so a Refresh
                // that returns nothing still shows the older list.
                if (messages != null && messages.Tables.Count > 0)
                {
                    dataGridViewMessages.DataSource = messages.Tables[0];
                }
            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }
        #endregion
    }
}

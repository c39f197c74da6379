/*
 * A dialog that shows an order's delimited fields in a read-only grid and posts a stored XML
 * transaction over HTTP, printing the server's reply beneath the grid. Callers get the form
 * through GetInstance, which keeps a single live form in a static field. ParseOrder must run
 * before the Send button is used, because it is what stores the URL and transaction that the click
 * handler uploads.
 */
using System;
using System.Data;
using System.Net;
using System.Windows.Forms;

namespace BriveVel
{
    /// <summary>
    /// Shipping request for an online-store order taken from a mailbox attachment. ParseOrder
    /// shows the order's pipe-delimited lines; Send posts the shipping setup's XML transaction to
    /// its XML URL and shows the shipping server's reply. One shared instance.
    /// </summary>
    public class ShippingRequest : Form
    {
        #region Member Variables
        /// <summary>
        /// A form shown modelessly is disposed when closed, and GetInstance then builds a fresh one
        /// in its place.
        /// </summary>
        private static ShippingRequest m_ShippingRequest;
        private string m_MailProtocol = string.Empty;
        private string m_ConnectedSoftware = string.Empty;
        private string m_QBCompanyFile = string.Empty;
        private int m_MessageID;
        private bool m_IsSentItemOpen;
        /// <summary>
        /// Both stay empty until ParseOrder sets them, and the Send handler reads them as they
        /// stand.
        /// </summary>
        private string m_XMLURL = string.Empty;
        private string m_XMLTransaction = string.Empty;
        #endregion

        #region Controls
        private System.Windows.Forms.DataGridView dataGridViewOrder;
        private System.Windows.Forms.TextBox textBoxReply;
        private System.Windows.Forms.Button buttonSend;
        private System.Windows.Forms.Button buttonClose;
        #endregion

        #region Constructor
        public ShippingRequest()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Returns the shared dialog, building a new one after the last was disposed.
        /// </summary>
        public static ShippingRequest GetInstance()
        {
            if (m_ShippingRequest == null || m_ShippingRequest.IsDisposed)
            {
                m_ShippingRequest = new ShippingRequest();
            }
            return m_ShippingRequest;
        }

        #region Properties
        public string MailProtocol
        {
            get { return m_MailProtocol; }
            set { m_MailProtocol = value; }
        }
        public string ConnectedSoftware
        {
            get { return m_ConnectedSoftware; }
            set { m_ConnectedSoftware = value; }
        }
        public string QBCompanyFile
        {
            get { return m_QBCompanyFile; }
            set { m_QBCompanyFile = value; }
        }
        public int MessageID
        {
            get { return m_MessageID; }
            set { m_MessageID = value; }
        }
        public bool IsSentItemOpen
        {
            get { return m_IsSentItemOpen; }
            set { m_IsSentItemOpen = value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Shows the order: one grid row per non-empty line, one column per "|" field. The URL and
        /// the XML transaction are kept for Send.
        /// </summary>
        public void ParseOrder(string orderData, string xmlURL, string xmlTransaction)
        {
            m_XMLURL = xmlURL;
            m_XMLTransaction = xmlTransaction;
            DataTable order = new DataTable();
            // Splitting on "\n" alone leaves a trailing "\r" on CRLF text, which then stays in the
            // last field of the line; lines that are only "\r" still trim to empty and are
            // skipped.
            foreach (string line in orderData.Split('\n'))
            {
                if (line.Trim() == string.Empty)
                {
                    continue;
                }
                string[] fields = line.Split('|');
                // Columns grow to fit the widest line seen so far: lines "a|b" then "c|d|e" give
                // Field1 to Field3, and the first row's Field3 stays DBNull.
                while (order.Columns.Count < fields.Length)
                {
                    order.Columns.Add("Field" + (order.Columns.Count + 1));
                }
                DataRow row = order.NewRow();
                for (int index = 0; index < fields.Length; index++)
                {
                    // Every index fits, because the loop above has already widened the table to
                    // fields.Length.
                    row[index] = fields[index];
                }
                order.Rows.Add(row);
            }
            // Binding a new table replaces any earlier order, and the old reply is cleared so it
            // is not shown next to the new order.
            dataGridViewOrder.DataSource = order;
            textBoxReply.Text = string.Empty;
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.dataGridViewOrder = new System.Windows.Forms.DataGridView();
            this.textBoxReply = new System.Windows.Forms.TextBox();
            this.buttonSend = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewOrder)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewOrder
            // 
            this.dataGridViewOrder.AllowUserToAddRows = false;
            this.dataGridViewOrder.Location = new System.Drawing.Point(12, 12);
            this.dataGridViewOrder.Name = "dataGridViewOrder";
            this.dataGridViewOrder.ReadOnly = true;
            this.dataGridViewOrder.RowHeadersVisible = false;
            this.dataGridViewOrder.Size = new System.Drawing.Size(660, 220);
            // 
            // textBoxReply
            // 
            this.textBoxReply.Location = new System.Drawing.Point(12, 240);
            this.textBoxReply.Multiline = true;
            this.textBoxReply.Name = "textBoxReply";
            this.textBoxReply.ReadOnly = true;
            this.textBoxReply.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxReply.Size = new System.Drawing.Size(660, 90);
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(486, 340);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(90, 25);
            this.buttonSend.Text = "&Send";
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(582, 340);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(90, 25);
            this.buttonClose.Text = "&Close";
            // 
            // ShippingRequest
            // 
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(684, 375);
            this.Controls.Add(this.dataGridViewOrder);
            this.Controls.Add(this.textBoxReply);
            this.Controls.Add(this.buttonSend);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShippingRequest";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Shipping Request";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewOrder)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Events
        /// <summary>
        /// Posts the XML transaction to the XML URL. A failure is logged and its message shown in
        /// place of the reply.
        /// </summary>
        private void buttonSend_Click(object sender, EventArgs e)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "text/xml";
                    // UploadString sends a POST and blocks the UI thread until the whole response
                    // body arrives, which then becomes the reply text.
                    textBoxReply.Text = client.UploadString(m_XMLURL, m_XMLTransaction);
                }
            }
            catch (Exception ex)
            {
                // Both the message and the stack trace go to the log; the dialog stays open so the
                // user can send again.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                textBoxReply.Text = ex.Message;
            }
        }
        #endregion
    }
}

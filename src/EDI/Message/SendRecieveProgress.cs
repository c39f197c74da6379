using System;
using System.ComponentModel;
using System.Windows.Forms;
using BriveVel;

namespace EDI.Message
{
    /// <summary>
    /// Progress window of a send/receive run. It runs one BriveVel.AutomaticSendRecieve pass in the
    /// background (the mailbox's drafts and POP3 mail, or one online store's new orders) and
    /// closes when the pass is over.
    /// </summary>
    public class SendRecieveProgress : Form
    {
        #region Local Variable

        private BackgroundWorker backgroundWorkerSendRecieve;
        private ProgressBar progressBar;
        private Label labelStatus;

        /// <summary>
        /// Runs the pass; each constructor sets it to the AutomaticSendRecieve run its arguments
        /// describe.
        /// </summary>
        private DoWorkEventHandler m_work;

        #endregion

        #region Constructors

        /// <summary>
        /// Sends the drafts and receives the mail of the mail setup.
        /// </summary>
        public SendRecieveProgress(Outlook outlook, string connectedSoftware, MYOBEntities.MYOBAccounts myobAccounts,
            DefaultAccountSettings accountSettings, string growLabel)
            : this(connectedSoftware)
        {
            m_work = delegate { new AutomaticSendRecieve(outlook, connectedSoftware, myobAccounts, accountSettings, growLabel); };
        }

        /// <summary>
        /// Fetches the eBay orders of a trading partner since updatedDate.
        /// </summary>
        public SendRecieveProgress(string service, DateTime updatedDate, string eBayToken, string tradingPartnerName, string eBayType)
            : this(tradingPartnerName)
        {
            m_work = delegate { new AutomaticSendRecieve(service, updatedDate, eBayToken, tradingPartnerName, eBayType); };
        }

        /// <summary>
        /// Fetches the orders of an osCommerce trading partner since updatedDate.
        /// </summary>
        public SendRecieveProgress(string service, DateTime updatedDate, string server, string userName, string password, string dbName, string tradingPartnerName)
            : this(tradingPartnerName)
        {
            m_work = delegate { new AutomaticSendRecieve(service, updatedDate, server, userName, password, dbName, tradingPartnerName); };
        }

        /// <summary>
        /// Fetches the orders of a Zen Cart trading partner since updatedDate.
        /// </summary>
        public SendRecieveProgress(string service, string server, DateTime updatedDate, string userName, string password, string dbName, string tradingPartnerName)
            : this(service, updatedDate, server, userName, password, dbName, tradingPartnerName)
        {
        }

        /// <summary>
        /// Fetches the orders of an X-Cart trading partner since updatedDate.
        /// </summary>
        public SendRecieveProgress(string service, string server, string userName, string password, string dbName, string tradingPartnerName, DateTime updatedDate)
            : this(service, updatedDate, server, userName, password, dbName, tradingPartnerName)
        {
        }

        private SendRecieveProgress(string title)
        {
            InitializeComponent();
            this.labelStatus.Text = title;
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.backgroundWorkerSendRecieve = new BackgroundWorker();
            this.progressBar = new ProgressBar();
            this.labelStatus = new Label();

            this.backgroundWorkerSendRecieve.DoWork += new DoWorkEventHandler(this.backgroundWorkerSendRecieve_DoWork);
            this.backgroundWorkerSendRecieve.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorkerSendRecieve_RunWorkerCompleted);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Dock = DockStyle.Top;
            this.labelStatus.Height = 30;
            this.progressBar.Name = "progressBar";
            this.progressBar.Dock = DockStyle.Top;
            this.progressBar.Style = ProgressBarStyle.Marquee;

            this.ClientSize = new System.Drawing.Size(360, 70);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelStatus);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ControlBox = false;
            this.Name = "SendRecieveProgress";
            this.Text = "Send/Receive";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Shown += new EventHandler(this.SendRecieveProgress_Shown);
        }

        #endregion

        #region Event Handlers

        private void SendRecieveProgress_Shown(object sender, EventArgs e)
        {
            this.backgroundWorkerSendRecieve.RunWorkerAsync();
        }

        private void backgroundWorkerSendRecieve_DoWork(object sender, DoWorkEventArgs e)
        {
            m_work(sender, e);
        }

        private void backgroundWorkerSendRecieve_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                CommonUtilities.WriteErrorLog(e.Error.Message);
                CommonUtilities.WriteErrorLog(e.Error.StackTrace);
            }
            this.Close();
        }

        #endregion
    }
}

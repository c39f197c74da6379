using System;
using System.Data;
using System.Data.Odbc;
using System.Windows.Forms;
using BriveVel;

namespace TradingPartnerDetails
{
    /// <summary>
    /// Dialog of the trading partners: one editable row per partner of trading_partner_schema.
    /// Mail partners need a name and e-mail address; online stores also their connection columns
    /// (an osCommerce, X-Cart or Zen Cart store keeps its table prefix in XSDLocation, its database
    /// port in eBayAuthToken and an SSH tunnel in eBayItemMapping, eBayDevId, eBayCertID and
    /// eBayAppId; an eBay partner keeps its token in eBayAuthToken and "SandBox" or another site
    /// type in CompanyName).
    /// </summary>
    public class TradingPartnerAddressBook : Form
    {
        #region Local Variable

        private static TradingPartnerAddressBook m_TradingPartnerAddressBook;

        private DataGridView dataGridViewTradingPartner;
        private Button buttonSave;
        private Button buttonClose;
        private DataTable m_tradingPartners;
        private OdbcDataAdapter m_adapter;

        #endregion

        #region Constructor

        private TradingPartnerAddressBook()
        {
            InitializeComponent();
        }

        public static TradingPartnerAddressBook GetInstance()
        {
            if (m_TradingPartnerAddressBook == null)
                m_TradingPartnerAddressBook = new TradingPartnerAddressBook();
            return m_TradingPartnerAddressBook;
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.dataGridViewTradingPartner = new DataGridView();
            this.buttonSave = new Button();
            this.buttonClose = new Button();
            FlowLayoutPanel buttons = new FlowLayoutPanel();

            this.dataGridViewTradingPartner.Name = "dataGridViewTradingPartner";
            this.dataGridViewTradingPartner.Dock = DockStyle.Fill;
            this.dataGridViewTradingPartner.AllowUserToAddRows = true;
            this.dataGridViewTradingPartner.AllowUserToDeleteRows = true;
            this.dataGridViewTradingPartner.DataError += new DataGridViewDataErrorEventHandler(this.dataGridViewTradingPartner_DataError);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Text = "Close";
            this.buttonClose.DialogResult = DialogResult.Cancel;
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 36;
            buttons.Controls.Add(this.buttonSave);
            buttons.Controls.Add(this.buttonClose);

            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(900, 400);
            this.Controls.Add(this.dataGridViewTradingPartner);
            this.Controls.Add(buttons);
            this.Name = "TradingPartnerAddressBook";
            this.Text = "Trading Partners";
            this.StartPosition = FormStartPosition.CenterParent;
            this.VisibleChanged += new EventHandler(this.TradingPartnerAddressBook_VisibleChanged);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Each time the dialog opens the partners are read again. The protocol column picks from
        /// mail_protocol; the id and the date of the last fetched order are not edited here.
        /// </summary>
        private void TradingPartnerAddressBook_VisibleChanged(object sender, EventArgs e)
        {
            if (!this.Visible)
                return;
            try
            {
                this.dataGridViewTradingPartner.DataSource = null;
                this.dataGridViewTradingPartner.Columns.Clear();
                m_tradingPartners = new DataTable();
                m_adapter = MailSettings.TradingPartner.GetTradingPartners(m_tradingPartners);
                this.dataGridViewTradingPartner.AutoGenerateColumns = true;
                this.dataGridViewTradingPartner.DataSource = m_tradingPartners;

                DataGridViewComboBoxColumn protocolColumn = new DataGridViewComboBoxColumn();
                protocolColumn.Name = "MailProtocolID";
                protocolColumn.HeaderText = "Protocol";
                protocolColumn.DataPropertyName = "MailProtocolID";
                protocolColumn.DataSource = BriveVel.MailSettings.MessageRules.GetServiceName();
                protocolColumn.ValueMember = "MailProtocolID";
                protocolColumn.DisplayMember = "Protocol";
                int index = this.dataGridViewTradingPartner.Columns["MailProtocolID"].Index;
                this.dataGridViewTradingPartner.Columns.RemoveAt(index);
                this.dataGridViewTradingPartner.Columns.Insert(index, protocolColumn);
                this.dataGridViewTradingPartner.Columns["TradingPartnerID"].ReadOnly = true;
                this.dataGridViewTradingPartner.Columns["LastUpdatedDate"].ReadOnly = true;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                MessageBox.Show(ex.Message, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes the added, changed and deleted partners to the database and reads them back.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {
                this.dataGridViewTradingPartner.EndEdit();
                this.BindingContext[m_tradingPartners].EndCurrentEdit();
                m_adapter.Update(m_tradingPartners);
                TradingPartnerAddressBook_VisibleChanged(sender, e);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                MessageBox.Show(ex.Message, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void dataGridViewTradingPartner_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            CommonUtilities.WriteErrorLog(e.Exception.Message);
        }

        #endregion
    }
}

/*
 * Edits the trading partner table in a single reusable dialog. Each time the form becomes visible,
 * it refills a DataTable through the adapter that GetTradingPartners returns. It lists the partner
 * names in row order and fills the protocol list with a blank entry followed by the protocol rows.
 * Choosing a name copies that row's columns into text boxes keyed by column name. Save and Delete
 * change the same DataTable, send the changes through that adapter and then reload everything,
 * which clears the selection. List and combo indexes stand for row positions, so both lists are
 * rebuilt together with their tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Windows.Forms;
using BriveVel;

namespace TradingPartnerDetails
{
    /// <summary>
    /// Dialog of the trading partners of trading_partner_schema: the partners by name, and the
    /// columns of the chosen one. Mail partners need a name and e-mail address; online stores also
    /// their connection columns (an osCommerce, X-Cart or Zen Cart store keeps its table prefix in
    /// XSDLocation, its database port in eBayAuthToken and an SSH tunnel in eBayItemMapping,
    /// eBayDevId, eBayCertID and eBayAppId; an eBay partner keeps its token in eBayAuthToken and
    /// "SandBox" or another site type in CompanyName).
    /// </summary>
    public class TradingPartnerAddressBook : Form
    {
        #region Local Variable

        private static TradingPartnerAddressBook m_TradingPartnerAddressBook;

        /// <summary>
        /// The columns edited in text boxes, in the order shown.
        /// </summary>
        private static readonly string[] TextColumns = new string[] { "TPName", "EmailID", "CompanyName", "UserName", "Password", "OSCWebStoreUrl", "OSCDatabase", "XSDLocation", "eBayAuthToken", "eBayDevId", "eBayAppId", "eBayCertID", "eBayItemMapping", "eBayShippingItem", "eBayDiscountItem" };

        private ListBox listBoxTradingPartner;
        private ComboBox comboBoxProtocol;
        /// <summary>
        /// Text box for each entry in TextColumns, keyed by column name; the load and save loops
        /// read and write row[key], so every key must be a column of the partner table.
        /// </summary>
        private Dictionary<string, TextBox> m_textBoxes = new Dictionary<string, TextBox>();
        private Button buttonNew;
        private Button buttonSave;
        private Button buttonDelete;
        private Button buttonClose;
        /// <summary>
        /// Rebuilt on each load; list box index i is row i of this table, since the names are added
        /// in row order.
        /// </summary>
        private DataTable m_tradingPartners;
        /// <summary>
        /// Protocol rows, or null when GetServiceName returns none; combo index i + 1 stands for
        /// row i, and index 0 is the blank entry.
        /// </summary>
        private DataTable m_protocols;
        /// <summary>
        /// Adapter that filled m_tradingPartners; Save and Delete call its Update to write the
        /// table's added, changed and deleted rows.
        /// </summary>
        private OdbcDataAdapter m_adapter;

        #endregion

        #region Constructor

        private TradingPartnerAddressBook()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Makes a new dialog only when none exists yet or the previous one has been disposed, for
        /// example after the user closed it.
        /// </summary>
        public static TradingPartnerAddressBook GetInstance()
        {
            if (m_TradingPartnerAddressBook == null || m_TradingPartnerAddressBook.IsDisposed)
                m_TradingPartnerAddressBook = new TradingPartnerAddressBook();
            return m_TradingPartnerAddressBook;
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.listBoxTradingPartner = new ListBox();
            this.comboBoxProtocol = new ComboBox();
            this.buttonNew = new Button();
            this.buttonSave = new Button();
            this.buttonDelete = new Button();
            this.buttonClose = new Button();
            TableLayoutPanel table = new TableLayoutPanel();
            FlowLayoutPanel buttons = new FlowLayoutPanel();

            this.listBoxTradingPartner.Name = "listBoxTradingPartner";
            this.listBoxTradingPartner.Dock = DockStyle.Left;
            this.listBoxTradingPartner.Width = 200;
            this.listBoxTradingPartner.SelectedIndexChanged += new EventHandler(this.listBoxTradingPartner_SelectedIndexChanged);
            this.comboBoxProtocol.Name = "comboBoxProtocol";
            this.comboBoxProtocol.DropDownStyle = ComboBoxStyle.DropDownList;
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Text = "New";
            this.buttonNew.Click += new EventHandler(this.buttonNew_Click);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.Click += new EventHandler(this.buttonDelete_Click);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Text = "Close";
            this.buttonClose.DialogResult = DialogResult.Cancel;

            table.Dock = DockStyle.Fill;
            table.ColumnCount = 2;
            table.AutoScroll = true;
            AddRow(table, "Protocol", this.comboBoxProtocol);
            foreach (string column in TextColumns)
            {
                TextBox textBox = new TextBox();
                textBox.Name = "textBox" + column;
                m_textBoxes.Add(column, textBox);
                AddRow(table, column, textBox);
            }
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 36;
            buttons.Controls.Add(this.buttonNew);
            buttons.Controls.Add(this.buttonSave);
            buttons.Controls.Add(this.buttonDelete);
            buttons.Controls.Add(this.buttonClose);

            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(640, 520);
            this.Controls.Add(table);
            this.Controls.Add(this.listBoxTradingPartner);
            this.Controls.Add(buttons);
            this.Name = "TradingPartnerAddressBook";
            this.Text = "Trading Partners";
            this.StartPosition = FormStartPosition.CenterParent;
            this.VisibleChanged += new EventHandler(this.TradingPartnerAddressBook_VisibleChanged);
        }

        /// <summary>
        /// Adds the label, then the control; with two columns the panel places each pair on its own
        /// row.
        /// </summary>
        private static void AddRow(TableLayoutPanel table, string label, Control control)
        {
            Label labelControl = new Label();
            labelControl.Text = label;
            labelControl.AutoSize = true;
            control.Dock = DockStyle.Fill;
            table.Controls.Add(labelControl);
            table.Controls.Add(control);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reads the partners and the protocols again and shows empty fields for a new partner.
        /// </summary>
        private void LoadTradingPartners()
        {
            // A new table is built on every load, so nothing from the previous one, including
            // unsaved changes, carries over.
            m_tradingPartners = new DataTable();
            m_adapter = MailSettings.TradingPartner.GetTradingPartners(m_tradingPartners);
            this.listBoxTradingPartner.Items.Clear();
            foreach (DataRow row in m_tradingPartners.Rows)
            {
                this.listBoxTradingPartner.Items.Add(row["TPName"].ToString());
            }
            m_protocols = BriveVel.MailSettings.MessageRules.GetServiceName();
            this.comboBoxProtocol.Items.Clear();
            this.comboBoxProtocol.Items.Add(string.Empty);
            if (m_protocols != null)
            {
                foreach (DataRow row in m_protocols.Rows)
                {
                    this.comboBoxProtocol.Items.Add(row["Protocol"].ToString());
                }
            }
            // Leaves the form ready for a new partner: no selection, blank protocol and empty
            // boxes.
            ClearFields();
        }

        private void ClearFields()
        {
            // If this raises SelectedIndexChanged, the handler returns at once for a negative
            // index.
            this.listBoxTradingPartner.SelectedIndex = -1;
            this.comboBoxProtocol.SelectedIndex = 0;
            foreach (TextBox textBox in m_textBoxes.Values)
            {
                textBox.Text = string.Empty;
            }
        }

        #endregion

        #region Event Handlers

        private void TradingPartnerAddressBook_VisibleChanged(object sender, EventArgs e)
        {
            // Only becoming visible triggers a reload; hiding the dialog raises this event too.
            if (!this.Visible)
                return;
            try
            {
                LoadTradingPartners();
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                MessageBox.Show(ex.Message, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows the columns of the chosen partner.
        /// </summary>
        private void listBoxTradingPartner_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = this.listBoxTradingPartner.SelectedIndex;
            if (index < 0)
                return;
            // Row position matches list position because LoadTradingPartners added the names in
            // row order.
            DataRow row = m_tradingPartners.Rows[index];
            foreach (KeyValuePair<string, TextBox> field in m_textBoxes)
            {
                field.Value.Text = row[field.Key].ToString();
            }
            // The blank entry stays chosen when no protocol row has this partner's MailProtocolID,
            // for example when it is DBNull; if several rows match, the last one wins.
            this.comboBoxProtocol.SelectedIndex = 0;
            if (m_protocols != null)
            {
                for (int i = 0; i < m_protocols.Rows.Count; i++)
                {
                    if (m_protocols.Rows[i]["MailProtocolID"].ToString() == row["MailProtocolID"].ToString())
                        this.comboBoxProtocol.SelectedIndex = i + 1;
                }
            }
        }

        private void buttonNew_Click(object sender, EventArgs e)
        {
            ClearFields();
        }

        /// <summary>
        /// Writes the fields to the chosen partner, or adds a new one when none is chosen.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {
                int index = this.listBoxTradingPartner.SelectedIndex;
                // No selection means a new partner: the row is filled first and only added to the
                // table below.
                DataRow row = index < 0 ? m_tradingPartners.NewRow() : m_tradingPartners.Rows[index];
                foreach (KeyValuePair<string, TextBox> field in m_textBoxes)
                {
                    row[field.Key] = field.Value.Text.Trim();
                }
                int protocol = this.comboBoxProtocol.SelectedIndex;
                // Combo index 0 is the blank entry and stores DBNull; index 2, for example, maps
                // to m_protocols.Rows[1].
                row["MailProtocolID"] = protocol > 0 ? m_protocols.Rows[protocol - 1]["MailProtocolID"] : DBNull.Value;
                if (index < 0)
                {
                    m_tradingPartners.Rows.Add(row);
                }
                m_adapter.Update(m_tradingPartners);
                // Reloading shows the stored data and clears the fields and the selection.
                LoadTradingPartners();
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                MessageBox.Show(ex.Message, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            int index = this.listBoxTradingPartner.SelectedIndex;
            if (index < 0)
                return;
            try
            {
                // Delete only marks the row; Update then sends the delete to the database.
                m_tradingPartners.Rows[index].Delete();
                m_adapter.Update(m_tradingPartners);
                LoadTradingPartners();
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                MessageBox.Show(ex.Message, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion
    }
}

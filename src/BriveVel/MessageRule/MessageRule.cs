/*
 * Keeps one dialog per process, which on being shown refills its choice lists, reloads the rules
 * from MessageRules and clears the fields. The list box and m_rules are filled in the same order,
 * so a list index is also a row index into m_rules. m_RuleId carries the current rule between the
 * handlers: the selection handler sets it, ClearFields resets it to -1, and Save and Delete read
 * it to tell a new rule from an existing one. After every successful save and every delete, the
 * rules are reloaded and the dialog goes back to an empty new rule.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BriveVel.MailSettings;

namespace BriveVel.MessageRule
{
    /// <summary>
    /// Dialog of the message rules. A rule matches received mail by trading partner, subject and
    /// attachment name, imports the attachment as a transaction type through a user mapping, and
    /// sets the message status it names on success or on error.
    /// </summary>
    public class MessageRule : Form
    {
        #region Local Variable

        /// <summary>
        /// The one instance handed out by GetInstance; a new form replaces it once it is disposed.
        /// </summary>
        private static MessageRule m_MessageRule;

        /// <summary>
        /// Id of the rule shown in the fields; -1 for a new rule.
        /// </summary>
        private long m_RuleId = -1;

        private ListBox listBoxRules;
        /// <summary>
        /// Rows in the same order as the listBoxRules items, so the selected list index picks the
        /// row in listBoxRules_SelectedIndexChanged.
        /// </summary>
        private DataTable m_rules;
        private TextBox textBoxName;
        private ComboBox comboBoxTradingPartner;
        private TextBox textBoxSubjectEquals;
        private TextBox textBoxSubjectContains;
        private TextBox textBoxFileEquals;
        private TextBox textBoxFileContains;
        private ComboBox comboBoxTransactionType;
        private ComboBox comboBoxMapping;
        private ComboBox comboBoxSuccessStatus;
        private ComboBox comboBoxErrorStatus;
        private CheckBox checkBoxActive;
        private CheckBox checkBoxChime;
        private CheckBox checkBoxAlarm;
        private Button buttonNew;
        private Button buttonSave;
        private Button buttonDelete;
        private Button buttonClose;

        #endregion

        #region Constructor

        private MessageRule()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The constructor is private, so callers get the form here and reuse it until it is
        /// disposed.
        /// </summary>
        public static MessageRule GetInstance()
        {
            if (m_MessageRule == null || m_MessageRule.IsDisposed)
                m_MessageRule = new MessageRule();
            return m_MessageRule;
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.listBoxRules = new ListBox();
            this.textBoxName = new TextBox();
            this.comboBoxTradingPartner = new ComboBox();
            this.textBoxSubjectEquals = new TextBox();
            this.textBoxSubjectContains = new TextBox();
            this.textBoxFileEquals = new TextBox();
            this.textBoxFileContains = new TextBox();
            this.comboBoxTransactionType = new ComboBox();
            this.comboBoxMapping = new ComboBox();
            this.comboBoxSuccessStatus = new ComboBox();
            this.comboBoxErrorStatus = new ComboBox();
            this.checkBoxActive = new CheckBox();
            this.checkBoxChime = new CheckBox();
            this.checkBoxAlarm = new CheckBox();
            this.buttonNew = new Button();
            this.buttonSave = new Button();
            this.buttonDelete = new Button();
            this.buttonClose = new Button();
            TableLayoutPanel table = new TableLayoutPanel();
            FlowLayoutPanel buttons = new FlowLayoutPanel();

            this.listBoxRules.Name = "listBoxRules";
            this.listBoxRules.Dock = DockStyle.Left;
            this.listBoxRules.Width = 200;
            this.listBoxRules.SelectedIndexChanged += new EventHandler(this.listBoxRules_SelectedIndexChanged);
            this.textBoxName.Name = "textBoxName";
            this.comboBoxTradingPartner.Name = "comboBoxTradingPartner";
            this.comboBoxTradingPartner.DropDownStyle = ComboBoxStyle.DropDownList;
            this.textBoxSubjectEquals.Name = "textBoxSubjectEquals";
            this.textBoxSubjectContains.Name = "textBoxSubjectContains";
            this.textBoxFileEquals.Name = "textBoxFileEquals";
            this.textBoxFileContains.Name = "textBoxFileContains";
            this.comboBoxTransactionType.Name = "comboBoxTransactionType";
            this.comboBoxTransactionType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxMapping.Name = "comboBoxMapping";
            this.comboBoxMapping.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxSuccessStatus.Name = "comboBoxSuccessStatus";
            this.comboBoxSuccessStatus.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxErrorStatus.Name = "comboBoxErrorStatus";
            this.comboBoxErrorStatus.DropDownStyle = ComboBoxStyle.DropDownList;
            this.checkBoxActive.Name = "checkBoxActive";
            this.checkBoxActive.Text = "Active";
            this.checkBoxChime.Name = "checkBoxChime";
            this.checkBoxChime.Text = "Sound chime";
            this.checkBoxAlarm.Name = "checkBoxAlarm";
            this.checkBoxAlarm.Text = "Sound alarm";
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
            AddRow(table, "Name", this.textBoxName);
            AddRow(table, "Trading partner", this.comboBoxTradingPartner);
            AddRow(table, "Subject equals", this.textBoxSubjectEquals);
            AddRow(table, "Subject contains", this.textBoxSubjectContains);
            AddRow(table, "Attachment equals", this.textBoxFileEquals);
            AddRow(table, "Attachment contains", this.textBoxFileContains);
            AddRow(table, "Transaction type", this.comboBoxTransactionType);
            AddRow(table, "Mapping", this.comboBoxMapping);
            AddRow(table, "Status on success", this.comboBoxSuccessStatus);
            AddRow(table, "Status on error", this.comboBoxErrorStatus);
            AddRow(table, string.Empty, this.checkBoxActive);
            AddRow(table, string.Empty, this.checkBoxChime);
            AddRow(table, string.Empty, this.checkBoxAlarm);
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 36;
            buttons.Controls.Add(this.buttonNew);
            buttons.Controls.Add(this.buttonSave);
            buttons.Controls.Add(this.buttonDelete);
            buttons.Controls.Add(this.buttonClose);

            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(700, 460);
            this.Controls.Add(table);
            this.Controls.Add(this.listBoxRules);
            this.Controls.Add(buttons);
            this.Name = "MessageRule";
            this.Text = "Message Rules";
            this.StartPosition = FormStartPosition.CenterParent;
            this.VisibleChanged += new EventHandler(this.MessageRule_VisibleChanged);
        }

        /// <summary>
        /// With ColumnCount 2, controls fill the table left to right, so each call adds one row:
        /// the label, then the control. An empty label keeps a check box in the second column.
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
        /// Fills the choices: trading partners by e-mail address (an empty entry matches any
        /// sender), the QuickBooks and MYOB transaction types, the user mappings and the statuses.
        /// </summary>
        private void FillChoices()
        {
            this.comboBoxTradingPartner.Items.Clear();
            // The empty first entry stands for any sender; ClearFields selects index 0 and relies
            // on it being here.
            this.comboBoxTradingPartner.Items.Add(string.Empty);
            DataTable tradingPartners = MessageRules.GetTradingPartner();
            if (tradingPartners != null)
            {
                foreach (DataRow row in tradingPartners.Rows)
                {
                    // Blank addresses are skipped, so the leading entry is the only empty one.
                    if (row[TradingPartnerColumns.EmailID.ToString()].ToString() != string.Empty)
                        this.comboBoxTradingPartner.Items.Add(row[TradingPartnerColumns.EmailID.ToString()].ToString());
                }
            }

            this.comboBoxTransactionType.Items.Clear();
            // Both enum name lists share one combo; the chosen name is saved as the transaction
            // type and matched back as item text when a rule is shown.
            this.comboBoxTransactionType.Items.AddRange(Enum.GetNames(typeof(ImportType)));
            this.comboBoxTransactionType.Items.AddRange(Enum.GetNames(typeof(MYOBImportType)));

            this.comboBoxMapping.Items.Clear();
            foreach (UserMappings map in new UserMappingsCollection().Load())
            {
                this.comboBoxMapping.Items.Add(map.Name);
            }

            FillStatus(this.comboBoxSuccessStatus, MessageRules.GetSuccessMessageStatus());
            FillStatus(this.comboBoxErrorStatus, MessageRules.GetErrorMessageStatus());
        }

        private static void FillStatus(ComboBox comboBox, DataTable status)
        {
            comboBox.Items.Clear();
            if (status != null)
            {
                foreach (DataRow row in status.Rows)
                {
                    comboBox.Items.Add(row[MessageStatusColumns.Name.ToString()].ToString());
                }
            }
        }

        private void LoadRules()
        {
            DataSet rules = MessageRules.GetMessageRulesDetails();
            // A null data set becomes an empty table, so the loop below and later row lookups run
            // on zero rows.
            m_rules = rules == null ? new DataTable() : rules.Tables[0];
            this.listBoxRules.Items.Clear();
            foreach (DataRow rule in m_rules.Rows)
            {
                this.listBoxRules.Items.Add(rule["Name"].ToString());
            }
        }

        private void ClearFields()
        {
            // -1 makes the next save create a rule and makes Delete do nothing.
            m_RuleId = -1;
            this.textBoxName.Text = string.Empty;
            // Needs FillChoices to have run first, because index 0 is its empty trading-partner
            // entry.
            this.comboBoxTradingPartner.SelectedIndex = 0;
            this.textBoxSubjectEquals.Text = string.Empty;
            this.textBoxSubjectContains.Text = string.Empty;
            this.textBoxFileEquals.Text = string.Empty;
            this.textBoxFileContains.Text = string.Empty;
            this.comboBoxTransactionType.SelectedIndex = -1;
            this.comboBoxMapping.SelectedIndex = -1;
            this.comboBoxSuccessStatus.SelectedIndex = -1;
            this.comboBoxErrorStatus.SelectedIndex = -1;
            this.checkBoxActive.Checked = true;
            this.checkBoxChime.Checked = false;
            this.checkBoxAlarm.Checked = false;
        }

        #endregion

        #region Event Handlers

        private void MessageRule_VisibleChanged(object sender, EventArgs e)
        {
            // VisibleChanged also fires on hiding, so the reload happens only when the form is
            // shown. FillChoices must come before ClearFields because of the trading-partner
            // index.
            if (!this.Visible)
                return;
            FillChoices();
            LoadRules();
            // The selection is cleared first; the handler returns on -1, so this does not
            // overwrite the fields.
            this.listBoxRules.SelectedIndex = -1;
            ClearFields();
        }

        /// <summary>
        /// Shows the selected rule in the fields for editing.
        /// </summary>
        private void listBoxRules_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is -1 whenever code clears the selection, and no row is read then.
            if (this.listBoxRules.SelectedIndex < 0)
                return;
            DataRow rule = m_rules.Rows[this.listBoxRules.SelectedIndex];
            m_RuleId = Convert.ToInt64(rule["RuleID"]);
            this.textBoxName.Text = rule["Name"].ToString();
            string tradingPartnerId = rule["TradingPartnerID"].ToString();
            // An empty TradingPartnerID means any sender and selects the empty entry; otherwise
            // the id is turned back into the address that the combo lists.
            this.comboBoxTradingPartner.SelectedItem = tradingPartnerId == string.Empty ? string.Empty : MessageRules.GetTradingPartnerEmailId(Convert.ToInt32(tradingPartnerId));
            this.textBoxSubjectEquals.Text = rule["CondSubEquals"].ToString();
            this.textBoxSubjectContains.Text = rule["CondSubMatches"].ToString();
            this.textBoxFileEquals.Text = rule["CondFileEquals"].ToString();
            this.textBoxFileContains.Text = rule["CondFileMatches"].ToString();
            this.comboBoxTransactionType.SelectedItem = rule["ActTransType"].ToString();
            // The stored value is matched as item text against the mapping names filled by
            // FillChoices.
            this.comboBoxMapping.SelectedItem = rule["ActUsingMappingId"].ToString();
            this.comboBoxSuccessStatus.SelectedItem = rule["OnCompleteStatusID"].ToString();
            this.comboBoxErrorStatus.SelectedItem = rule["OnCompleteErrStatusID"].ToString();
            // Checked only when the column holds exactly "Active".
            this.checkBoxActive.Checked = rule["RuleStatus"].ToString() == "Active";
            // The DBNull test runs first so Convert never sees a null; only the value 1 turns the
            // box on, so 0 or 2 leave it off.
            this.checkBoxChime.Checked = rule["SoundChime"] != DBNull.Value && Convert.ToInt32(rule["SoundChime"]) == 1;
            this.checkBoxAlarm.Checked = rule["SoundAlarm"] != DBNull.Value && Convert.ToInt32(rule["SoundAlarm"]) == 1;
        }

        private void buttonNew_Click(object sender, EventArgs e)
        {
            this.listBoxRules.SelectedIndex = -1;
            ClearFields();
        }

        /// <summary>
        /// Saves the fields as a new rule or over the selected one. The name must be given and
        /// unused by other rules, and the mapping must suit the transaction type.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            // Trimmed, so a name of spaces only counts as empty and is refused.
            string name = this.textBoxName.Text.Trim();
            string transactionType = Convert.ToString(this.comboBoxTransactionType.SelectedItem);
            string mapping = Convert.ToString(this.comboBoxMapping.SelectedItem);
            // m_RuleId is -1 for a new rule and the selected rule's id otherwise.
            if (name == string.Empty || MessageRules.IsExistRule(name, m_RuleId))
            {
                MessageBox.Show(MessageCodes.GetValue("RuleNameMsg"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.textBoxName.Focus();
                return;
            }
            // A rule holding only the id is built just to call MatchTypeWithMapping; the full rule
            // is built after both checks pass.
            MessageRules rules = new MessageRules(m_RuleId, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, false, false);
            // With no mapping chosen, the type check is skipped.
            if (mapping != string.Empty && !rules.MatchTypeWithMapping(transactionType, mapping))
            {
                MessageBox.Show(MessageCodes.GetValue("RuleMappingMsg"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.comboBoxMapping.Focus();
                return;
            }
            string email = Convert.ToString(this.comboBoxTradingPartner.SelectedItem);
            // The chosen address is turned back into its id; the empty entry stays an empty id.
            string tradingPartnerId = email == string.Empty ? string.Empty : MessageRules.GetTradingPartnerId(email).ToString();
            rules = new MessageRules(m_RuleId, name, tradingPartnerId, this.textBoxSubjectEquals.Text, this.textBoxSubjectContains.Text,
                this.textBoxFileEquals.Text, this.textBoxFileContains.Text, transactionType, mapping,
                Convert.ToString(this.comboBoxSuccessStatus.SelectedItem), Convert.ToString(this.comboBoxErrorStatus.SelectedItem),
                this.checkBoxActive.Checked.ToString(), this.checkBoxChime.Checked, this.checkBoxAlarm.Checked);
            // On success the form returns to a new empty rule; on failure the fields are kept so
            // the user can try again.
            if (rules.SaveMessageRuleDetails())
            {
                LoadRules();
                this.listBoxRules.SelectedIndex = -1;
                ClearFields();
            }
            else
            {
                MessageBox.Show(MessageCodes.GetValue("ZaldaBex ER018"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // No rule is selected, so there is nothing to delete.
            if (m_RuleId == -1)
                return;
            // There is no confirmation, and the list is reloaded whatever the delete did.
            MessageRules.DeleteMessageRuleByID(m_RuleId);
            LoadRules();
            this.listBoxRules.SelectedIndex = -1;
            ClearFields();
        }

        #endregion
    }
}

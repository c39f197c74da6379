/*
 * A Windows Forms dialog for editing the stored mail account and the send/receive schedule;
 * callers get it only through GetInstance. InitializeComponent builds every control in code inside
 * a two-column table and wires two handlers. VisibleChanged refills the protocol list and the
 * fields each time the form is shown. The Save click turns the fields into a MailSetup and saves
 * it. A failed save or an exception shows an error box and leaves the dialog open.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BriveVel;
using MailSettings;

namespace MailConfigurations
{
    /// <summary>
    /// Dialog of the mail setup: the POP3 and SMTP servers and account the EDI mailbox sends and
    /// receives with, and the automatic send/receive schedule. It keeps one row in
    /// mail_setup_schema through MailSettings.MailSetup.
    /// </summary>
    public class MailConfigurationSettings : Form
    {
        #region Local Variable

        /// <summary>
        /// The instance every GetInstance call shares; a disposed one is replaced rather than
        /// reused, because a disposed Form cannot be shown again.
        /// </summary>
        private static MailConfigurationSettings m_MailConfigurationSettings;

        private ComboBox comboBoxProtocol;
        private TextBox textBoxIncomingServer;
        private TextBox textBoxInPort;
        private TextBox textBoxOutgoingServer;
        private TextBox textBoxOutPort;
        private CheckBox checkBoxSSL;
        private TextBox textBoxUserName;
        private TextBox textBoxEmail;
        private TextBox textBoxPassword;
        private CheckBox checkBoxRememberPassword;
        private CheckBox checkBoxAuto;
        private CheckBox checkBoxSend;
        private CheckBox checkBoxReceive;
        private NumericUpDown numericUpDownMinutes;
        private Button buttonSave;
        private Button buttonCancel;

        #endregion

        #region Constructor

        /// <summary>
        /// Private, so the only way to create the dialog is GetInstance.
        /// </summary>
        private MailConfigurationSettings()
        {
            InitializeComponent();
        }

        public static MailConfigurationSettings GetInstance()
        {
            if (m_MailConfigurationSettings == null || m_MailConfigurationSettings.IsDisposed)
                m_MailConfigurationSettings = new MailConfigurationSettings();
            return m_MailConfigurationSettings;
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Row order on screen follows the order of the AddRow calls below, since each call fills
        /// one label cell and one control cell of the two-column table.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxProtocol = new ComboBox();
            this.textBoxIncomingServer = new TextBox();
            this.textBoxInPort = new TextBox();
            this.textBoxOutgoingServer = new TextBox();
            this.textBoxOutPort = new TextBox();
            this.checkBoxSSL = new CheckBox();
            this.textBoxUserName = new TextBox();
            this.textBoxEmail = new TextBox();
            this.textBoxPassword = new TextBox();
            this.checkBoxRememberPassword = new CheckBox();
            this.checkBoxAuto = new CheckBox();
            this.checkBoxSend = new CheckBox();
            this.checkBoxReceive = new CheckBox();
            this.numericUpDownMinutes = new NumericUpDown();
            this.buttonSave = new Button();
            this.buttonCancel = new Button();

            TableLayoutPanel table = new TableLayoutPanel();
            table.Dock = DockStyle.Fill;
            table.ColumnCount = 2;
            table.AutoScroll = true;
            this.comboBoxProtocol.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxProtocol.Name = "comboBoxProtocol";
            this.textBoxIncomingServer.Name = "textBoxIncomingServer";
            this.textBoxInPort.Name = "textBoxInPort";
            this.textBoxOutgoingServer.Name = "textBoxOutgoingServer";
            this.textBoxOutPort.Name = "textBoxOutPort";
            this.checkBoxSSL.Name = "checkBoxSSL";
            this.checkBoxSSL.Text = "SSL";
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxEmail.Name = "textBoxEmail";
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.checkBoxRememberPassword.Name = "checkBoxRememberPassword";
            this.checkBoxRememberPassword.Text = "Remember password";
            this.checkBoxAuto.Name = "checkBoxAuto";
            this.checkBoxAuto.Text = "Automatic send/receive";
            this.checkBoxSend.Name = "checkBoxSend";
            this.checkBoxSend.Text = "Send";
            this.checkBoxReceive.Name = "checkBoxReceive";
            this.checkBoxReceive.Text = "Receive";
            this.numericUpDownMinutes.Name = "numericUpDownMinutes";
            this.numericUpDownMinutes.Minimum = 1;
            this.numericUpDownMinutes.Maximum = 1440;
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.DialogResult = DialogResult.Cancel;

            AddRow(table, "Protocol", this.comboBoxProtocol);
            AddRow(table, "Incoming server", this.textBoxIncomingServer);
            AddRow(table, "Incoming port", this.textBoxInPort);
            AddRow(table, "Outgoing server", this.textBoxOutgoingServer);
            AddRow(table, "Outgoing port", this.textBoxOutPort);
            AddRow(table, string.Empty, this.checkBoxSSL);
            AddRow(table, "User name", this.textBoxUserName);
            AddRow(table, "E-mail", this.textBoxEmail);
            AddRow(table, "Password", this.textBoxPassword);
            AddRow(table, string.Empty, this.checkBoxRememberPassword);
            AddRow(table, string.Empty, this.checkBoxAuto);
            AddRow(table, string.Empty, this.checkBoxSend);
            AddRow(table, string.Empty, this.checkBoxReceive);
            AddRow(table, "Every (minutes)", this.numericUpDownMinutes);
            AddRow(table, string.Empty, this.buttonSave);
            AddRow(table, string.Empty, this.buttonCancel);

            this.AcceptButton = this.buttonSave;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(420, 480);
            this.Controls.Add(table);
            this.Name = "MailConfigurationSettings";
            this.Text = "Mail Settings";
            this.StartPosition = FormStartPosition.CenterParent;
            this.VisibleChanged += new EventHandler(this.MailConfigurationSettings_VisibleChanged);
        }

        /// <summary>
        /// The label goes into the first column and the control into the second; an empty label
        /// leaves the first cell blank for check boxes and buttons.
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

        #region Event Handlers

        /// <summary>
        /// Each time the dialog opens it shows the stored setup, or empty fields when there is none.
        /// </summary>
        private void MailConfigurationSettings_VisibleChanged(object sender, EventArgs e)
        {
            // The event also fires when the form is hidden; only a showing reloads the fields.
            if (!this.Visible)
                return;
            // Cleared first, or each showing would append the protocols again.
            this.comboBoxProtocol.Items.Clear();
            // Each row gives the shown name (Protocol) and the MailProtocolID used below to find
            // the stored choice.
            DataTable protocols = BriveVel.MailSettings.MessageRules.GetServiceName();
            if (protocols != null)
            {
                foreach (DataRow row in protocols.Rows)
                {
                    this.comboBoxProtocol.Items.Add(row["Protocol"].ToString());
                }
            }
            // Selecting the first protocol gives a new setup with no stored row a default; with no
            // protocols SelectedItem stays null, and Save then passes an empty string.
            if (this.comboBoxProtocol.Items.Count > 0)
                this.comboBoxProtocol.SelectedIndex = 0;

            using (DataSet ds = MailSetup.GetMailSetupDetails())
            {
                if (ds == null || ds.Tables[0].Rows.Count == 0)
                    return;
                DataRow row = ds.Tables[0].Rows[0];
                if (protocols != null)
                {
                    foreach (DataRow protocol in protocols.Rows)
                    {
                        // Ids are compared as strings so the column types of the two tables need
                        // not match; when none matches, the first protocol stays selected.
                        if (protocol["MailProtocolID"].ToString() == row["MailProtocolID"].ToString())
                            this.comboBoxProtocol.SelectedItem = protocol["Protocol"].ToString();
                    }
                }
                this.textBoxInPort.Text = row["InPort"].ToString();
                this.textBoxOutPort.Text = row["OutPort"].ToString();
                this.checkBoxSSL.Checked = IsSet(row["IsSSL"]);
                this.textBoxIncomingServer.Text = row["IncomingServer"].ToString();
                this.textBoxOutgoingServer.Text = row["OutgoingServer"].ToString();
                this.textBoxUserName.Text = row["UserName"].ToString();
                this.textBoxEmail.Text = row["Email"].ToString();
                this.textBoxPassword.Text = row["Password"].ToString();
                // Checked exactly when a password is stored; an empty Password leaves the box
                // clear.
                this.checkBoxRememberPassword.Checked = row["Password"].ToString() != string.Empty;
                this.checkBoxAuto.Checked = IsSet(row["AutoFlag"]);
                this.checkBoxSend.Checked = IsSet(row["OutboundFlag"]);
                this.checkBoxReceive.Checked = IsSet(row["InboundFlag"]);
                // Math.Max raises a stored value below the control's Minimum to 1, e.g. 0 shows as
                // 1.
                if (row["ScheduleInMin"] != DBNull.Value)
                    this.numericUpDownMinutes.Value = Math.Max(this.numericUpDownMinutes.Minimum, Convert.ToDecimal(row["ScheduleInMin"]));
            }
        }

        /// <summary>
        /// Replaces the stored setup with the fields. The password is stored only when it is to be
        /// remembered; otherwise sending and receiving ask for it.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Server names, ports, user name and e-mail are trimmed; the password is passed as
                // typed, so its spaces are kept.
                MailSetup mailSetup = new MailSetup(Convert.ToString(this.comboBoxProtocol.SelectedItem), this.textBoxIncomingServer.Text.Trim(), this.textBoxOutgoingServer.Text.Trim(),
                    this.textBoxInPort.Text.Trim(), this.textBoxOutPort.Text.Trim(), this.checkBoxSSL.Checked, this.textBoxUserName.Text.Trim(), this.textBoxEmail.Text.Trim(), this.textBoxPassword.Text,
                    this.checkBoxAuto.Checked, this.checkBoxSend.Checked, this.checkBoxReceive.Checked, Convert.ToInt32(this.numericUpDownMinutes.Value));
                // Set before SaveMailSetupDetails so the save sees whether to keep the password.
                mailSetup.IsPasswordRemembered = this.checkBoxRememberPassword.Checked;
                if (mailSetup.SaveMailSetupDetails())
                {
                    // Only a successful save changes the shared IsAutoFlag; a failed one leaves it
                    // as it was.
                    CommonUtilities.GetInstance().IsAutoFlag = this.checkBoxAuto.Checked;
                    // Lets a ShowDialog caller read OK after Close.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    // A false return keeps the dialog open with the fields as entered, so they can
                    // be corrected.
                    MessageBox.Show(MessageCodes.GetValue("ZaldaBex ER018"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // Catches conversion errors from building MailSetup as well as save errors; only
                // the message is logged.
                CommonUtilities.WriteErrorLog(ex.Message);
                MessageBox.Show(ex.Message, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// DBNull counts as not set; otherwise only the value 1 counts, e.g. 1 gives true while 0
        /// or 2 give false.
        /// </summary>
        private static bool IsSet(object flag)
        {
            return flag != DBNull.Value && Convert.ToInt32(flag) == 1;
        }

        #endregion
    }
}

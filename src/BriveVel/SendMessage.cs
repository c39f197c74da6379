/*
 * Compose form for an EDI mail message: the user fills To, Cc, Subject and body, then either saves
 * a draft or sends. Both buttons go through SaveToOutbox, which asks Outlook to store the form as
 * a draft. For a message opened new with a file, it also copies that file into the outbox Send
 * directory and stores it as the message's attachment through MessageController. Sending then
 * loads SMTP credentials from the mail setup and hands the form to Outlook.Send. The message id is
 * the shared state: 0 marks a new message, and the attachment path matters only while the message
 * is still new.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using EDI.Message;

namespace BriveVel
{
    /// <summary>
    /// Compose window of the EDI mailbox. The message is kept in the outbox (with the file it was
    /// opened with as its attachment) when it is saved as a draft, and moves to the sent items once
    /// the SMTP server has taken it.
    /// </summary>
    public class SendMessage : Form
    {
        #region Local Variable

        /// <summary>
        /// Zero means the message is not yet stored; the file-path constructor leaves it at 0.
        /// </summary>
        private int m_messageId;
        /// <summary>
        /// Set when the form is constructed, so a new message carries the time the window opened
        /// unless MessageDate is assigned.
        /// </summary>
        private DateTime m_messageDate = DateTime.Now;
        private string m_refMessageId = string.Empty;
        private string m_attachFile = string.Empty;

        public TextBox textBoxTo;
        public TextBox textBoxCc;
        public TextBox textBoxSubject;
        public RichTextBox richTextBoxBody;
        private Label labelAttachment;
        private Button buttonSend;
        private Button buttonSaveDraft;
        private Button buttonCancel;

        #endregion

        #region Constructors

        /// <summary>
        /// Opens stored message messageId, or a new message when it is 0.
        /// </summary>
        public SendMessage(int messageId)
        {
            InitializeComponent();
            m_messageId = messageId;
        }

        /// <summary>
        /// Opens a new message with the file at attachFile as its attachment.
        /// </summary>
        public SendMessage(string attachFile)
        {
            InitializeComponent();
            m_attachFile = attachFile;
            this.labelAttachment.Text = Path.GetFileName(attachFile);
        }

        #endregion

        #region Properties

        public int MessageId
        {
            get { return m_messageId; }
            set { m_messageId = value; }
        }
        public DateTime MessageDate
        {
            get { return m_messageDate; }
            set { m_messageDate = value; }
        }
        public string RefMessageId
        {
            get { return m_refMessageId; }
            set { m_refMessageId = value; }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// The body is added to Controls first, then the header table, then the buttons. WinForms
        /// docks in the reverse of that order, so the bottom and top panels claim their space
        /// before the body fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxTo = new TextBox();
            this.textBoxCc = new TextBox();
            this.textBoxSubject = new TextBox();
            this.richTextBoxBody = new RichTextBox();
            this.labelAttachment = new Label();
            this.buttonSend = new Button();
            this.buttonSaveDraft = new Button();
            this.buttonCancel = new Button();
            TableLayoutPanel table = new TableLayoutPanel();
            FlowLayoutPanel buttons = new FlowLayoutPanel();

            this.textBoxTo.Name = "textBoxTo";
            this.textBoxCc.Name = "textBoxCc";
            this.textBoxSubject.Name = "textBoxSubject";
            this.richTextBoxBody.Name = "richTextBoxBody";
            this.labelAttachment.Name = "labelAttachment";
            this.labelAttachment.AutoSize = true;
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Text = "Send";
            this.buttonSend.Click += new EventHandler(this.buttonSend_Click);
            this.buttonSaveDraft.Name = "buttonSaveDraft";
            this.buttonSaveDraft.Text = "Save Draft";
            this.buttonSaveDraft.Click += new EventHandler(this.buttonSaveDraft_Click);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.DialogResult = DialogResult.Cancel;

            table.Dock = DockStyle.Top;
            table.Height = 110;
            table.ColumnCount = 2;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(table, "To", this.textBoxTo);
            AddRow(table, "Cc", this.textBoxCc);
            AddRow(table, "Subject", this.textBoxSubject);
            AddRow(table, "Attachment", this.labelAttachment);
            this.richTextBoxBody.Dock = DockStyle.Fill;
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 36;
            buttons.Controls.Add(this.buttonSend);
            buttons.Controls.Add(this.buttonSaveDraft);
            buttons.Controls.Add(this.buttonCancel);

            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(600, 440);
            this.Controls.Add(this.richTextBoxBody);
            this.Controls.Add(table);
            this.Controls.Add(buttons);
            this.Name = "SendMessage";
            this.Text = "Message";
            this.StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// The table has two columns, so each call fills one row with the caption and then the
        /// control, and the call order sets the row order.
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
        /// Saves the message to the outbox. A new message is inserted and gets its id, and the file
        /// it was opened with is stored as its attachment (from a copy, as storing removes the file).
        /// </summary>
        internal bool SaveToOutbox()
        {
            Outlook outlook = new Outlook();
            // Read before SaveDraft runs, so the test reflects how the form was opened, whatever
            // SaveDraft does to MessageId.
            bool isNew = m_messageId == 0;
            if (!outlook.SaveDraft(this))
                return false;
            if (isNew)
            {
                MessageController controller = new MessageController();
                // A message opened by id has no attach path, so only a form built from a file
                // reaches this branch. A path whose file is gone is skipped, and the save still
                // counts as done.
                if (m_attachFile != string.Empty && File.Exists(m_attachFile))
                {
                    string copy = Path.Combine(outlook.GetDirectory(Path.DirectorySeparatorChar + "Send"), Path.GetFileName(m_attachFile));
                    // Overwrite is on, so a file of the same name already in the Send directory is
                    // replaced.
                    File.Copy(m_attachFile, copy, true);
                    EDI.Message.Message message = new EDI.Message.Message();
                    MailAttachment attachment = new MailAttachment();
                    // m_messageId is read after SaveDraft, so the attachment takes whatever id the
                    // draft save left on the form.
                    attachment.MessageID = m_messageId;
                    attachment.AttachName = Path.GetFileName(m_attachFile);
                    attachment.AttachFile = copy;
                    attachment.Status = ((int)PROCESS_TYPE.OUTBOX).ToString();
                    message.MailAttachment.Add(attachment);
                    return controller.SaveAttachment(message);
                }
            }
            return true;
        }

        #endregion

        #region Event Handlers

        private void buttonSaveDraft_Click(object sender, EventArgs e)
        {
            if (SaveToOutbox())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                MessageBox.Show(MessageCodes.GetValue("ZaldaBex ER018"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Saves the message, then sends it with the mail setup's SMTP server and account.
        /// </summary>
        private void buttonSend_Click(object sender, EventArgs e)
        {
            try
            {
                // The message is stored before sending, so a send that fails or throws still
                // leaves it in the outbox.
                if (!SaveToOutbox())
                {
                    MessageBox.Show(MessageCodes.GetValue("ZaldaBex ER018"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                Outlook outlook = new Outlook();
                using (DataSet mailSetup = global::MailSettings.MailSetup.GetMailSetupDetails())
                {
                    // Credentials are taken only from a setup with exactly one row; with none or
                    // several, Outlook sends with its own Username and Password values.
                    if (mailSetup != null && mailSetup.Tables[0].Rows.Count == 1)
                    {
                        outlook.Username = mailSetup.Tables[0].Rows[0].ItemArray[7].ToString();
                        outlook.Password = mailSetup.Tables[0].Rows[0].ItemArray[9].ToString();
                    }
                }
                // On a false result the form stays open and no message is shown.
                if (outlook.Send(this))
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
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

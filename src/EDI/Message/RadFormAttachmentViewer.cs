/*
 * Read-only dialog that shows attachment text in one multiline box filling the window, with both
 * scroll bars and no word wrap, so long lines scroll sideways.
 */
using System.Windows.Forms;

namespace EDI.Message
{
    /// <summary>
    /// Shows the text of one mailbox attachment, read only.
    /// </summary>
    public class RadFormAttachmentViewer : Form
    {
        private TextBox textBoxAttachment;

        public RadFormAttachmentViewer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The attachment text shown.
        /// </summary>
        public string AttachmentContent
        {
            get { return this.textBoxAttachment.Text; }
            // Replaces the whole text at once; ReadOnly blocks the user from editing, but code can
            // still set it.
            set { this.textBoxAttachment.Text = value; }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.textBoxAttachment = new TextBox();
            this.textBoxAttachment.Name = "textBoxAttachment";
            this.textBoxAttachment.Dock = DockStyle.Fill;
            this.textBoxAttachment.Multiline = true;
            this.textBoxAttachment.ReadOnly = true;
            this.textBoxAttachment.ScrollBars = ScrollBars.Both;
            this.textBoxAttachment.WordWrap = false;
            this.ClientSize = new System.Drawing.Size(640, 420);
            this.Controls.Add(this.textBoxAttachment);
            this.Name = "RadFormAttachmentViewer";
            this.Text = "Attachment";
            this.StartPosition = FormStartPosition.CenterParent;
        }

        #endregion
    }
}

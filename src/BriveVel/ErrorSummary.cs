/*
 * Builds a fixed-size dialog in code: the message sits in a read-only, vertically scrolling
 * multiline text box, and an OK button closes it with DialogResult.OK when it is shown with
 * ShowDialog.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BriveVel
{
    /// <summary>
    /// Shows the error messages QuickBooks returned for a record, in a read-only box with OK.
    /// </summary>
    public class ErrorSummary : Form
    {
        private TextBox textBoxMessage;
        private Button buttonOK;

        public ErrorSummary(string message)
        {
            Text = MessageCodes.GetValue("ProductName");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(460, 260);

            textBoxMessage = new TextBox();
            textBoxMessage.Multiline = true;
            textBoxMessage.ReadOnly = true;
            textBoxMessage.ScrollBars = ScrollBars.Vertical;
            textBoxMessage.Location = new Point(12, 12);
            textBoxMessage.Size = new Size(436, 200);
            // A null message shows as empty. Every line break becomes \r\n, which a Windows text
            // box needs, and existing \r\n pairs are first collapsed to \n so they are not
            // doubled.
            textBoxMessage.Text = (message ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\r\n");
            Controls.Add(textBoxMessage);

            buttonOK = new Button();
            buttonOK.Text = "OK";
            buttonOK.DialogResult = DialogResult.OK;
            // Right-aligned with a 12-pixel margin: 373 + 75 = 448 = 460 - 12.
            buttonOK.Location = new Point(373, 224);
            buttonOK.Size = new Size(75, 26);
            Controls.Add(buttonOK);
            AcceptButton = buttonOK;
            ActiveControl = buttonOK;
        }
    }
}

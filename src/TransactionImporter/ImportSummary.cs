using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BriveVel;

namespace TransactionImporter
{
    /// <summary>
    /// Shows the result of an import or export: how many records were added, failed and
    /// skipped, the messages gathered on the way, and the data table when it has rows.
    /// </summary>
    public class ImportSummary : Form
    {
        private Label labelSuccess;
        private Label labelFail;
        private Label labelSkip;
        private TextBox textBoxSDKMessage;
        private DataGridView dataGridViewSummary;
        private Button buttonOK;

        public ImportSummary()
        {
            Text = MessageCodes.GetValue("ProductName");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(520, 420);

            labelSuccess = NewLabel(12);
            labelFail = NewLabel(34);
            labelSkip = NewLabel(56);

            textBoxSDKMessage = new TextBox();
            textBoxSDKMessage.Multiline = true;
            textBoxSDKMessage.ReadOnly = true;
            textBoxSDKMessage.ScrollBars = ScrollBars.Both;
            textBoxSDKMessage.Location = new Point(12, 82);
            textBoxSDKMessage.Size = new Size(496, 160);
            Controls.Add(textBoxSDKMessage);

            dataGridViewSummary = new DataGridView();
            dataGridViewSummary.ReadOnly = true;
            dataGridViewSummary.AllowUserToAddRows = false;
            dataGridViewSummary.Location = new Point(12, 250);
            dataGridViewSummary.Size = new Size(496, 124);
            dataGridViewSummary.Visible = false;
            Controls.Add(dataGridViewSummary);

            buttonOK = new Button();
            buttonOK.Text = "OK";
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(433, 384);
            buttonOK.Size = new Size(75, 26);
            Controls.Add(buttonOK);
            AcceptButton = buttonOK;
            ActiveControl = buttonOK;
        }

        private Label NewLabel(int top)
        {
            Label label = new Label();
            label.Location = new Point(12, top);
            label.Size = new Size(496, 20);
            Controls.Add(label);
            return label;
        }

        /// <summary>
        /// Line telling how many records were added.
        /// </summary>
        public string SuccesMsg
        {
            get { return labelSuccess.Text; }
            set { labelSuccess.Text = value; }
        }

        /// <summary>
        /// Line telling how many records failed.
        /// </summary>
        public string FailMsg
        {
            get { return labelFail.Text; }
            set { labelFail.Text = value; }
        }

        /// <summary>
        /// Line telling how many records were skipped; empty when none were.
        /// </summary>
        public string SkipMsg
        {
            get { return labelSkip.Text; }
            set { labelSkip.Text = value; }
        }

        /// <summary>
        /// The messages QuickBooks or MYOB returned.
        /// </summary>
        public string SDKMSG
        {
            get { return textBoxSDKMessage.Text; }
            set { textBoxSDKMessage.Text = (value ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\r\n"); }
        }

        /// <summary>
        /// Rows shown under the messages; the grid stays hidden when there are none.
        /// </summary>
        public DataTable SummaryTable
        {
            get { return dataGridViewSummary.DataSource as DataTable; }
            set
            {
                dataGridViewSummary.DataSource = value;
                dataGridViewSummary.Visible = value != null && value.Rows.Count > 0;
            }
        }
    }
}

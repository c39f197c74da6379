using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BriveVel
{
    /// <summary>
    /// The survey popup of the trial. The Survey value under the program's registry key says
    /// whether it is still to be shown ("false"); the user can turn it off here.
    /// </summary>
    public class PopUpMessage : Form
    {
        private const string RegistryKeyName = @"SOFTWARE\PririLor\Connection";

        private Button buttonClose;
        private Button buttonDoNotShow;

        public PopUpMessage()
        {
            Text = MessageCodes.GetValue("ProductName");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(320, 60);

            buttonDoNotShow = new Button();
            buttonDoNotShow.Text = "Do not show again";
            buttonDoNotShow.Location = new Point(12, 17);
            buttonDoNotShow.Size = new Size(140, 26);
            buttonDoNotShow.Click += new EventHandler(buttonDoNotShow_Click);
            Controls.Add(buttonDoNotShow);

            buttonClose = new Button();
            buttonClose.Text = "Close";
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(233, 17);
            buttonClose.Size = new Size(75, 26);
            Controls.Add(buttonClose);
            CancelButton = buttonClose;
        }

        /// <summary>
        /// The named value under the program's registry key, or an empty string when it is not
        /// there.
        /// </summary>
        public string GetSurveyValueFromReg(string valueName)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryKeyName);
                if (key != null)
                {
                    object value = key.GetValue(valueName);
                    key.Close();
                    if (value != null)
                    {
                        return value.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
            }
            return string.Empty;
        }

        private void buttonDoNotShow_Click(object sender, EventArgs e)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryKeyName);
                key.SetValue("Survey", "true");
                key.Close();
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
            }
            DialogResult = DialogResult.OK;
        }
    }
}

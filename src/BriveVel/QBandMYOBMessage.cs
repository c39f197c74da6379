/*
 * Shows a message in a small always-on-top dialog that closes itself shortly after opening, or
 * sooner when OK is clicked. Load blocks the UI thread for one second, then starts a pool timer
 * whose first tick, one second later, closes the form. FormClosing disposes the timer, so its
 * five-second repeats stop.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace BriveVel
{
    public partial class QBandMYOBMessage : Form
    {
        private System.Threading.Timer myTimer;
        private TimerCallback timerCallBK;

        public QBandMYOBMessage(string message)
        {
            InitializeComponent();
            textBoxMessage.Text = message;
            timerCallBK = new TimerCallback(MyTimerEvent);
        }

        private void QBandMYOBMessage_Load(object sender, EventArgs e)
        {
            Thread.Sleep(1000);
            myTimer = new System.Threading.Timer(timerCallBK, null, 1000, 5000);
        }

        private void MyTimerEvent(object state)
        {
            try
            {
                // The tick runs on a pool thread, so Close is marshalled to the form's thread
                // through Invoke.
                this.Invoke(new MethodInvoker(delegate { Close(); }));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
        }

        private void QBandMYOBMessage_FormClosing(object sender, FormClosingEventArgs e)
        {
            myTimer.Dispose();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}

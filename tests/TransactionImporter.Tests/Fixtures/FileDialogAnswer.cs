using System;
using System.Reflection;
using System.Windows.Forms;

namespace TransactionImporter.Tests.Fixtures
{
    /// <summary>
    /// Answers a file dialog (Mono's own) as a user does: once it has shown for a moment, types the path
    /// into its file name box and presses Open or Save, so the dialog returns OK and raises FileOk.
    /// Create it before the call that opens the dialog and dispose it after.
    /// </summary>
    public sealed class FileDialogAnswer : IDisposable
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
        private readonly Timer m_timer = new Timer();

        public FileDialogAnswer(FileDialog dialog, string path)
        {
            int shown = 0;
            m_timer.Interval = 300;
            m_timer.Tick += delegate
            {
                Form form = (Form)typeof(CommonDialog).GetField("form", Private).GetValue(dialog);
                // The dialog fills its folder view after it shows; it is answered on its third tick.
                shown = form != null && form.Visible ? shown + 1 : 0;
                if (shown < 3)
                    return;
                m_timer.Stop();
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Private).GetValue(dialog)).Text = path;
                typeof(FileDialog).GetMethod("OnClickOpenSaveButton", Private).Invoke(dialog, new object[] { null, EventArgs.Empty });
            };
            m_timer.Start();
        }

        public void Dispose()
        {
            m_timer.Dispose();
        }
    }
}

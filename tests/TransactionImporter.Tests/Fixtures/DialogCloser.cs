using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TransactionImporter.Tests.Fixtures
{
    /// <summary>
    /// Closes the modal dialogs (message boxes, the program's own dialogs) that the code under test opens on
    /// the test's thread, answering each with the given result, and keeps their captions. Create it before the
    /// call that opens them and dispose it after.
    /// </summary>
    public sealed class DialogCloser : IDisposable
    {
        private readonly Timer m_timer = new Timer();
        private readonly DialogResult m_answer;
        public readonly List<string> Captions = new List<string>();

        public DialogCloser(DialogResult answer = DialogResult.OK)
        {
            m_answer = answer;
            m_timer.Interval = 200;
            m_timer.Tick += delegate
            {
                foreach (Form form in new ArrayList(Application.OpenForms))
                {
                    if (form.Modal)
                    {
                        Captions.Add(form.Text);
                        form.DialogResult = m_answer;
                        form.Close();
                    }
                }
            };
            m_timer.Start();
        }

        public void Dispose()
        {
            m_timer.Dispose();
            // Mono leaves the last close message pending; without this it closes the next dialog with Cancel.
            Application.DoEvents();
        }
    }
}

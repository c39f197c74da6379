using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace TransactionImporter.Tests.Fixtures
{
    /// <summary>
    /// Closes the modal dialogs (message boxes, the program's own dialogs) that the code under test opens on
    /// the test's thread, answering each with the given result, and keeps their captions, texts and forms.
    /// Create it before the call that opens them and dispose it after. The program's splash (the form with
    /// a progress bar) closes itself when its work is done, and file dialogs are answered by FileDialogAnswer: both are left.
    /// </summary>
    public sealed class DialogCloser : IDisposable
    {
        private readonly Timer m_timer = new Timer();
        private readonly DialogResult m_answer;
        public readonly List<string> Captions = new List<string>();
        /// <summary>The message of each message box (Mono keeps it in msgbox_text), else the caption.</summary>
        public readonly List<string> Texts = new List<string>();
        public readonly List<Form> Forms = new List<Form>();

        public DialogCloser(DialogResult answer = DialogResult.OK)
        {
            m_answer = answer;
            m_timer.Interval = 200;
            m_timer.Tick += delegate
            {
                foreach (Form form in new ArrayList(Application.OpenForms))
                {
                    if (form.Modal && !(form.Controls.Count > 0 && form.Controls[form.Controls.Count - 1] is ProgressBar) && form.GetType().DeclaringType != typeof(CommonDialog))
                    {
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        Captions.Add(form.Text);
                        Texts.Add(text != null ? (string)text.GetValue(form) : form.Text);
                        Forms.Add(form);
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

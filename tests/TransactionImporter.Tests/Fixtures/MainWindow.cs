using System;
using System.Windows.Forms;

namespace TransactionImporter.Tests.Fixtures
{
    /// <summary>
    /// The program's main window, shown for code that reports through it (the import workers find it
    /// among the open forms); the trial notices of its start are closed.
    /// </summary>
    public sealed class MainWindow : IDisposable
    {
        private readonly global::TransactionImporter.TransactionImporter m_Window;

        public MainWindow()
        {
            using (new DialogCloser())
            {
                m_Window = new global::TransactionImporter.TransactionImporter();
                m_Window.Show();
            }
        }

        public global::TransactionImporter.TransactionImporter Window
        {
            get { return m_Window; }
        }

        public void Dispose()
        {
            m_Window.Close();
        }
    }
}

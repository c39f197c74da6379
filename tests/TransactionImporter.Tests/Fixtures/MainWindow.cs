using System;
using System.Reflection;
using System.Windows.Forms;

namespace TransactionImporter.Tests.Fixtures
{
    /// <summary>
    /// The program's main window, the shared instance as the program's start runs it, shown for code
    /// that reports through it (the import workers find it among the open forms); the trial notices of
    /// its start are closed. Disposed, it leaves the next test a fresh window.
    /// </summary>
    public sealed class MainWindow : IDisposable
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
        private readonly global::TransactionImporter.TransactionImporter m_Window;

        public MainWindow()
        {
            using (new DialogCloser())
            {
                m_Window = global::TransactionImporter.TransactionImporter.GetInstance();
                m_Window.Show();
            }
        }

        public global::TransactionImporter.TransactionImporter Window
        {
            get { return m_Window; }
        }

        /// <summary>The window's control of that name.</summary>
        public static T Find<T>(Form window, string name) where T : Control
        {
            return (T)window.Controls.Find(name, true)[0];
        }

        /// <summary>A member of the window that is no control (its dialogs).</summary>
        public static T Field<T>(Form window, string name)
        {
            return (T)window.GetType().GetField(name, Private).GetValue(window);
        }

        /// <summary>Brings the tab page up as a click on its tab does.</summary>
        public static void ShowTab(Form window, string page)
        {
            TabControl tabs = Find<TabControl>(window, "tabControltabHolder");
            tabs.SelectedTab = tabs.TabPages[page];
            typeof(Control).GetMethod("OnClick", Private).Invoke(tabs, new object[] { EventArgs.Empty });
        }

        public void Dispose()
        {
            m_Window.Close();
            typeof(global::TransactionImporter.TransactionImporter).GetField("m_DataPreview", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
    }
}

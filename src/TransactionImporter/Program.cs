using System;
using System.Windows.Forms;

namespace TransactionImporter
{
    /// <summary>
    /// The program's start: it runs the main window, the shared instance that the rest of the
    /// program reaches through GetInstance().
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(TransactionImporter.GetInstance());
        }
    }
}

using System;
using System.Windows.Forms;

namespace TransactionImporter
{
    /// <summary>
    /// The program's start: it runs the main window.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new TransactionImporter());
        }
    }
}

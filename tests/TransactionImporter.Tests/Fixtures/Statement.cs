using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TransactionImporter.Tests.Fixtures
{
    /// <summary>
    /// A bank statement imported as a user imports it in the main window's File import tab: an .ofx
    /// file of two withdrawals (OFFICE DEPOT 12 -45.00, PARTS PLUS -20.00) and a deposit (ACME PAYMENT
    /// 150.00) is browsed, its Account picked, a coding template added through "&lt;Add New Coding
    /// Template&gt;" and its preview accepted, then Import pressed. The template is kept in Settings.xml.
    /// </summary>
    public static class Statement
    {
        /// <summary>Each rule: keyword, name, account/item, customer (or job).</summary>
        public static void Import(Form window, string account, params string[][] rules)
        {
            Import(window, account, "<OFX>\n<BANKTRANLIST>\n"
                + "<STMTTRN>\n<TRNTYPE>DEBIT\n<DTPOSTED>20240305\n<TRNAMT>-45.00\n<FITID>2024030500000001\n<NAME>OFFICE DEPOT 12\n</STMTTRN>\n"
                + "<STMTTRN>\n<TRNTYPE>DEBIT\n<DTPOSTED>20240306\n<TRNAMT>-20.00\n<FITID>2024030600000002\n<NAME>PARTS PLUS\n</STMTTRN>\n"
                + "<STMTTRN>\n<TRNTYPE>CREDIT\n<DTPOSTED>20240307\n<TRNAMT>150.00\n<FITID>2024030700000003\n<NAME>ACME PAYMENT\n</STMTTRN>\n"
                + "</BANKTRANLIST>\n</OFX>\n", rules);
        }

        /// <summary>The same with the .ofx file's text given.</summary>
        public static void Import(Form window, string account, string statement, params string[][] rules)
        {
            string file = Path.Combine(Path.GetTempPath(), "statement-" + Guid.NewGuid().ToString("N") + ".ofx");
            File.WriteAllText(file, statement);
            try
            {
                MainWindow.ShowTab(window, "tabPageFileImport");
                using (new FileDialogAnswer(MainWindow.Field<FileDialog>(window, "openFileDialogBrowseFile"), file))
                    MainWindow.Find<Button>(window, "buttonBrowseFile").PerformClick();
                ComboBox accounts = MainWindow.Find<ComboBox>(window, "comboBoxImportStatement");
                accounts.SelectedIndex = accounts.FindStringExact(account);
                // Under Mono the editor's Close button also runs its close handler, which then warns
                // once that the template just written exists (MSG0132).
                using (WhenShown(form => form.Text == "Zed Axis", warning => warning.Close()))
                using (WhenShown(form => form is BriveVel.EditTemplate, editor =>
                {
                    MainWindow.Find<TextBox>(editor, "textBoxTemplate").Text = "Statement " + Guid.NewGuid().ToString("N");
                    foreach (string[] rule in rules)
                    {
                        MainWindow.Find<TextBox>(editor, "textBoxKeyword").Text = rule[0];
                        MainWindow.Find<ComboBox>(editor, "comboBoxName").SelectedItem = rule[1];
                        MainWindow.Find<ComboBox>(editor, "comboBoxAccount").SelectedItem = rule[2];
                        MainWindow.Find<ComboBox>(editor, "comboBoxCustomer").SelectedItem = rule[3];
                        MainWindow.Find<RadioButton>(editor, "radioButtonContains").Checked = true;
                        MainWindow.Find<Button>(editor, "buttonNew").PerformClick();
                    }
                    MainWindow.Find<Button>(editor, "buttonCancel").PerformClick();
                }))
                using (WhenShown(form => form is BriveVel.CodingTemplatePreview, preview => MainWindow.Find<Button>(preview, "buttonPreviewOK").PerformClick()))
                    MainWindow.Find<ComboBox>(window, "comboBoxCodingTemplate").SelectedIndex = 0;
                using (new DialogCloser())
                    MainWindow.Find<Button>(window, "buttonImport").PerformClick();
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>Runs the answer on the first shown form picked, as a user fills and presses it.</summary>
        private static Timer WhenShown(Func<Form, bool> which, Action<Form> answer)
        {
            Timer timer = new Timer();
            timer.Interval = 300;
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && which(f));
                if (form != null)
                {
                    timer.Stop();
                    answer(form);
                }
            };
            timer.Start();
            return timer;
        }
    }
}

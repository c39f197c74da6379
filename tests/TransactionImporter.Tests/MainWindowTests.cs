/*
 * Runs the main window's jobs the way a user would, against a fresh window and per-test files.
 * Each test gets its own temp folder and a snapshot of Settings.xml, and QB_COMPANY_FILE points at
 * a company file in that folder. The window is created lazily on first use through the shared
 * fixture. The helpers find controls and hidden dialog fields by name, switch tabs, and press
 * buttons while a DialogCloser or FileDialogAnswer answers the modal forms those presses open.
 * Dispose closes the window, then restores the environment variable and Settings.xml and deletes
 * the folder, so one test's changes don't reach the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BriveVel;
using EDI.Message;
using MailSettings;
using NPOI.XSSF.UserModel;
using Xunit;

namespace TransactionImporter.Tests
{
    /// <summary>
    /// The main window's own jobs as a user runs them: its buttons, boxes and tabs, through the
    /// handlers the window joins to them, against the QuickBooks stand-in (a company file of each test's
    /// own, named by $QB_COMPANY_FILE as the Connect button opens it), the licence stand-in, MariaDB and
    /// the local mail servers. The classes under the jobs have their own tests (CoreTests, ImportTests,
    /// ExportTests, MappingTests, EdiTests); Settings.xml is put back after each test.
    /// </summary>
    [Collection("Program")]
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// Holds the company file and every input file a test writes. The folder name is unique per
        /// test instance and is deleted recursively in Dispose.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "window-" + Guid.NewGuid().ToString("N"));
        private readonly string m_SettingsPath = Path.Combine(Application.StartupPath, "Settings.xml");
        /// <summary>
        /// Settings.xml as it was before the test. Mappings, coding templates and account defaults
        /// that a test saves land in that file, so Dispose writes this text back.
        /// </summary>
        private readonly string m_Settings;
        /// <summary>
        /// May be null when the variable is unset; passing null back to SetEnvironmentVariable in
        /// Dispose then removes the variable again.
        /// </summary>
        private readonly string m_OpenCompanyFile = Environment.GetEnvironmentVariable("QB_COMPANY_FILE");
        /// <summary>
        /// Stays null until Window is first read, so tests that never touch the window don't create
        /// one and Dispose skips closing it.
        /// </summary>
        private Fixtures.MainWindow m_Main;

        /// <summary>
        /// The folder is created first because CompanyFile lives in it. The variable is set before
        /// any window exists, so the Connect button opens this test's file and not another's.
        /// </summary>
        public MainWindowTests()
        {
            Directory.CreateDirectory(m_Folder);
            m_Settings = File.ReadAllText(m_SettingsPath);
            Environment.SetEnvironmentVariable("QB_COMPANY_FILE", CompanyFile);
        }

        /// <summary>
        /// The window closes first, while its files still exist; the fixture also clears the
        /// window's static preview so the next window starts empty. Settings.xml and the folder are
        /// handled last.
        /// </summary>
        public void Dispose()
        {
            if (m_Main != null)
                m_Main.Dispose();
            Environment.SetEnvironmentVariable("QB_COMPANY_FILE", m_OpenCompanyFile);
            File.WriteAllText(m_SettingsPath, m_Settings);
            Directory.Delete(m_Folder, true);
        }

        #region Helpers

        /// <summary>
        /// Derived from the folder each time, for example &lt;temp&gt;/window-&lt;32 hex
        /// digits&gt;/company.qbw.
        /// </summary>
        private string CompanyFile
        {
            get { return Path.Combine(m_Folder, "company.qbw"); }
        }

        /// <summary>The main window, made (and its trial notices closed) on first use.</summary>
        private global::TransactionImporter.TransactionImporter Window
        {
            // The first read builds the fixture, which shows the program's shared window with its
            // trial notices closed. DoEvents then runs the messages still pending from that start
            // before the test touches any control.
            get
            {
                if (m_Main == null)
                {
                    m_Main = new Fixtures.MainWindow();
                    Application.DoEvents();
                }
                return m_Main.Window;
            }
        }

        /// <summary>
        /// Searches child controls at every depth. A name that matches nothing makes the fixture's
        /// [0] throw, and a control of another type throws on the cast.
        /// </summary>
        private T Find<T>(string name) where T : Control
        {
            return Fixtures.MainWindow.Find<T>(Window, name);
        }

        /// <summary>A member of the window that is no control (its dialogs).</summary>
        private T Field<T>(string name)
        {
            // Reads a non-public instance field by its exact name, for dialogs the window keeps as
            // fields and not as controls.
            return Fixtures.MainWindow.Field<T>(Window, name);
        }

        /// <summary>Brings the tab page up as a click on its tab does.</summary>
        private void ShowTab(string page)
        {
            Fixtures.MainWindow.ShowTab(Window, page);
        }

        /// <summary>Clicks the button, closing the dialogs it opens; returns their texts.</summary>
        private List<string> Click(string button, DialogResult answer = DialogResult.OK)
        {
            // The closer must exist before PerformClick, because the click's handler blocks in a
            // modal loop that only the closer's timer can end. The returned list belongs to the
            // closer and still holds every text after it is disposed.
            using (Fixtures.DialogCloser closer = new Fixtures.DialogCloser(answer))
            {
                Find<Button>(button).PerformClick();
                return closer.Texts;
            }
        }

        /// <summary>
        /// Opens the company file named by QB_COMPANY_FILE. Any message box it raises is answered
        /// OK.
        /// </summary>
        private void Connect()
        {
            ShowTab("tabPageConnection");
            Click("buttonQuickBooksConnect");
        }

        /// <summary>Picks the file in the File import tab's Browse dialog.</summary>
        private void Browse(string path)
        {
            ShowTab("tabPageFileImport");
            // The answer's timer is started before the click, because Browse's handler blocks
            // inside the dialog until the path is typed and Open is pressed.
            using (new Fixtures.FileDialogAnswer(Field<FileDialog>("openFileDialogBrowseFile"), path))
            {
                Click("buttonBrowseFile");
            }
        }

        /// <summary>The grid's column headers, then each row, values joined by '|'.</summary>
        private static string[] Lines(DataGridView grid)
        {
            List<string> lines = new List<string>();
            lines.Add(string.Join("|", grid.Columns.Cast<DataGridViewColumn>().Select(column => column.HeaderText)));
            foreach (DataGridViewRow row in grid.Rows)
            {
                // The grid's empty row for adding data is not real data and is skipped.
                if (!row.IsNewRow)
                    lines.Add(string.Join("|", row.Cells.Cast<DataGridViewCell>().Select(cell => Convert.ToString(cell.Value))));
            }
            return lines.ToArray();
        }

        /// <summary>
        /// Writes the text into the test folder and returns the full path; Dispose removes the file
        /// with the folder.
        /// </summary>
        private string WriteFile(string name, string text)
        {
            string path = Path.Combine(m_Folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Saves one mail account for ediuser on the local mail host. Only the automatic flag and
        /// the minutes differ between tests. A false return from the save fails the test at once.
        /// </summary>
        private static void SaveMailSetup(bool automatic, int minutes)
        {
            MailSetup setup = new MailSetup("POP3", EdiHost, EdiHost, "110", "25", false, "ediuser", "ediuser@edi.test", "edipass", automatic, true, true, minutes);
            setup.IsPasswordRemembered = true;
            Assert.True(setup.SaveMailSetupDetails());
        }

        /// <summary>
        /// The same host is used for the saved mail setup and for the POP3 cleanup on port 110; it
        /// defaults to loopback.
        /// </summary>
        private static readonly string EdiHost = Environment.GetEnvironmentVariable("EDI_MAIL_HOST") ?? "127.0.0.1";

        #endregion

        #region Jobs

        /// <summary>
        /// The tabs are compared by their text, in order.
        /// </summary>
        [Fact]
        public void WindowShowsItsFiveTabs()
        {
            Assert.Equal(new[] { "Connection", "File import", "Export", "EDI", "About" },
                Find<TabControl>("tabControltabHolder").TabPages.Cast<TabPage>().Select(page => page.Text));
        }

        [Fact]
        public void ConnectButtonOpensTheCompanyFileAndListsTheExportTypes()
        {
            ShowTab("tabPageConnection");
            // Connect reaches the window through GetInstance(): the shown one, so no second window
            // starts with its own trial notices.
            Assert.DoesNotContain(Click("buttonQuickBooksConnect"), text => text.Contains("trial"));

            // After Connect, the label shows the exact path taken from QB_COMPANY_FILE, the same
            // button now reads Disconnect, and the export type list has been filled.
            Assert.Equal(CompanyFile, Find<Control>("growLabelQBCompanyFile").Text);
            Assert.Equal("Disconnect", Find<Button>("buttonQuickBooksConnect").Text);
            Assert.Contains("Invoices", Find<ComboBox>("comboBoxDatatype").Items.Cast<string>());
        }

        [Fact]
        public void BrowsedTextFileIsPreviewedWithThePickedDelimiterAndHeaderRow()
        {
            // Connects first so that browsing reaches the preview with a company open.
            Connect();
            Browse(WriteFile("invoices.txt", "Customer|Ref\r\nAcme|INV-1\r\n"));
            DataGridView preview = Find<DataGridView>("dataGridViewDataPreview");
            // A text file is read tab delimited first: one column.
            Assert.Equal(1, preview.Columns.Count);

            // Changing the delimiter re-reads the file: the pipe splits each line into two
            // columns, and the first line becomes the headers.
            Find<RadioButton>("radioButtonPipe").Checked = true;
            Assert.Equal(2, preview.Columns.Count);
            Assert.Equal(new[] { "Customer|Ref", "Acme|INV-1" }, Lines(preview));

            // Without headers, the columns get generated names and the first line becomes a data
            // row. That gives three lines: Column1|Column2, then both file lines.
            Find<CheckBox>("checkBoxHasHeaders").Checked = false;
            Assert.Equal(new[] { "Column1|Column2", "Customer|Ref", "Acme|INV-1" }, Lines(preview));
            // A double-click in the preview of no mapping is refused with a message; the window stays.
            using (Fixtures.DialogCloser closer = new Fixtures.DialogCloser())
            {
                // The protected OnCellDoubleClick is called by reflection to raise the event as a
                // real double-click on cell (0,0) would. The closer collects the message that
                // refusal opens.
                typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(preview, new object[] { new DataGridViewCellEventArgs(0, 0) });
                Assert.Equal(new[] { "Zed Axis MSG038" }, closer.Texts);
            }
            Assert.False(Window.IsDisposed);

            // An IIF file gives a row for each split, so two checks of the same lines give two rows.
            string check = "TRNS\tCHECK\t03/07/24\tChecking\t-10\r\nSPL\tCHECK\t03/07/24\tOffice\t10\r\nENDTRNS\r\n";
            // Lines starting with '!' declare the record layouts, and the same check block is
            // appended twice. That gives 3 lines: the header line plus one row per split-bearing
            // check.
            Browse(WriteFile("checks.iif", "!TRNS\tTRNSTYPE\tDATE\tACCNT\tAMOUNT\r\n!SPL\tTRNSTYPE\tDATE\tACCNT\tAMOUNT\r\n!ENDTRNS\r\n" + check + check));
            Assert.Equal(3, Lines(preview).Length);
        }

        [Fact]
        public void BrowsedWorkbookIsPreviewedSheetBySheet()
        {
            // Two sheets: Bills with header RefNo over one row X-1, and Notes with the single cell
            // March.
            XSSFWorkbook workbook = new XSSFWorkbook();
            NPOI.SS.UserModel.IRow bills = workbook.CreateSheet("Bills").CreateRow(0);
            bills.CreateCell(0).SetCellValue("RefNo");
            workbook.GetSheet("Bills").CreateRow(1).CreateCell(0).SetCellValue("X-1");
            workbook.CreateSheet("Notes").CreateRow(0).CreateCell(0).SetCellValue("March");
            string path = Path.Combine(m_Folder, "book.xlsx");
            using (FileStream file = File.Create(path))
            {
                workbook.Write(file);
            }
            Connect();
            Browse(path);
            // Browsing a workbook previews its first sheet.
            Assert.Equal(new[] { "RefNo", "X-1" }, Lines(Find<DataGridView>("dataGridViewDataPreview")));

            // Picking Notes re-reads that sheet. Its only cell becomes the header, and no data row
            // follows, so Lines gives one line.
            Find<ComboBox>("comboBoxWorkSheet").SelectedItem = "Notes";
            Assert.Equal(new[] { "March" }, Lines(Find<DataGridView>("dataGridViewDataPreview")));
        }

        [Fact]
        public void BrowsedQbXmlFileStaysPreviewedInTheWindowAfterAnotherTab()
        {
            Connect();
            Browse(WriteFile("customers.xml", "<?xml version=\"1.0\"?><?qbxml version=\"13.0\"?><QBXML><QBXMLMsgsRq onError=\"stopOnError\">"
                + "<CustomerAddRq><CustomerAdd><Name>Acme</Name></CustomerAdd></CustomerAddRq></QBXMLMsgsRq></QBXML>"));
            // Switching away and back must neither dispose the window nor clear the preview.
            ShowTab("tabPageExport");
            ShowTab("tabPageFileImport");

            Assert.False(Window.IsDisposed);
            Assert.Contains(Lines(Find<DataGridView>("dataGridViewDataPreview")), line => line.Contains("Acme"));
            // Account defaults for this company file are saved before the import runs.
            DefaultAccountSettings settings = new DefaultAccountSettings();
            settings.File = CompanyFile;
            settings.save();
            Click("buttonImport");
            // The import's result is checked in the company file itself, where the customer
            // appears by its full name.
            Assert.Contains("<FullName>Acme</FullName>", File.ReadAllText(CompanyFile));
        }

        [Fact]
        public void AddNewMappingOpensTheMappingFormInNewMode()
        {
            Connect();
            Browse(WriteFile("invoices.csv", "Customer,Ref\r\nAcme,INV-1\r\n"));
            // Cancel closes the mapping form as soon as it shows. The closer keeps the form, so
            // its mode can still be read after it closes.
            using (Fixtures.DialogCloser closer = new Fixtures.DialogCloser(DialogResult.Cancel))
            {
                Find<ComboBox>("comboBoxMappings").SelectedItem = "<Add New Mapping>";

                // Single fails the test unless exactly one mapping form was opened.
                Mappings form = closer.Forms.OfType<Mappings>().Single();
                Assert.Equal(MappingMode.New, form.m_Mode);
            }
        }

        [Fact]
        public void ImportButtonSendsTheRowsThroughTheChosenMapping()
        {
            // A unique name keeps this mapping apart from others saved in Settings.xml.
            string name = "window-" + Guid.NewGuid().ToString("N");
            Mappings.GetInstance().ConnectedSoft = "QuickBooks";
            UserMappings mapping = new UserMappings();
            mapping.Name = name;
            mapping.ImType = ImportType.Invoice.ToString();
            mapping.MappingType = "QuickBooks";
            mapping.Mappings["CustomerRefFullName"] = "Customer";
            mapping.Mappings["InvoiceRefNumber"] = "Ref";
            mapping.Mappings["ItemRefFullName"] = "Item";
            // Columns Customer, Ref and Item feed the invoice's customer, reference and item.
            mapping.Save();
            DefaultAccountSettings settings = new DefaultAccountSettings();
            settings.File = CompanyFile;
            settings.Type = "Service";
            settings.IncomeAccount = "Sales";
            settings.save();
            Connect();
            // Two rows: INV-7 has a customer, while INV-8 leaves it empty and is expected to fail.
            Browse(WriteFile("invoices.csv", "Customer,Ref,Item\r\nAcme,INV-7,Consulting\r\n,INV-8,Consulting\r\n"));
            Find<ComboBox>("comboBoxMappings").SelectedItem = name;

            ImportSummary summary;
            using (Fixtures.DialogCloser closer = new Fixtures.DialogCloser())
            {
                Find<Button>("buttonImport").PerformClick();
                // The closer answers the summary form too and keeps it for reading below.
                summary = closer.Forms.OfType<ImportSummary>().Single();
            }

            // Exactly one invoice INV-7 is now in the company file.
            Assert.Equal(1, CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("Invoice", "INV-7", CompanyFile).Count);
            // The summary shows each count beside its message code.
            Assert.Equal("Zed Axis MSG019: 1", summary.SuccesMsg);
            // The single failure is the row without a customer, INV-8.
            Assert.Equal("Zed Axis MSG020: 1", summary.FailMsg);
        }

        [Fact]
        public void ExportTabGetsTheCustomersAndWritesTheChosenFormat()
        {
            Connect();
            // Adds a customer straight to the company file after connecting, so Get has one to
            // list.
            ExportTests.ExportCompany.Send(CompanyFile, "<CustomerAddRq><CustomerAdd><Name>Acme Corp</Name></CustomerAdd></CustomerAddRq>");
            ShowTab("tabPageExport");
            Find<ComboBox>("comboBoxDatatype").SelectedItem = "Customer";
            Click("buttonGet");
            // Index 1 is the grid's first data row, since index 0 is the header line.
            Assert.Contains("Acme Corp", Lines(Find<DataGridView>("dataGridViewResult"))[1]);

            string path = Path.Combine(m_Folder, "customers.txt");
            Find<ComboBox>("comboBoxExportFormat").SelectedItem = "Text";
            // The save dialog is answered with a path in the test folder before OK opens it.
            using (new Fixtures.FileDialogAnswer(Field<FileDialog>("saveExportedDialog"), path))
            {
                Click("buttonOK");
            }

            Assert.Contains("Acme Corp", File.ReadAllText(path));
        }

        [Fact]
        public void AboutTabLicenceButtonsShowTheProductIsNotActivated()
        {
            ShowTab("tabPageAbout");
            // The licence information shows a single message, and that message says the product is
            // not activated.
            Assert.Equal(new[] { "Application not activated." }, Click("buttonLicenseInfo"));
            // Asked to reactivate, the licence stand-in refuses: the product stays in its trial.
            Click("buttonReactivateLicense", DialogResult.Yes);
            // After the refused reactivation, the same single message comes back.
            Assert.Equal(new[] { "Application not activated." }, Click("buttonLicenseInfo"));
        }

        [Fact]
        public void MessageTypedInTheEdiTabIsSentAndKeptInSentItems()
        {
            // The window starts before the mail setup: it runs no send/receive timer then.
            Assert.NotNull(Window);
            // A fresh database is named in the registry for the length of this block. The fixture
            // drops it and restores the registry value afterwards.
            using (new Fixtures.MariaDb())
            {
                DBConnection.MySqlDataAcess.StoreEDIRegistry(true);
                SaveMailSetup(false, 5);
                ShowTab("tabPageEDI");
                Find<TextBox>("radTextBoxTo").Text = "ediuser@edi.test";
                Find<TextBox>("radTextBoxSubject").Text = "Typed in the EDI tab";
                Find<TextBox>("radTextBoxMailData").Text = "Hello";

                // Sending raises one message box, and it confirms the send.
                Assert.Equal(new[] { "Message sent." }, Click("radButtonSend"));

                // The sent message is read back from the database, and its subject matches what
                // was typed.
                Assert.Equal("Typed in the EDI tab", new MessageController().ShowMessages(4, 8, 0, 0).Tables[0].Rows[0]["Subject"]);
                // The third child under the tree's first node counts one sent item.
                Assert.Equal("Sent Items(1)", Find<TreeView>("radTreeViewEDI").Nodes[0].Nodes[2].Text);
            }
            // The mail itself is taken off the test mailbox again.
            for (int i = 0; i < 50; i++)
            {
                // Up to 50 passes, 200 ms apart, wait for the mail to arrive. Each pass deletes
                // the messages from the highest number down to 1, and the loop stops after the
                // first pass that found any.
                Pop3MailClient client = new Pop3MailClient(EdiHost, 110, false, "ediuser", "edipass");
                client.Connect();
                // The count is the second space-separated field of the reply; for a POP3 STAT
                // reply "+OK 1 512" that is 1.
                int count = Convert.ToInt32(client.GetMessageCount().Split(' ')[1]);
                for (int j = count; j > 0; j--)
                    client.DeleteEmail(j);
                client.Disconnect();
                if (count > 0)
                    break;
                Thread.Sleep(200);
            }
        }

        [Fact]
        public void OpenLogsShowsTheProgramsLogAndSendLogsPutsAMailItemIntoTheOutlookStore()
        {
            string store = Environment.GetEnvironmentVariable("OUTLOOK_STORE");
            // The mail item is written under this folder; the previous value is restored in the
            // finally block even if the test fails.
            Environment.SetEnvironmentVariable("OUTLOOK_STORE", m_Folder);
            // A line unique to this test goes into the program's log, so the log view can be
            // checked for it.
            CommonUtilities.WriteErrorLog("Open Logs test " + m_Folder);
            try
            {
                using (new Fixtures.MariaDb())
                using (Fixtures.DialogCloser closer = new Fixtures.DialogCloser(DialogResult.Yes))
                {
                    ShowTab("tabPageEDI");
                    Find<Button>("butttonOpenlogs").PerformClick();
                    Assert.Contains("Open Logs test " + m_Folder, closer.Forms.OfType<OpenLogs>().Single().OpenLogsContent);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("OUTLOOK_STORE", store);
            }
            // Exactly one file must be in Drafts, holding the log mail's subject.
            Assert.Contains("Subject: Log Files", File.ReadAllText(Directory.GetFiles(Path.Combine(m_Folder, "Drafts")).Single()));
        }

        [Fact]
        public void AutomaticSendReceiveSavedInTheMailSetupIsOnWhenTheWindowStarts()
        {
            // Cleared first, so the assertion below can only pass if the window's start sets the
            // flag.
            CommonUtilities.GetInstance().IsAutoFlag = false;
            using (new Fixtures.MariaDb())
            {
                // Ten hours between passes: none runs while the tests do.
                SaveMailSetup(true, 600);
                // A second window fixture built after the automatic setup is saved; the window
                // starts with that setup in place.
                using (new Fixtures.MainWindow())
                {
                    Assert.True(CommonUtilities.GetInstance().IsAutoFlag);
                }
            }
            // Cleared again so later tests start without automatic send/receive.
            CommonUtilities.GetInstance().IsAutoFlag = false;
        }

        #endregion

        #region Rules

        [Fact]
        public void SavedMappingIsAcceptedByAMessageRuleForItsType()
        {
            string name = "window-" + Guid.NewGuid().ToString("N");
            Mappings.GetInstance().ConnectedSoft = "QuickBooks";
            UserMappings mapping = new UserMappings();
            mapping.Name = name;
            mapping.ImType = ImportType.Invoice.ToString();
            mapping.MappingType = "QuickBooks";
            mapping.Mappings["CustomerRefFullName"] = "Customer";
            mapping.Save();

            // The rules (the rule dialog's save, the inbox's rule pass) read a mapping's software from
            // its second element.
            object rules = Activator.CreateInstance(typeof(CommonUtilities).Assembly.GetType("BriveVel.MailSettings.MessageRules"), true);
            // Calls a public method of the rules object by name; each result comes back boxed and
            // is compared with a boxed bool.
            Func<string, object[], object> call = (method, args) => rules.GetType().GetMethod(method).Invoke(rules, args);
            Assert.Equal(true, call("MatchTypeWithMapping", new object[] { "Invoice", name }));
            Assert.Equal(true, call("CheckSoftwareType", new object[] { "Invoice", name, "QuickBooks" }));
            // The same mapping is refused for MYOB, because it was saved as QuickBooks.
            Assert.Equal(false, call("CheckSoftwareType", new object[] { "Invoice", name, "MYOB" }));
        }

        #endregion

        #region Import and mapping rules

        [Fact]
        public void QbXmlBillsAddTheMissingLineAccountAndEachNewVendorWithItsOwnAddress()
        {
            Connect();
            // Two bills from two vendors unknown to the company, each with its own address, both
            // charging the Freight account, which the company lacks.
            Browse(WriteFile("bills.xml", "<?xml version=\"1.0\"?><?qbxml version=\"13.0\"?><QBXML><QBXMLMsgsRq onError=\"stopOnError\">"
                + "<BillAddRq><BillAdd><VendorRef><FullName>Dock Supply</FullName></VendorRef><VendorAddress><Addr1>9 Dock Rd</Addr1></VendorAddress><RefNumber>B1</RefNumber>"
                + "<ExpenseLineAdd><AccountRef><FullName>Freight</FullName></AccountRef><Amount>5.00</Amount></ExpenseLineAdd></BillAdd></BillAddRq>"
                + "<BillAddRq><BillAdd><VendorRef><FullName>Harbour Co</FullName></VendorRef><VendorAddress><Addr1>1 Quay St</Addr1></VendorAddress><RefNumber>B2</RefNumber>"
                + "<ExpenseLineAdd><AccountRef><FullName>Freight</FullName></AccountRef><Amount>6.00</Amount></ExpenseLineAdd></BillAdd></BillAddRq></QBXMLMsgsRq></QBXML>"));
            DefaultAccountSettings settings = new DefaultAccountSettings();
            settings.File = CompanyFile;
            settings.save();
            Click("buttonImport");

            System.Xml.XmlDocument company = new System.Xml.XmlDocument();
            company.Load(CompanyFile);
            // The missing account is added as an Expense account.
            Assert.Equal("Expense", company.SelectSingleNode("//AccountRet[Name='Freight']/AccountType").InnerText);
            // Each vendor keeps only its own address line, with no address taken from the other
            // bill.
            Assert.Equal(new[] { "9 Dock Rd" }, company.SelectNodes("//VendorRet[Name='Dock Supply']/VendorAddress/Addr1").Cast<System.Xml.XmlNode>().Select(node => node.InnerText));
            Assert.Equal(new[] { "1 Quay St" }, company.SelectNodes("//VendorRet[Name='Harbour Co']/VendorAddress/Addr1").Cast<System.Xml.XmlNode>().Select(node => node.InnerText));
        }


        [Fact]
        public void RetryOnAMappingThatCannotBeUsedOpensTheMappingFormInEditMode()
        {
            string name = "window-" + Guid.NewGuid().ToString("N");
            Mappings.GetInstance().ConnectedSoft = "QuickBooks";
            UserMappings mapping = new UserMappings();
            mapping.Name = name;
            // An import type that does not exist makes the mapping unusable.
            mapping.ImType = "NoSuchType";
            mapping.MappingType = "QuickBooks";
            mapping.Mappings["CustomerRefFullName"] = "Customer";
            mapping.Save();
            Connect();
            Browse(WriteFile("invoices.csv", "Customer,Ref\r\nAcme,INV-1\r\n"));
            // Retry answers the message about that mapping, and the mapping form that follows is
            // kept for its mode.
            using (Fixtures.DialogCloser closer = new Fixtures.DialogCloser(DialogResult.Retry))
            {
                Find<ComboBox>("comboBoxMappings").SelectedItem = name;

                Assert.Equal(MappingMode.Edit, closer.Forms.OfType<Mappings>().Single().m_Mode);
            }
        }

        [Fact]
        public void ImportedMappingFileWithoutConstantsOrFunctionsGivesAMappingThatLoads()
        {
            string name = "window-" + Guid.NewGuid().ToString("N");
            // The mapping file holds only a name, software, import type and one field, with no
            // constant or function entries.
            string file = WriteFile("mapping.xml", "<ExportMapping><UserMappings><mapping><name>" + name + "</name><MappingType>QuickBooks</MappingType>"
                + "<ImportType>Invoice</ImportType><CustomerRefFullName>Customer</CustomerRefFullName></mapping></UserMappings></ExportMapping>");
            Connect();
            Browse(WriteFile("invoices.csv", "Customer,Ref\r\nAcme,INV-1\r\n"));
            // Importing a mapping reuses the Browse dialog, so the answer targets that same
            // dialog.
            using (new Fixtures.FileDialogAnswer(Field<FileDialog>("openFileDialogBrowseFile"), file))
            using (Fixtures.DialogCloser closer = new Fixtures.DialogCloser())
            {
                Find<ComboBox>("comboBoxMappings").SelectedItem = "<Import Mapping>";
                // Loading the file raises no message at all.
                Assert.Empty(closer.Texts);
            }

            Assert.Contains(name, Find<ComboBox>("comboBoxMappings").Items.Cast<string>());
            // The loaded mapping keeps its field, read back from the saved collection.
            Assert.Equal("Customer", new UserMappingsCollection().GetUserMapping(name).Mappings["CustomerRefFullName"]);
        }

        [Fact]
        public void MappingConstantOfAFieldThatIsAlsoAColumnIsImported()
        {
            string name = "window-" + Guid.NewGuid().ToString("N");
            Mappings.GetInstance().ConnectedSoft = "QuickBooks";
            UserMappings mapping = new UserMappings();
            mapping.Name = name;
            mapping.ImType = ImportType.Invoice.ToString();
            mapping.MappingType = "QuickBooks";
            mapping.Mappings["CustomerRefFullName"] = "Customer";
            mapping.Mappings["InvoiceRefNumber"] = "Ref";
            mapping.Mappings["ItemRefFullName"] = "Item";
            // The same field has both a column and a constant. The row's Customer cell is empty,
            // so the invoice can only be imported through the constant.
            mapping.ConstantMappings["CustomerRefFullName"] = "Acme";
            mapping.Save();
            DefaultAccountSettings settings = new DefaultAccountSettings();
            settings.File = CompanyFile;
            settings.Type = "Service";
            settings.IncomeAccount = "Sales";
            settings.save();
            Connect();
            Browse(WriteFile("invoices.csv", "Customer,Ref,Item\r\n,INV-9,Consulting\r\n"));
            Find<ComboBox>("comboBoxMappings").SelectedItem = name;
            using (new Fixtures.DialogCloser())
            {
                Find<Button>("buttonImport").PerformClick();
            }

            Assert.Equal(1, CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("Invoice", "INV-9", CompanyFile).Count);
        }

        [Fact]
        public void MappingButtonChecksTheXmlFileTypedInTheFileBox()
        {
            Connect();
            Browse(WriteFile("customers.xml", "<?xml version=\"1.0\"?><?qbxml version=\"13.0\"?><QBXML><QBXMLMsgsRq onError=\"stopOnError\">"
                + "<CustomerAddRq><CustomerAdd><Name>Acme</Name></CustomerAdd></CustomerAddRq></QBXMLMsgsRq></QBXML>"));
            // The file box now names a different, non-qbXML file than the one browsed, and the
            // Mapping button checks that typed file.
            Find<TextBox>("textBoxFileName").Text = WriteFile("notes.xml", "<?xml version=\"1.0\"?><?qbxml version=\"13.0\"?><Notes><Note>March</Note></Notes>");

            using (Fixtures.DialogCloser closer = new Fixtures.DialogCloser(DialogResult.Yes))
            {
                Find<Button>("buttonMapping").PerformClick();

                Assert.Contains("Invalid file.Please select a valid file.", closer.Texts);
                // Refused, the check opens no mapping form.
                Assert.Empty(closer.Forms.OfType<Mappings>());
            }
        }

        [Fact]
        public void MyobSalesOrdersOfANumberRangeKeepTheLastExportDate()
        {
            // The registry value this test changes; it is put back in finally, as an empty string
            // if there was none.
            string stored = global::TransactionImporter.TransactionImporter.GetConnectionValueFromReg("Sales Order");
            DateTime saved = new DateTime(2024, 6, 1, 9, 30, 0);
            // A known last export date, checked later to be unchanged.
            new ExportSettings("MYOB").SaveLastExportDate("Sales Order", saved);
            try
            {
                ShowTab("tabPageConnection");
                // Connects through the DSN that the MYOB fixture's setup creates.
                Find<RadioButton>("radioButtonConnectionWithDsn").Checked = true;
                Find<ComboBox>("comboBoxMYOBOdbc").SelectedItem = Fixtures.MyobCompany.Dsn;
                Click("buttonMYOBConnectDSN");
                ShowTab("tabPageExport");
                Find<ComboBox>("comboBoxDatatype").SelectedItem = "Sales Order";
                // A range of a single number, 00000101, selects one sales order.
                Find<CheckBox>("checkBoxMyobInvoiceNumber").Checked = true;
                Find<TextBox>("textBoxFromInvoiceNumber").Text = "00000101";
                Find<TextBox>("textBoxToInvoiceNumber").Text = "00000101";
                Click("buttonGet");

                Assert.Contains("00000101", Lines(Find<DataGridView>("dataGridViewResult"))[1]);
                // Getting orders by number range leaves the stored date as it was.
                Assert.Equal(saved, new ExportSettings("MYOB").GetLastExportDate("Sales Order"));
            }
            finally
            {
                // Closes the MYOB connection even after a failure, so later tests don't find it
                // open.
                MYOBEntities.MYOBConnection.GetInstance().CloseConnection();
                DBConnection.MySqlDataAcess.StoreExportRegistry("Sales Order", stored ?? string.Empty);
            }
        }

        #endregion
    }
}

/*
 * Builds and fills the DataTables that carry rows into the import, and runs the import and startup
 * connection work on background workers for a Windows Forms importer.
 * CreateFormatedRefNumberDataTable, GenerateFinalTable and the Get*Table helpers shape one row's
 * layout. ImportStatementData uses them to turn each coded statement row into a one-row table that
 * it passes to ImportData. backgroundWorkerProcessLoader_DoWork picks between that statement path,
 * a plain DataTable import and a raw qbXML file sent to QuickBooks; the results land in the shared
 * Successes, Failures, Skip and StrBuilder fields. The tab-click handler runs the same module
 * licence check before it opens the export, EDI or file-import tab.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Data.OleDb;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Resources;
using BriveVel;
using Interop.QBXMLRP2;
using Microsoft.Win32;
using System.Xml;
using System.Data.SqlClient;


namespace TransactionImporter
{
    public partial class TransactionImporter : Form
    {
         /// <summary>
         /// Copies every row of dt into a new table whose columns are all strings with the same
         /// names. Column 2 keeps only its last 11 characters, so "ABCDEFGHIJKLMNOP" (16
         /// characters) becomes "FGHIJKLMNOP", while values of 11 characters or fewer, and empty
         /// values, pass through unchanged.
         /// </summary>
         private DataTable CreateFormatedRefNumberDataTable(DataTable dt)
        {
            try
            {
                // Columns.Add(name) creates string columns, so every value is stored through
                // ToString and the source column types are not kept.
                DataTable dtTemp = new DataTable();
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    dtTemp.Columns.Add(dt.Columns[i].ColumnName);
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = dtTemp.NewRow();
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        // Only the third column is shortened; every other column is copied as
                        // text, whatever its position.
                        if (j == 2)
                        {
                            if (!dt.Rows[i][j].ToString().Equals(string.Empty))
                            {
                                if (dt.Rows[i][j].ToString().Length > 11)
                                {
                                    // Substring from Length - 11 keeps the rightmost 11
                                    // characters, which is the trailing part of the reference
                                    // number.
                                    dr[j] = dt.Rows[i][j].ToString().Substring(dt.Rows[i][j].ToString().Length - 11);
                                }
                                else
                                {
                                    dr[j] = dt.Rows[i][j].ToString();
                                }
                            }
                            else
                            {
                                dr[j] = dt.Rows[i][j].ToString();
                            }
                        }
                        else
                        {
                            dr[j] = dt.Rows[i][j].ToString();
                        }
                    }
                    dtTemp.Rows.Add(dr);
                }
                return dtTemp;
            }
            catch (Exception)
            {
                // Any exception, for example a null dt, yields null rather than a partial table,
                // so callers must check for null.
                return null;
            }
        }
        /// <summary>
        /// Reduces modifiedTable to a single-row table built from its first row only, dropping
        /// every column whose value is null, DBNull or empty. Columns 10 and 11 are the exception
        /// and are kept even when empty. For instance, first-row values ("A", "", "C") give a table
        /// with the first and third columns only.
        /// </summary>
        private DataTable GenerateFinalTable(DataTable modifiedTable)
        {
            try
            {
                DataTable dtFinalTable = new DataTable();
                // The row is created before any column exists, yet it still accepts values for
                // columns added later, because each assignment comes after its column is added.
                DataRow drFinalRow = dtFinalTable.NewRow();
                for (int i = 0; i < modifiedTable.Columns.Count; i++)
                {
                    // Positions 10 and 11 always survive, so an 11- or 12-column layout keeps them
                    // even when the statement mapping left them empty.
                    if (i == 10 || i == 11)
                    {
                        DataColumn dcFinalColumn = new DataColumn(modifiedTable.Columns[i].ColumnName);
                        dtFinalTable.Columns.Add(dcFinalColumn);
                        // Convert.ToString turns DBNull into an empty string, so layout columns
                        // that the mapping loop never filled are dropped by the check below.
                        drFinalRow[modifiedTable.Columns[i].ColumnName] = modifiedTable.Rows[0].ItemArray[i];
                    }
                    else if (!string.IsNullOrEmpty(Convert.ToString(modifiedTable.Rows[0].ItemArray[i])))
                    {
                        DataColumn dcFinalColumn = new DataColumn(modifiedTable.Columns[i].ColumnName);
                        dtFinalTable.Columns.Add(dcFinalColumn);
                        drFinalRow[modifiedTable.Columns[i].ColumnName] = modifiedTable.Rows[0].ItemArray[i];
                    }
                }
                // Rows after the first are ignored; an empty modifiedTable makes Rows[0] throw,
                // and the catch then returns null.
                dtFinalTable.Rows.Add(drFinalRow);
                return dtFinalTable;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gives an empty sales-receipt layout whose columns are the first 8 names in
        /// ImportingSalesReceiptDataTable, in that order. It returns null if the list has fewer
        /// than 8 entries or cannot be read.
        /// </summary>
        private DataTable GetSalesReceiptTable()
        {
            try
            {
                DataTable dtReturn = new DataTable();
                for (int i = 0; i < 8; i++)
                {
                    dtReturn.Columns.Add(CommonUtilities.GetInstance().ImportingSalesReceiptDataTable[i].ToString());
                }
                return dtReturn;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Picks the column layout for a bank check or card charge or credit by looking up
        /// entityName. If the name is found in the item list, the table gets the first 10 item
        /// column names. Otherwise it gets expense column names 1 to 10, leaving out entries 0 and
        /// 11. In both cases the result has 10 columns, to match the 10-entry mapping in
        /// ImportStatementData.
        /// </summary>
        private DataTable GetModifiedTable(string entityName)
        {
            DataTable dtTemp = new DataTable();
            bool isFindNone = false;
            bool isFindAccount = false;
            // An empty name skips both lookups, so it falls through to the expense layout.
            if (!entityName.Equals(string.Empty))
            {
                isFindAccount = CommonUtilities.GetInstance().FindInItemList(entityName);
            }
            // The account list is searched only when the item search failed, so a name found in
            // both lists is treated as an item.
            if (!isFindAccount)
            {
                if (!entityName.Equals(string.Empty))
                {
                    isFindNone = CommonUtilities.GetInstance().FindInAccountList(entityName);
                }
            }
            if (isFindAccount)
            {
                for (int i = 0; i < 10; i++)
                {
                    dtTemp.Columns.Add(CommonUtilities.GetInstance().ImportingItemDataTable[i].ToString());
                }
            }
            else if (isFindNone)
            {
                // The loop walks indexes 0 to 11 and skips 0 and 11, adding indexes 1 to 10.
                for (int i = 0; i < 12; i++)
                {
                    if (i == 0 || i == 11)
                        continue;
                    dtTemp.Columns.Add(CommonUtilities.GetInstance().ImportingExpenseDataTable[i].ToString());

                }
            }
            else
            {
                for (int i = 0; i < 12; i++)
                {
                    if (i == 0 || i == 11)
                        continue;

                    dtTemp.Columns.Add(CommonUtilities.GetInstance().ImportingExpenseDataTable[i].ToString());
                }
            }
            return dtTemp;
        }
        /// <summary>
        /// Gives the MYOB money-received layout: the first 11 names of ImportingMyobDataTable,
        /// whatever entityName is.
        /// </summary>
        private DataTable GetMyobModifiedTable(string entityName)
        {
            DataTable dtTemp = new DataTable();
            bool isFindAccount = false;
            if (!entityName.Equals(string.Empty))
            {
                isFindAccount = CommonUtilities.GetInstance().FindInItemList(entityName);
            }
            if (!isFindAccount)
            {
                if (!entityName.Equals(string.Empty))
                {
                    CommonUtilities.GetInstance().FindInAccountList(entityName);
                }
            }

            // ImportStatementData fills only 8 of these 11 columns; the rest stay DBNull, and
            // GenerateFinalTable drops them unless they sit at position 10.
            for (int i = 0; i < 11; i++)
            {
                dtTemp.Columns.Add(CommonUtilities.GetInstance().ImportingMyobDataTable[i].ToString());
            }
            return dtTemp;
        }

        /// <summary>
        /// Gives the MYOB money-spent layout: the first 11 names of ImportingMyobSpendDataTable.
        /// ImportStatementData fills 9 of them.
        /// </summary>
        private DataTable GetMyobModifiedSpendTable(string entityName)
        {
            DataTable dtTemp = new DataTable();
            bool isFindAccount = false;
            if (!entityName.Equals(string.Empty))
            {
                isFindAccount = CommonUtilities.GetInstance().FindInItemList(entityName);
            }
            if (!isFindAccount)
            {
                if (!entityName.Equals(string.Empty))
                {
                    CommonUtilities.GetInstance().FindInAccountList(entityName);
                }
            }

            for (int i = 0; i < 11; i++)
            {
                dtTemp.Columns.Add(CommonUtilities.GetInstance().ImportingMyobSpendDataTable[i].ToString());
            }
            return dtTemp;
        }

        /// <summary>
        /// Imports each ticked coded statement row (the columns of HeaderForCodingTemplate) as a
        /// row of its layout, the chosen Account in the layout's account column, through ImportData
        /// under the type of the Account and the amount's sign: a QuickBooks bank account takes a
        /// withdrawal as a check and a deposit as a sales receipt into it, a credit card account a
        /// charge as a credit card charge and a credit as a credit card credit; MYOB takes a
        /// deposit as money received and a withdrawal as money spent. Successes, Failures, Skip and
        /// StrBuilder end with the totals of all rows; a row whose import is cancelled ends it.
        /// </summary>
        private void ImportStatementData(DataTable statement)
        {
            // These running totals gather the per-row results that each ImportData call leaves in
            // the shared fields, and they are written back only once every row is done.
            int successes = 0, failures = 0, skips = 0;
            System.Text.StringBuilder messages = new System.Text.StringBuilder();
            CommonUtilities common = CommonUtilities.GetInstance();
            foreach (DataRow row in statement.Rows)
            {
                object[] values = row.ItemArray;
                // Column 10 holds the amount with its sign, column 9 without it.
                bool isDeposit = !Convert.ToString(values[10]).StartsWith("-");
                // For QuickBooks the layout's account column gets the mapping name; the MYOB
                // branch swaps in the account number instead.
                string account = common.ComboBoxImportMappingName;
                DataTable modifiedTable;
                // The statement column of each layout column in the layout's order; -1 is the account.
                int[] columns;
                // strConnectedSoftware chooses the target; any value other than "MYOB" takes one
                // of the QuickBooks branches below.
                if (strConnectedSoftware == "MYOB")
                {
                    account = common.ComboBoxImportAccountNumber;
                    // MapsNames names this row's import type and is set before ImportData is
                    // called for the row, so each row can take a different type.
                    MapsNames = isDeposit ? "MYOBMoneyReceived" : "MYOBMoneySpend";
                    modifiedTable = isDeposit ? GetMyobModifiedTable(Convert.ToString(values[5])) : GetMyobModifiedSpendTable(Convert.ToString(values[5]));
                    // For a deposit, layout column 0 gets statement column 1, column 3 gets the
                    // account and column 7 gets column 9. A spend fills the account one position
                    // later, at layout column 4, because it also carries statement column 2.
                    columns = isDeposit ? new int[] { 1, 3, 4, -1, 5, 6, 7, 9 } : new int[] { 1, 2, 3, 4, -1, 5, 6, 7, 9 };
                    // The account and job picks read "number  name" (MYOBAccounts); the layout takes
                    // the number, an account's without its dashes as the chosen account's.
                    values[5] = Convert.ToString(values[5]).Split(new string[] { "  " }, StringSplitOptions.None)[0].Replace("-", string.Empty);
                    values[7] = Convert.ToString(values[7]).Split(new string[] { "  " }, StringSplitOptions.None)[0];
                }
                else if (isDeposit && common.ComboBoxImportMapping == "Bank")
                {
                    // A positive amount into a Bank mapping is imported as a sales receipt, using
                    // the 8-column layout with the account in the last position.
                    MapsNames = BriveVel.ImportType.SalesReceipt.ToString();
                    modifiedTable = GetSalesReceiptTable();
                    columns = new int[] { 1, 2, 3, 4, 5, 6, 9, -1 };
                }
                else
                {
                    // For a bank mapping every non-deposit is a Check. For any other mapping the
                    // sign chooses: no leading "-" means CreditCardCredit, and a leading "-" means
                    // CreditCardCharge.
                    MapsNames = (common.ComboBoxImportMapping == "Bank" ? BriveVel.ImportType.Check : isDeposit ? BriveVel.ImportType.CreditCardCredit : BriveVel.ImportType.CreditCardCharge).ToString();
                    modifiedTable = GetModifiedTable(Convert.ToString(values[5]));
                    columns = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, -1 };
                    // The Billable tick as the line's billable status.
                    values[8] = Convert.ToString(values[8]).ToLower() == "true" ? "Billable" : "NotBillable";
                }
                // The layout table is rebuilt for every row, so each ImportData call sees exactly
                // one row.
                DataRow modifiedRow = modifiedTable.NewRow();
                for (int i = 0; i < columns.Length; i++)
                {
                    // A negative index in columns marks the account slot; other entries index into
                    // the statement row. For example, with { 1, 2, -1 }, layout column 2 gets
                    // account.
                    modifiedRow[i] = columns[i] < 0 ? account : values[columns[i]];
                }
                modifiedTable.Rows.Add(modifiedRow);
                // Empty, unmapped columns are stripped by GenerateFinalTable before the row
                // reaches ImportData.
                ImportData(GenerateFinalTable(modifiedTable));
                // A zero showCounter after ImportData ends the whole run at once. The totals of
                // earlier rows are not written back, so the shared fields keep what this last call
                // left in them.
                if (showCounter == 0)
                {
                    return;
                }
                // Successes, Failures, Skip and StrBuilder at this point hold what this row's
                // ImportData call left, and are summed here across rows.
                successes += Successes;
                failures += Failures;
                skips += Skip;
                messages.Append(StrBuilder);
            }
            // Only after the loop do the shared fields get the totals for all rows, which
            // buttonImport_Click then shows.
            Successes = successes;
            Failures = failures;
            Skip = skips;
            StrBuilder = messages;
        }

        /// <summary>
        /// Writes a copy of the qbXML file fileName under a fresh QBXML root, with a declaration
        /// and a qbxml processing instruction carrying SuportedVersion. It drops the first
        /// RefNumber element and returns the path of the copy. The name comes from
        /// DateTime.Now.Ticks, so each call gets a new file.
        /// </summary>
        private string xmlAutoNumberForBrowseXml(string fileName)
        {
            string xmlPath = Application.StartupPath;
            string fileNameTemp;
            // The file name is the current tick count, for example "<startup folder>\<ticks>.xml".
            fileNameTemp = xmlPath + System.IO.Path.DirectorySeparatorChar.ToString() + DateTime.Now.Ticks.ToString() + ".xml";

            try
            {
                // A startup path under "Program Files" is moved to the public documents folder; on
                // an OS name containing "XP" that is the All Users documents folder. A path
                // without "Program Files" is left as it is.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    fileNameTemp = fileNameTemp.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    fileNameTemp = fileNameTemp.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch { }

            try
            {
                XmlDocument mainDocument = new XmlDocument();
                // With a null XmlResolver, no DTDs or external entities are fetched while the
                // source file loads.
                mainDocument.XmlResolver = null;
                mainDocument.Load(fileName);
                string innerXML = mainDocument.DocumentElement.InnerXml;

                XmlDocument xmlDoc = new XmlDocument();

                // The new document carries the ISO-8859-1 declaration and the qbxml version
                // instruction; only the inner XML of the source root is copied, so the source's
                // own declaration and instructions are dropped.
                xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
                xmlDoc.AppendChild(xmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                XmlElement root = xmlDoc.CreateElement("QBXML");
                xmlDoc.AppendChild(root);

                root.InnerXml = innerXML;
                XmlNode Main = xmlDoc.DocumentElement;

                // This is the third level below QBXML: its first child, that child's first child,
                // and then its first child. A file whose layout is shallower throws here and falls
                // to the catch.
                XmlNode refNumberNode = Main.ChildNodes[0].ChildNodes[0].ChildNodes[0];

                // The break is needed because removing a node shifts the later indexes; only the
                // first RefNumber found is removed.
                for (int i = 0; i < refNumberNode.ChildNodes.Count; i++)
                {
                    if (refNumberNode.ChildNodes[i].Name.Equals("RefNumber"))
                    {
                        refNumberNode.ChildNodes[i].ParentNode.RemoveChild(refNumberNode.ChildNodes[i]);
                        break;
                    }
                }

                // The saved copy is what the caller imports instead of the file it browsed to.
                xmlDoc.Save(fileNameTemp);
                return fileNameTemp;
            }
            catch
            {
                // On any failure the path is still returned, even though nothing may have been
                // written there.
                return fileNameTemp;
            }
        }
        #region BackGround Trun On ProgressBar
        /// <summary>
        /// The import itself. buttonImport_Click hands a mapped file in as the prepared DataTable,
        /// which ImportData sends to the connected software, and a statement as its ticked coded
        /// rows, which ImportStatementData sends row by row. An XML file comes without an
        /// argument: its qbXML request (rebuilt through the saved mappings when a mapping is
        /// selected) is sent to QuickBooks as it stands, after the customers and items it names
        /// are created. The counts and messages go to Successes, Failures and StrBuilder, which
        /// buttonImport_Click shows as the summary.
        /// </summary>
        private void backgroundWorkerProcessLoader_DoWork(object sender, DoWorkEventArgs e)
        {
            // A DataTable argument is checked for the statement feature first, because statement
            // rows and mapped-file tables both arrive as DataTables.
            DataTable data = e.Argument as DataTable;
            if (data != null && CommonUtilities.GetInstance().IsStatementFeature())
            {
                ImportStatementData(data);
                return;
            }
            // A non-statement table goes to ImportData whole; ImportData fills the shared result
            // fields itself.
            if (data != null)
            {
                ImportData(data);
                return;
            }
            // With a saved mapping selected, getMappedXml produces the request file; otherwise the
            // browsed XML file is sent as it stands.
            string requestFile = CommonUtilities.GetInstance().IsSelectedMappings ?
                getMappedXml(CommonUtilities.GetInstance().SelectedMappingName) : CommonUtilities.GetInstance().BrowseFileName;
            DataSet requestData = new DataSet();
            // The request is read into a DataSet only so that ImportCustomerItemData can find the
            // customers and items it names and create them first.
            requestData.ReadXml(requestFile);
            ImportCustomerItemData(growLabelQBCompanyFile.Text, requestData);
            try
            {
                // Any open session is ended, and errors such as having no current session are
                // ignored, so that a fresh session on the named company file can begin below.
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }
            // The session opens on the file shown in growLabelQBCompanyFile, whether or not that
            // file is already open in QuickBooks.
            CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(growLabelQBCompanyFile.Text, QBFileMode.qbFileOpenDoNotCare);
            // The raw text of the file is sent, not the DataSet, so the request reaches QuickBooks
            // exactly as written on disk.
            string response = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, File.ReadAllText(requestFile));
            XmlDocument responseDoc = new XmlDocument();
            responseDoc.LoadXml(response);
            int successes = 0;
            int failures = 0;
            StringBuilder messages = new StringBuilder();
            // Every response element under QBXMLMsgsRs answers one request; status code 0 is a
            // success.
            foreach (XmlNode responseNode in responseDoc.SelectNodes("/QBXML/QBXMLMsgsRs/*"))
            {
                // A missing statusCode attribute counts as a failure, as does any non-zero code.
                // Only failures with a statusMessage add a line to the messages.
                if (responseNode.Attributes["statusCode"] != null && responseNode.Attributes["statusCode"].Value == "0")
                {
                    successes++;
                }
                else
                {
                    failures++;
                    if (responseNode.Attributes["statusMessage"] != null)
                    {
                        messages.AppendLine(responseNode.Attributes["statusMessage"].Value);
                    }
                }
            }
            Successes = successes;
            Failures = failures;
            StrBuilder = messages;
        }

        /// <summary>
        /// BackgroundWorker raises ProgressChanged on the UI thread, so both the splash screen and
        /// the status-bar progress bar can be updated here. The percentage must stay within the
        /// bar's 0 to 100 range.
        /// </summary>
        private void backgroundWorkerProcessLoader_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            CommonUtilities.SetPercentageComplete(e.ProgressPercentage);
            CommonUtilities.SetMessage(CommonUtilities.GetInstance().ValidateRowCount);
            toolStripProgressBarIndicator.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Runs on the UI thread once DoWork returns or throws, closing the splash screen and
        /// hiding and resetting the progress bar for the next run.
        /// </summary>
        private void backgroundWorkerProcessLoader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CommonUtilities.CloseSplash();
            toolStripProgressBarIndicator.Visible = false;
            toolStripProgressBarIndicator.Value = 0;
        }

        /// <summary>
        /// Connects to the local desktop QuickBooks at startup and opens a session on the company
        /// file currently open there. It stores that file's name, sends HOSTQUERY and passes the
        /// response to WalkHostQueryRs. IsQBConnected ends true only when every one of these steps
        /// succeeds.
        /// </summary>
        private void backgroundWorkerStartupProcessLoader_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string ticket = string.Empty;
                string response = string.Empty;

                // Open the connection and begin the session
                ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).OpenConnection2(string.Empty, "Weltevia Axis", QBXMLRPConnectionType.localQBD);
                // An empty file name in BeginSession means the company file already open in
                // QuickBooks.
                ticket = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(string.Empty, QBFileMode.qbFileOpenDoNotCare);
                // QB_Connected_FileName records which company file the session actually opened.
                QB_Connected_FileName = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).GetCurrentCompanyFileName(ticket);
                response = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(ticket, HOSTQUERY);
                // The flag is set only after the host query has been answered, so an exception in
                // any earlier step leaves it false.
                IsQBConnected = true;
                WalkHostQueryRs(response);

            }
            catch (COMException exception)
            {
                // COM errors from the request processor show their own message text; any other
                // exception is logged with its stack trace and shown as a general message code.
                IsQBConnected = false;
                MessageBox.Show("Unable to open the QuickBooks company file.<<" + exception.Message + ">>", "Weltevia Axis");

            }
            catch (Exception exception)
            {
                CommonUtilities.WriteErrorLog(exception.Message);
                CommonUtilities.WriteErrorLog(exception.StackTrace);
                IsQBConnected = false;
                MessageBox.Show(MessageCodes.GetValue("Weltevia Axis ER010"), "Weltevia Axis");
            }
        }

        /// <summary>
        /// Mirrors the import worker's progress handling but shows no row-count message.
        /// </summary>
        private void backgroundWorkerStartupProcessLoader_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            CommonUtilities.SetPercentageComplete(e.ProgressPercentage);
            toolStripProgressBarIndicator.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Closes the splash screen and resets the progress bar once the startup connection attempt
        /// ends, whether it succeeded or not.
        /// </summary>
        private void backgroundWorkerStartupProcessLoader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CommonUtilities.CloseSplash();
            toolStripProgressBarIndicator.Visible = false;
            toolStripProgressBarIndicator.Value = 0;
        }

        /// <summary>
        /// Switching the worksheet records the new sheet name in the Excel helper, the form and the
        /// mappings, resets NewCount and reloads the preview. TestCount is set to 1 when no mapping
        /// is selected and to 0 otherwise, before PopulateDataToPreview runs.
        /// </summary>
        private void comboBoxWorkSheet_SelectedIndexChanged(object sender, EventArgs e)
        {
            BriveVel.ExcellUtility.GetInstance().CurrentSheetName = comboBoxWorkSheet.Text;
            BriveVel.ExcellUtility.GetInstance().GetExcelSheetNames();
            TransactionImporter obj;
            obj = TransactionImporter.GetInstance();
            SheetName = comboBoxWorkSheet.Text;
            NewCount = 0;
            Mappings mapping = Mappings.GetInstance();
            mapping.TestSheetName = comboBoxWorkSheet.Text;
            if (comboBoxMappings.SelectedIndex == -1)
            {
                obj.TestCount = 1;
            }
            else
            {
                obj.TestCount = 0;
            }
            PopulateDataToPreview();
        }
        #endregion

        #region Events

        /// <summary>
        /// Opens the local help page in Internet Explorer; a failed start, such as a missing
        /// browser or file, is silently ignored.
        /// </summary>
        private void buttonHelp_Click(object sender, EventArgs e)
        {

            {
                try
                {
                    Process.Start("IExplore.exe", Application.StartupPath + "\\HELP\\TI_Help.htm");
                }
                catch { }
            }
        }

        /// <summary>
        /// Handles switching tabs. The About tab shows the version. The export, EDI and file-import
        /// tabs each first require, when the licence is activated both locally and online, that the
        /// matching module (by a name containing "export", "edi" or "import") has a positive
        /// status. Otherwise a licence message appears and the connection tab is selected again.
        /// </summary>
        private void tabControltabHolder_Click(object sender, EventArgs e)
        {
            if (tabControltabHolder.SelectedTab == tabControltabHolder.TabPages["TabPageAbout"])
            {
                //for getting the version release as number format which will displayed properly in all the platform which doesnt support international

                int major = Assembly.GetExecutingAssembly().GetName().Version.Major;
                int minor = Assembly.GetExecutingAssembly().GetName().Version.Minor;
                int revision = Assembly.GetExecutingAssembly().GetName().Version.Revision;

                decimal roundedRevision = Convert.ToDecimal(revision);
                roundedRevision = Math.Round(roundedRevision, 2);
                string version = major.ToString() + "." + minor.ToString() + "." + roundedRevision.ToString();

                labelBN.Text = version;
                labelProductName.Text = "Weltevia Axis";
            }
            if (tabControltabHolder.SelectedTab == tabControltabHolder.TabPages["TabPageExport"])
            {
                // When IsCloseAppl is set, the tab switch is undone by returning to the connection
                // tab, and the flag is cleared.
                if (IsCloseAppl)
                {
                    tabControltabHolder.SelectedTab = tabControltabHolder.TabPages["TabPageConnection"];
                    IsCloseAppl = false;
                }
                else
                {
                    // The module check runs only when both activation calls return 1; otherwise
                    // the tab opens without checking modules.
                    if ((clsProtectCS.LPIsActivated() == 1) && (clsProtectCS.IsOnlineActivatedLP() == 1))
                    {

                        StringBuilder str_ProductCode = new StringBuilder(255);
                        StringBuilder str_ProductName = new StringBuilder(255);
                        StringBuilder str_ModuleName = new StringBuilder(255);
                        StringBuilder str_ActivationKey = new StringBuilder(255);
                        StringBuilder str_WEB_ActivationKey = new StringBuilder(255);
                        int int_ProductStatus = -1, int_ProductUsers = -1, int_ActivatedUsers = -1,
                        int_ModuleStatus = -1, int_OnlineModuleStatus = -1;
                        clsProtectCS.GetLicenseProductInfoLP(str_ProductCode, str_ProductName, str_ActivationKey,
                            ref int_ProductStatus, ref int_ProductUsers, ref int_ActivatedUsers, ref int_ModuleStatus, ref int_OnlineModuleStatus);
                        // i starts at 1, so if no modules are listed at all the check passes.
                        int i = 1;
                        while (clsProtectCS.GetLicenseModuleInfoLP(str_ModuleName, str_WEB_ActivationKey, str_ActivationKey, ref int_ProductStatus, ref int_ProductUsers, ref int_ActivatedUsers, ref int_ModuleStatus, ref int_OnlineModuleStatus))
                        {
                            // A matching module with status 0 or less blocks the tab at once; a
                            // positive status sets i to 1 and stops the loop, so modules after it
                            // are never read.
                            if (str_ModuleName.ToString().ToLower().Contains("export"))
                            {
                                if (int_ProductStatus <= 0)
                                {

                                    LicenseMessage.GetInstance().ShowDialog();
                                    tabControltabHolder.SelectedTab = tabControltabHolder.TabPages["TabPageConnection"];
                                    IsCloseAppl = false;
                                    return;
                                }
                                else
                                {
                                    i = 1;
                                    break;
                                }
                            }
                            else
                            {
                                // Any module whose name does not match sets i to 0, so if modules
                                // exist but none matches, the check below blocks the tab.
                                i = 0;
                            }
                        }
                        if (i == 0)
                        {
                            LicenseMessage.GetInstance().ShowDialog();
                            tabControltabHolder.SelectedTab = tabControltabHolder.TabPages["TabPageConnection"];
                            IsCloseAppl = false;
                            return;
                        }
                    }
                    // Once the licence allows it, the export tab refreshes its view as though the
                    // data type had just been chosen.
                    comboBoxDatatype_SelectedIndexChanged(sender, e);
                }
            }
            if (tabControltabHolder.SelectedTab == tabControltabHolder.TabPages["TabPageEDI"])
            {
                // The EDI tab clears IsCancelSetup before InvokeMySqlSetting, and records the
                // database registry state when its key is missing.
                CommonUtilities.GetInstance().IsCancelSetup = false;
                RegistryKey hkCurrentUser;
                hkCurrentUser = Registry.CurrentUser.OpenSubKey("Software\\WELTEVIA Systems\\DBExist");
                if (hkCurrentUser == null)
                {
                    DBConnection.MySqlDataAcess.StoreEDIRegistry(false);
                }
                
                // The wait cursor covers InvokeMySqlSetting and the inbox load, and is set back to
                // the default at the end of this block.
                this.Cursor = Cursors.WaitCursor;
                InvokeMySqlSetting();
                
                // InvokeMySqlSetting can set IsCloseAppl, which sends the user back to the
                // connection tab.
                if (IsCloseAppl )
                {
                    tabControltabHolder.SelectedTab = tabControltabHolder.TabPages["TabPageConnection"];
                    IsCloseAppl = false;
                }
                else
                {
                    if ((clsProtectCS.LPIsActivated() == 1) && (clsProtectCS.IsOnlineActivatedLP() == 1))
                    {
                        StringBuilder str_ProductCode = new StringBuilder(255);
                        StringBuilder str_ProductName = new StringBuilder(255);
                        StringBuilder str_ModuleName = new StringBuilder(255);
                        StringBuilder str_ActivationKey = new StringBuilder(255);
                        StringBuilder str_WEB_ActivationKey = new StringBuilder(255);
                        int int_ProductStatus = -1, int_ProductUsers = -1, int_ActivatedUsers = -1,
                        int_ModuleStatus = -1, int_OnlineModuleStatus = -1;
                        clsProtectCS.GetLicenseProductInfoLP(str_ProductCode, str_ProductName, str_ActivationKey,
                            ref int_ProductStatus, ref int_ProductUsers, ref int_ActivatedUsers, ref int_ModuleStatus, ref int_OnlineModuleStatus);
                        int i = 1;
                        while (clsProtectCS.GetLicenseModuleInfoLP(str_ModuleName, str_WEB_ActivationKey, str_ActivationKey, ref int_ProductStatus, ref int_ProductUsers, ref int_ActivatedUsers, ref int_ModuleStatus, ref int_OnlineModuleStatus))
                        {
                            if (str_ModuleName.ToString().ToLower().Contains("edi"))
                            {
                                if (int_ProductStatus <= 0)
                                {
                                    LicenseMessage.GetInstance().ShowDialog();
                                    tabControltabHolder.SelectedTab = tabControltabHolder.TabPages["TabPageConnection"];
                                    IsCloseAppl = false;
                                    return;
                                }
                                else
                                {
                                    i = 1;
                                    break;
                                }
                            }
                            else
                            {
                                i = 0;
                            }
                        }
                        if (i == 0)
                        {
                            LicenseMessage.GetInstance().ShowDialog();
                            tabControltabHolder.SelectedTab = tabControltabHolder.TabPages["TabPageConnection"];
                            IsCloseAppl = false;
                            return;
                        }
                    }

                    // With the licence allowed, the EDI tab opens on the inbox view.
                    inboxToolStripMenuItem_Click(sender,e);

                }
                this.Cursor = Cursors.Default;             
            }
            if (tabControltabHolder.SelectedTab == tabControltabHolder.TabPages["tabPageFileImport"])
            {
                // The file-import tab runs the same licence loop, matching a module whose name
                // contains "import".
                if ((clsProtectCS.LPIsActivated() == 1) && (clsProtectCS.IsOnlineActivatedLP() == 1))
                {

                    StringBuilder str_ProductCode = new StringBuilder(255);
                    StringBuilder str_ProductName = new StringBuilder(255);
                    StringBuilder str_ModuleName = new StringBuilder(255);
                    StringBuilder str_ActivationKey = new StringBuilder(255);
                    StringBuilder str_WEB_ActivationKey = new StringBuilder(255);
                    int int_ProductStatus = -1, int_ProductUsers = -1, int_ActivatedUsers = -1,
                    int_ModuleStatus = -1, int_OnlineModuleStatus = -1;
                    clsProtectCS.GetLicenseProductInfoLP(str_ProductCode, str_ProductName, str_ActivationKey,
                        ref int_ProductStatus, ref int_ProductUsers, ref int_ActivatedUsers, ref int_ModuleStatus, ref int_OnlineModuleStatus);
                    int i = 1;
                    while (clsProtectCS.GetLicenseModuleInfoLP(str_ModuleName, str_WEB_ActivationKey, str_ActivationKey, ref int_ProductStatus, ref int_ProductUsers, ref int_ActivatedUsers, ref int_ModuleStatus, ref int_OnlineModuleStatus))
                    {
                        if (str_ModuleName.ToString().ToLower().Contains("import"))
                        {
                            if (int_ProductStatus <= 0)
                            {

                                LicenseMessage.GetInstance().ShowDialog();
                                tabControltabHolder.SelectedTab = tabControltabHolder.TabPages["TabPageConnection"];
                                IsCloseAppl = false;
                                return;
                            }
                            else
                            {
                                i = 1;
                                break;
                            }
                        }
                        else
                        {
                            i = 0;
                        }
                    }
                    if (i == 0)
                    {
                        LicenseMessage.GetInstance().ShowDialog();
                        tabControltabHolder.SelectedTab = tabControltabHolder.TabPages["TabPageConnection"];
                        IsCloseAppl = false;
                        return;
                    }
                }
                string ticket = string.Empty;

                try
                {
                    // With no file chosen there is nothing to preview, so the tab opens empty.
                    if (textBoxFileName.Text == string.Empty)
                        return;

                    // XML files are previewed through XmlPreview; with no mapping selected,
                    // SelectedMappingName is cleared first so that no earlier mapping is applied.
                    if (Path.GetExtension(this.textBoxFileName.Text).ToLower() == ".xml")
                    {
                        TransactionImporter objXML;
                        objXML = TransactionImporter.GetInstance();
                        if (comboBoxMappings.SelectedIndex == -1)
                        {
                            CommonUtilities.GetInstance().SelectedMappingName = string.Empty;
                        }
                        objXML.XmlPreview(this.textBoxFileName.Text);
                    }
                    else
                    {
                        TransactionImporter obj;
                        obj = TransactionImporter.GetInstance();
                        obj.SheetName = comboBoxWorkSheet.Text;
                        obj.NewCount = 0;
                        Mappings mapping = Mappings.GetInstance();
                        mapping.TestSheetName = comboBoxWorkSheet.Text;
                        if (comboBoxMappings.SelectedIndex == -1)
                        {
                            obj.TestCount = 1;
                        }
                        else
                        {
                            obj.TestCount = 0;
                        }
                        // QIF, QFX, OFX and QBO files are not previewed here. For any other
                        // extension, a successful preview also clears the mapping selection.
                        if ((!CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("qif"))&& (!CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("qfx"))&& (!CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("ofx")) &&  (!CommonUtilities.GetInstance().BrowseFileExtension.ToLower().Equals("qbo")))
                        {
                            if (PopulateDataToPreview())
                            {
                                comboBoxMappings.SelectedIndex = -1;
                            }
                        }
                    }
                }
                catch (BriveVel.TIException ex)
                {
                    // "Weltevia Axis ER003" is shown as a warning taken from MessageCodes. Any
                    // other TIException shows its own message, formatted with the file name as
                    // argument when ExcellUtility holds an error.
                    if (ex.ErrorCode != "Weltevia Axis ER003")
                    {
                        if (ExcellUtility.GetInstance().ERR != string.Empty)
                            MessageBox.Show(string.Format(ex.Message.ToString(), textBoxFileName.Text));
                        else
                        MessageBox.Show(ex.Message.ToString());
                        return;
                    }
                    else
                        MessageBox.Show(MessageCodes.GetValue("Weltevia Axis ER001"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Opens the online tutorials page in Internet Explorer; any failure to start it is
        /// ignored.
        /// </summary>
        private void linkLabelWatchOnline_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            {
                try
                {
                    Process.Start("IExplore.exe", "http://www.product-tutorials.example/media/tutor/Tutorials.html");
                }
                catch { }
            }
        }        
        #endregion

    }
}

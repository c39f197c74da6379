/*
 * Exercises the export path against a company file that ExportCompany builds once per class. Each
 * test fills a collection from the company, turns it into a DataTable with GenerateExportData, and
 * writes it out with ExportQuickBooksData or a collection's ISM generator. The test then reads the
 * written file back and checks it. ExportCompany.Send is how records reach a company; most tests
 * that add records work on a copy in their own folder, while two add to the shared file itself.
 * Two tests drive the main window's Export tab, which needs OpenExportTab to connect and show the
 * tab first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using BriveVel;
using Interop.QBXMLRP2;
using NPOI.HSSF.UserModel;
using Streams;
using Xunit;

namespace TransactionImporter.Tests
{
    /// <summary>
    /// The Export tab's jobs as its handlers run them: a Streams collection filled from the
    /// QuickBooks stand-in, its table from GenerateExportData, the files from ExportQuickBooksData and
    /// the ISM generators; then the filters they rest on. The company (ExportCompany) is made once.
    /// </summary>
    [Collection("Program")]
    public class ExportTests : IClassFixture<ExportTests.ExportCompany>, IDisposable
    {
        /// <summary>
        /// Path of the company file the class fixture built. It is shared by every test in the
        /// class, so anything sent to it stays there for the tests that run later.
        /// </summary>
        private readonly string m_File;
        /// <summary>
        /// A fresh folder for each test. xUnit builds a new instance of the class for every test,
        /// so two tests can copy to the same file name here without clashing. Dispose deletes the
        /// folder with everything in it.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// One main window per test; its Window property is the form whose controls OpenExportTab
        /// and the Export tab tests look up by name.
        /// </summary>
        private readonly Fixtures.MainWindow m_Window = new Fixtures.MainWindow();
        private readonly global::TransactionImporter.TransactionImporter m_MainWindow;

        public ExportTests(ExportCompany company)
        {
            m_File = company.File;
            // File.Copy does not create missing folders, so this runs before any test copies a
            // company file into the folder.
            Directory.CreateDirectory(m_Folder);
            // The collections watch the main window's loader for a cancel.
            m_MainWindow = m_Window.Window;
            // Lets the new form handle the messages queued while it was being created, before a
            // test starts clicking its controls.
            Application.DoEvents();
            // Opens a connection on the shared singleton request processor, the one whose sessions
            // ExportCompany.Send begins and ends. The fixture opened one on the same processor;
            // every test instance opens it again before use.
            CommonUtilities.GetInstance().QBRequestProcessor.OpenConnection2(string.Empty, "tests", QBXMLRPConnectionType.localQBD);
        }

        public void Dispose()
        {
            m_Window.Dispose();
            // The recursive delete removes every company copy and export the test left in its
            // folder. It runs after the window is disposed.
            Directory.Delete(m_Folder, true);
        }

        /// <summary>Writes the table (and the query's XML) as the Export tab's OK does, to a file of the extension.</summary>
        private string Export(DataTable table, string xml, string extension)
        {
            // Only the extension changes between a caller's exports. The tests then read .xls back
            // as a workbook, .txt as tab-separated lines and .xml as an XML document.
            string path = Path.Combine(m_Folder, "export" + extension);
            // ExportQuickBooksData is a singleton, so these three settings persist between calls
            // and each export overwrites the previous ones. All three are set before Export, which
            // takes no arguments.
            ExportQuickBooksData.GetInstance().ExportDataTable = table;
            ExportQuickBooksData.GetInstance().FileXmlData = xml;
            ExportQuickBooksData.GetInstance().ExportFilePath = path;
            ExportQuickBooksData.GetInstance().Export();
            // Returns the path so the caller can open the file that was just written.
            return path;
        }

        private static List<string> Column(DataTable table, string column)
        {
            // Convert.ToString turns a DBNull cell into an empty string, so a missing value
            // compares as "" instead of throwing.
            return table.Rows.Cast<DataRow>().Select(row => Convert.ToString(row[column])).ToList();
        }

        private static List<string> RefNumbers(IEnumerable<InvoicesList> invoices)
        {
            // Sorted so the assertions do not depend on the order in which the company returns
            // invoices. The four-digit numbers used here sort the same as text and as numbers.
            return invoices.Select(invoice => invoice.RefNumber).OrderBy(number => number).ToList();
        }

        /// <summary>Connects the window to the company (the Connect button opens the file $QB_COMPANY_FILE names) and brings up the Export tab, whose buttons click only while it shows.</summary>
        private void OpenExportTab()
        {
            // The fixture creates its file through this same variable, so the old value is kept
            // here and put back afterwards.
            string openFile = Environment.GetEnvironmentVariable("QB_COMPANY_FILE");
            Environment.SetEnvironmentVariable("QB_COMPANY_FILE", m_File);
            try
            {
                using (new Fixtures.DialogCloser())
                    Fixtures.MainWindow.Find<Button>(m_MainWindow, "buttonQuickBooksConnect").PerformClick();
            }
            finally
            {
                // Restored in finally, so a click that throws still leaves the variable as the
                // next test expects to find it.
                Environment.SetEnvironmentVariable("QB_COMPANY_FILE", openFile);
            }
            // Button.PerformClick does nothing for a button that cannot be selected, so the tab is
            // shown before any of its buttons is pressed.
            Fixtures.MainWindow.ShowTab(m_MainWindow, "tabPageExport");
        }

        [Fact]
        public void CustomersFillTheGridTableAndAreWrittenToExcelTextAndXml()
        {
            QBCustomerListCollection customers = new QBCustomerListCollection();
            // Loads every customer of the shared company.
            customers.PopulateCustomerList(m_File);
            DataTable table = GenerateExportData.GetInstance().CreateCustomerDataTable(customers);
            // The expected order is the order in which Records adds the two customers.
            Assert.Equal(new[] { "Acme Corp", "Bolt Ltd" }, Column(table, "CustomerFullName"));

            // All three exports use the same table and query XML; only the extension changes.
            using (FileStream excel = File.OpenRead(Export(table, customers.GetXmlFileData(), ".xls")))
            {
                // Row 0 of the sheet holds the column names and row 1 the first customer, so row 2
                // is the second customer. The cell index comes from the table, so this relies on
                // the sheet's columns following the table's order.
                NPOI.SS.UserModel.ISheet sheet = new HSSFWorkbook(excel).GetSheetAt(0);
                Assert.Equal("CustomerFullName", sheet.GetRow(0).GetCell(table.Columns.IndexOf("CustomerFullName")).StringCellValue);
                Assert.Equal("Bolt Ltd", sheet.GetRow(2).GetCell(table.Columns.IndexOf("CustomerFullName")).StringCellValue);
            }
            string[] text = File.ReadAllLines(Export(table, customers.GetXmlFileData(), ".txt"));
            // Three lines: a header line plus one line per customer.
            Assert.Equal(3, text.Length);
            // The first customer's CompanyName is found between two tabs, so its column is neither
            // the first nor the last in the line.
            Assert.Contains("\tAcme Corporation\t", text[1]);
            XmlDocument xml = new XmlDocument();
            xml.Load(Export(table, customers.GetXmlFileData(), ".xml"));
            // The XML export is checked against the query's records rather than the table: there
            // is one CustomerRet element per customer.
            Assert.Equal(2, xml.GetElementsByTagName("CustomerRet").Count);
        }

        [Fact]
        public void InvoicesOfADateRangeWithTheirLinesAreWrittenToText()
        {
            QBInvoicesListCollection invoices = new QBInvoicesListCollection();
            // The month range keeps invoices 1001 and 1002 and leaves out 1003, whose date falls
            // after it.
            invoices.PopulateInvoicesList(m_File, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));
            DataTable table = GenerateExportData.GetInstance().CreateInvoiceDataTable(invoices);

            string[] text = File.ReadAllLines(Export(table, invoices.GetXmlFileData(), ".txt"));
            // Columns are found by their header names, so the assertions hold whatever column
            // order the table uses.
            List<string> header = text[0].Split('\t').ToList();
            Assert.Equal(new[] { "1001", "1002" }, text.Skip(1).Select(line => line.Split('\t')[header.IndexOf("RefNumber")]));
            // Invoice 1001 has a single line, WIDGET with quantity 3, so its one row carries both,
            // and the quantity is written as a plain 3.
            Assert.Equal("WIDGET", text[1].Split('\t')[header.IndexOf("ItemRefFullName")]);
            Assert.Equal("3", text[1].Split('\t')[header.IndexOf("Quantity")]);
        }

        [Fact]
        public void ASalesOrdersIsmFileHoldsItsOrderLinesAndItsCustomerAndItemFiles()
        {
            QBSalesOrderCollection orders = new QBSalesOrderCollection();
            orders.PopulateSalesOrderList(m_File);

            // The returned path is the order file, and "0101" reappears as the header's second
            // field. The customer and item files are looked for next to the order file.
            string orderFile = orders.GenerateISISFileFormatEDI_OUTBOX("0101", m_Folder, m_File);
            string[] lines = File.ReadAllLines(orderFile);
            Assert.Equal("HD|0101|OR", lines[0]);
            // In OR1 the A field follows the record type, and the order's RefNumber comes third.
            Assert.StartsWith("OR1|A|5001|", lines[1]);
            // The transaction date is written as fourteen digits, year first, with the time of day
            // all zeros.
            Assert.Contains("|20240307000000|", lines[1]);
            // OR2 repeats the RefNumber, then an empty field, then the item and the quantity 4
            // from the sales order's only line.
            Assert.Equal("OR2|A|5001||WIDGET|4", lines[2]);
            // Only the file name goes through Replace, so any OR in the folder path is never
            // touched when the customer and item file names are derived.
            string folder = Path.GetDirectoryName(orderFile), name = Path.GetFileName(orderFile);
            // The RC file holds the order's customer and the IT file the ordered item with its
            // sales description. Each record has U after its record type.
            Assert.Contains("RC|U|Acme Corp|", File.ReadAllText(Path.Combine(folder, name.Replace("OR", "RC"))));
            Assert.Contains("IT|U|WIDGET|Blue widget|", File.ReadAllText(Path.Combine(folder, name.Replace("OR", "IT"))));
        }

        [Fact]
        public void InvoicesAndSalesReceiptsAreWrittenAsIsmOrders()
        {
            QBInvoicesListCollection invoices = new QBInvoicesListCollection();
            invoices.PopulateInvoicesList(m_File, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));
            // Only the range's invoices, 1001 and 1002, are loaded, and the first order written is
            // 1001.
            string[] invoiceLines = File.ReadAllLines(invoices.GenerateISISFileFormatEDI_OUTBOX("0101", m_Folder, m_File));
            Assert.StartsWith("OR1|A|1001|", invoiceLines[1]);
            // First finds invoice 1002's own OR1 line among the orders in the file; that line
            // carries 1002's date in the same fourteen-digit form.
            Assert.Contains("|20240320000000|", invoiceLines.First(line => line.StartsWith("OR1|A|1002|")));
            // Invoice 1002's only line: two units of the service item.
            Assert.Contains("OR2|A|1002||Labour|2", invoiceLines);

            QBSalesReceiptListCollection receipts = new QBSalesReceiptListCollection();
            receipts.PopulateSalesReceiptList(m_File);
            // Sales receipts are loaded without a date filter and written through the same format
            // as orders.
            string[] receiptLines = File.ReadAllLines(receipts.GenerateISISFileFormatEDI_OUTBOX("0101", m_Folder, m_File));
            Assert.Contains("|20240308000000|", receiptLines.First(line => line.StartsWith("OR1|A|7001|")));
            Assert.Contains("OR2|A|7001||WIDGET|2", receiptLines);
        }

        [Fact]
        public void InvoicesWrittenAsIsmOrdersIntoAnOrdersFolderKeepTheItemRecordOfANameInsideAnother()
        {
            // Working on a copy keeps the shared company unchanged. The target folder's name,
            // ORDERS, contains OR, which the GetFileName below keeps out of the Replace.
            string file = Path.Combine(m_Folder, "invoices.qbw"), folder = Path.Combine(m_Folder, "ORDERS");
            File.Copy(m_File, file);
            Directory.CreateDirectory(folder);
            // Adds WID, a service item whose name is the start of WIDGET, and an invoice dated
            // inside the month range that orders one of it.
            ExportCompany.Send(file, "<ItemServiceAddRq><ItemServiceAdd><Name>WID</Name></ItemServiceAdd></ItemServiceAddRq><InvoiceAddRq><InvoiceAdd><CustomerRef><FullName>Bolt Ltd</FullName></CustomerRef><TxnDate>2024-03-25</TxnDate><RefNumber>1004</RefNumber><InvoiceLineAdd><ItemRef><FullName>WID</FullName></ItemRef><Quantity>1</Quantity></InvoiceLineAdd></InvoiceAdd></InvoiceAddRq>");
            QBInvoicesListCollection invoices = new QBInvoicesListCollection();
            invoices.PopulateInvoicesList(file, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));

            string name = Path.GetFileName(invoices.GenerateISISFileFormatEDI_OUTBOX("0101", folder, file));
            // The trailing bar means only a record for WID itself matches; a WIDGET record, which
            // contains WID, would not.
            Assert.Contains("IT|U|WID|", File.ReadAllText(Path.Combine(folder, name.Replace("OR", "IT"))));
        }

        [Fact]
        public void AReceiptWithoutACustomerKeepsItsOrderLineInItsIsmFile()
        {
            string file = Path.Combine(m_Folder, "receipt.qbw");
            File.Copy(m_File, file);
            // A sales receipt with no CustomerRef at all, added to a copy of the company.
            ExportCompany.Send(file, "<SalesReceiptAddRq><SalesReceiptAdd><RefNumber>7002</RefNumber><SalesReceiptLineAdd><ItemRef><FullName>WIDGET</FullName></ItemRef><Quantity>1</Quantity></SalesReceiptLineAdd></SalesReceiptAdd></SalesReceiptAddRq>");
            QBSalesReceiptListCollection receipts = new QBSalesReceiptListCollection();
            receipts.PopulateSalesReceiptList(file);

            // GenerateISISFileFormat returns several paths. Single picks the one file whose lines
            // contain the receipt's OR2 line, and fails if no file or more than one does. Unlike
            // the EDI_OUTBOX output, these lines carry no A field.
            string[] lines = receipts.GenerateISISFileFormat("0101", m_Folder, file).Select(path => File.ReadAllLines(path)).Single(order => order.Contains("OR2|7002||WIDGET|1"));
            // The field after the RefNumber, where the customer would go, is empty, and the order
            // line is still written.
            Assert.StartsWith("OR1|7002||", lines[1]);
        }

        /// <summary>The other data types of the Export tab: the collection and table its handler makes, and a value of the record.</summary>
        public static IEnumerable<object[]> OtherTypes()
        {
            // Static because xUnit reads MemberData before any test instance exists. Each getter
            // therefore takes the company path as its argument instead of using m_File.
            GenerateExportData tables = GenerateExportData.GetInstance();
            // Each entry fills one data type's collection and builds its table with the
            // GenerateExportData method for that type.
            Func<string, DataTable>[] gets =
            {
                f => { QBVendorListCollection c = new QBVendorListCollection(); c.PopulateVendorList(f); return tables.CreateVendorDataTable(c); },
                f => { QBEmployeeListCollection c = new QBEmployeeListCollection(); c.PopulateEmployeeList(f); return tables.CreateEmployeeDataTable(c); },
                f => { QBOtherListCollection c = new QBOtherListCollection(); c.PopulateOtherList(f); return tables.CreateOtherDataTable(c); },
                f => { QBTransferInventoryListCollection c = new QBTransferInventoryListCollection(); c.PopulateTransferInventoryList(f); return tables.CreateTransferInventoryDataTable(c); },
                f => { QBNonInventoryItemListCollection c = new QBNonInventoryItemListCollection(); c.PopulateNonInventoryItemList(f); return tables.CreateNonInventoryItemDataTable(c); },
                f => { QBItemListCollection c = new QBItemListCollection(); c.PopulateItemList(f); return tables.CreateItemDataTable(c); },
                f => { QBItemServiceListCollection c = new QBItemServiceListCollection(); c.PopulateItemServiceList(f); return tables.CreateItemServiceDataTable(c); },
                f => { QBPurchaseOrderCollection c = new QBPurchaseOrderCollection(); c.PopulatePurchaseOrderList(f); return tables.CreatePurchaseOrderDataTable(c); },
                f => { QBSalesReceiptListCollection c = new QBSalesReceiptListCollection(); c.PopulateSalesReceiptList(f); return tables.CreateSalesReceiptDataTable(c); },
                f => { QBCreditMemoListCollection c = new QBCreditMemoListCollection(); c.PopulateCreditMemoList(f); return tables.CreateCreditMemoDataTable(c); },
                f => { QBReceivedPaymentsListCollection c = new QBReceivedPaymentsListCollection(); c.PopulateReceivedPaymentsList(f); return tables.CreateReceivePaymentsDataTable(c); },
                f => { QBBillListCollection c = new QBBillListCollection(); c.PopulateBillList(f); return tables.CreateBillDataTable(c); },
                f => { QBBillPaymentCheckListCollection c = new QBBillPaymentCheckListCollection(); c.PopulateBillPaymentList(f); return tables.CreateBillPaymentsCheckDataTable(c); },
                f => { QBBillPaymentCreditCardCollection c = new QBBillPaymentCreditCardCollection(); c.PopulateBillPaymentCreditCard(f); return tables.CreateBillPaymentsCheckDataTable(c); },
                f => { QBCheckListCollection c = new QBCheckListCollection(); c.PopulateCheckList(f); return tables.CreateCheckDataTable(c); },
                f => { QBCreditCardChargeListCollection c = new QBCreditCardChargeListCollection(); c.PopulateCreditCardChargeList(f); return tables.CreateCreditCardChargeDataTable(c); },
                f => { QBJournalEntryListCollection c = new QBJournalEntryListCollection(); c.PopulateJournalEntryList(f); return tables.CreateJournalEntryDataTable(c); },
                f => { QBTimeEntryListCollection c = new QBTimeEntryListCollection(); c.populateTimeEntryList(f); return tables.CreateTimeEntryDataTable(c); },
                f => { PriceLevelListCollection c = new PriceLevelListCollection(); c.PopulatePriceLevelList(f); return tables.CreatePriceLevelDataTable(c); },
            };
            // values[i] belongs to gets[i], so the two arrays must keep the same length and order.
            // Records are matched by RefNumber, names and items by name. The received payment is
            // matched by the TxnID it applied to, and the bill payments by the bill they paid. The
            // card charge, which has no RefNumber, is matched by its account, and the time entry
            // by its service item.
            string[] values = { "Supply Co", "Jane Doe", "Misc Person", "T1", "Gift box", "WIDGET", "Labour", "9001", "7001", "3001",
                "D-1", "B-1", "B-1", "B-1", "601", "Visa", "J1", "Labour", "Wholesale" };
            // The index comes first so that a failing case names its data type by number in the
            // assertion message.
            return gets.Select((get, i) => new object[] { i, get, values[i] });
        }

        [Theory]
        [MemberData(nameof(OtherTypes))]
        public void EveryOtherDataTypeFillsItsTable(int type, Func<string, DataTable> get, string value)
        {
            DataTable table = get(m_File);
            // ItemArray.Contains compares each boxed cell with Equals, so only a cell holding
            // exactly this string matches. A number, or a longer text that contains the value,
            // does not.
            Assert.True(table.Rows.Cast<DataRow>().Any(row => row.ItemArray.Contains(value)), "data type " + type + " lacks " + value);
        }

        [Fact]
        public void TheOtherNameListIsWrittenToExcelOnASheetNamedOther()
        {
            QBOtherListCollection others = new QBOtherListCollection();
            others.PopulateOtherList(m_File);
            DataTable table = GenerateExportData.GetInstance().CreateOtherDataTable(others);

            using (FileStream excel = File.OpenRead(Export(table, others.GetXmlFileData(), ".xls")))
                Assert.Equal("Other", new HSSFWorkbook(excel).GetSheetAt(0).SheetName);
        }

        [Fact]
        public void AReceivedPaymentKeepsTheDiscountOfItsAppliedTransaction()
        {
            QBReceivedPaymentsListCollection payments = new QBReceivedPaymentsListCollection();
            payments.PopulateReceivedPaymentsList(m_File);
            DataTable table = GenerateExportData.GetInstance().CreateReceivePaymentsDataTable(payments);
            // Single finds payment 4001. Its discount, sent as 2.50, is parsed with the table's
            // own Locale rather than the thread culture.
            Assert.Equal(2.50m, Convert.ToDecimal(table.Rows.Cast<DataRow>().Single(row => Convert.ToString(row["RefNumber"]) == "4001")["AppliedToTxnDiscountAmount"], table.Locale));
        }

        [Fact]
        public void ABillsChecksChargesAndCreditMemosItemGroupsKeepEveryLineAndTheirDotAmountsUnderACommaCulture()
        {
            // A transaction with two item groups, each with its own item lines, in a copy of the company.
            string file = Path.Combine(m_Folder, "groups.qbw");
            // Copied so the new transactions stay out of the shared company.
            File.Copy(m_File, file);
            // Builds one item group holding a single item line of quantity 1 and the given amount,
            // written with a dot.
            Func<string, string, string, string> group = (name, item, amount) => "<ItemGroupLineAdd><ItemGroupRef><FullName>" + name + "</FullName></ItemGroupRef>"
                + "<ItemLineAdd><ItemRef><FullName>" + item + "</FullName></ItemRef><Quantity>1</Quantity><Amount>" + amount + "</Amount></ItemLineAdd></ItemGroupLineAdd>";
            // Kit A carries WIDGET at 12.50 and Kit B carries Labour at 7.25; the same two groups
            // go into every transaction below.
            string groups = group("Kit A", "WIDGET", "12.50") + group("Kit B", "Labour", "7.25");
            // Credit memos use their own element names for groups and lines, hence the two Replace
            // calls on the last request. All four requests go in one message set.
            ExportCompany.Send(file, "<BillAddRq><BillAdd><VendorRef><FullName>Supply Co</FullName></VendorRef><RefNumber>B-9</RefNumber>" + groups + "</BillAdd></BillAddRq>"
                + "<CheckAddRq><CheckAdd><AccountRef><FullName>Checking</FullName></AccountRef><RefNumber>609</RefNumber>" + groups + "</CheckAdd></CheckAddRq>"
                + "<CreditCardChargeAddRq><CreditCardChargeAdd><AccountRef><FullName>Visa</FullName></AccountRef><RefNumber>809</RefNumber>" + groups + "</CreditCardChargeAdd></CreditCardChargeAddRq>"
                + "<CreditMemoAddRq><CreditMemoAdd><CustomerRef><FullName>Bolt Ltd</FullName></CustomerRef><RefNumber>3009</RefNumber>" + groups.Replace("ItemGroupLineAdd", "CreditMemoLineGroupAdd").Replace("ItemLineAdd", "CreditMemoLineAdd") + "</CreditMemoAdd></CreditMemoAddRq>");

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma. The loads run under it, and the old culture is
            // kept so it can be restored in finally.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                QBBillListCollection bills = new QBBillListCollection();
                bills.PopulateBillList(file);
                QBCheckListCollection checks = new QBCheckListCollection();
                checks.PopulateCheckList(file);
                QBCreditCardChargeListCollection charges = new QBCreditCardChargeListCollection();
                charges.PopulateCreditCardChargeList(file);
                QBCreditMemoListCollection memos = new QBCreditMemoListCollection();
                memos.PopulateCreditMemoList(file);
                // Each group's row holds its own line and amount, and no other group's.
                foreach (DataTable table in new[] { GenerateExportData.GetInstance().CreateBillDataTable(bills), GenerateExportData.GetInstance().CreateCheckDataTable(checks),
                    GenerateExportData.GetInstance().CreateCreditCardChargeDataTable(charges) })
                {
                    // Only rows with a group line item are compared; the transaction's other rows
                    // have an empty GroupLineItemFullName.
                    List<DataRow> rows = table.Rows.Cast<DataRow>().Where(row => Convert.ToString(row["GroupLineItemFullName"]) != string.Empty).ToList();
                    // Bills, checks and card charges name the group in ItemGroupFullName. The
                    // expected pairs are in request order, one row per group, with neither group's
                    // line under the other.
                    Assert.Equal(new[] { "Kit A/WIDGET", "Kit B/Labour" }, rows.Select(row => row["ItemGroupFullName"] + "/" + row["GroupLineItemFullName"]));
                    // Amounts are read back with the table's Locale and must give the request's
                    // 12.50 and 7.25 in the same order.
                    Assert.Equal(new[] { 12.50m, 7.25m }, rows.Select(row => Convert.ToDecimal(row["GroupLineAmount"], table.Locale)));
                }
                DataTable memoTable = GenerateExportData.GetInstance().CreateCreditMemoDataTable(memos);
                List<DataRow> memoRows = memoTable.Rows.Cast<DataRow>().Where(row => Convert.ToString(row["GroupLineItemFullName"]) != string.Empty).ToList();
                // Credit memo rows may repeat, so only the distinct item names are compared, in
                // sorted order.
                Assert.Equal(new[] { "Labour", "WIDGET" }, memoRows.Select(row => Convert.ToString(row["GroupLineItemFullName"])).Distinct().OrderBy(item => item));
                // Every WIDGET row of the memo must hold the same amount, 12.50;
                // Distinct().Single() fails on two different values.
                Assert.Equal(12.50m, memoRows.Where(row => Convert.ToString(row["GroupLineItemFullName"]) == "WIDGET").Select(row => Convert.ToDecimal(row["GroupLineAmount"], memoTable.Locale)).Distinct().Single());
            }
            finally
            {
                // Restored in finally, so a failed assertion does not leave the comma culture on
                // the thread for later tests.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ATimeEntrysFractionalDurationKeepsItsPointUnderACommaCulture()
        {
            string file = Path.Combine(m_Folder, "time.qbw");
            File.Copy(m_File, file);
            // Adds a second entry of one and a half hours for the same employee, beside the
            // fixture's two-hour entry.
            ExportCompany.Send(file, "<TimeTrackingAddRq><TimeTrackingAdd><TxnDate>2024-03-17</TxnDate><EntityRef><FullName>Jane Doe</FullName></EntityRef><Duration>PT1H30M</Duration></TimeTrackingAdd></TimeTrackingAddRq>");

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE, a number formatted with the thread culture would show its decimal as a
            // comma.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Both the name-filtered load and the full load are checked against the same
                // expectation.
                foreach (Action<QBTimeEntryListCollection> load in new Action<QBTimeEntryListCollection>[] { entries => entries.populateTimeEntryListEntityFilter(file, "Jane Doe"), entries => entries.populateTimeEntryList(file) })
                {
                    QBTimeEntryListCollection entries = new QBTimeEntryListCollection();
                    load(entries);
                    // PT1H30M becomes 1.5 and the fixture's PT2H0M becomes 2.0: hours with one
                    // decimal and a point. Sorted as text, 1.5 comes first.
                    Assert.Equal(new[] { "1.5", "2.0" }, Column(GenerateExportData.GetInstance().CreateTimeEntryDataTable(entries), "Duration").OrderBy(duration => duration));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void EachOfSeveralSalesOrdersKeepsItsOwnItemGroup()
        {
            // Two sales orders, each with one item group of one line, in a copy of the company.
            string file = Path.Combine(m_Folder, "ordergroups.qbw");
            File.Copy(m_File, file);
            // Builds a sales order of the given RefNumber for the second customer, holding one
            // item group with a single WIDGET line.
            Func<string, string, string> order = (number, kit) => "<SalesOrderAddRq><SalesOrderAdd><CustomerRef><FullName>Bolt Ltd</FullName></CustomerRef><RefNumber>" + number + "</RefNumber>"
                + "<SalesOrderLineGroupAdd><ItemGroupRef><FullName>" + kit + "</FullName></ItemGroupRef><SalesOrderLineAdd><ItemRef><FullName>WIDGET</FullName></ItemRef><Quantity>1</Quantity></SalesOrderLineAdd></SalesOrderLineGroupAdd></SalesOrderAdd></SalesOrderAddRq>";
            // Order 5101 gets Kit A and order 5102 gets Kit B.
            ExportCompany.Send(file, order("5101", "Kit A") + order("5102", "Kit B"));

            // Loaded once by customer name and once by the RefNumber range 5101 to 5102; both
            // loads must give the same rows.
            foreach (Action<QBSalesOrderCollection> load in new Action<QBSalesOrderCollection>[] { orders => orders.PopulateSalesOrderListEntityFilter(file, "Bolt Ltd"), orders => orders.PopulateSalesOrderList(file, "5101", "5102") })
            {
                QBSalesOrderCollection orders = new QBSalesOrderCollection();
                load(orders);
                DataTable table = GenerateExportData.GetInstance().CreateSalesOrderDataTable(orders);
                // Each WIDGET group line must sit under its own order's group, in order. A row
                // naming the other order's kit would fail the comparison.
                Assert.Equal(new[] { "Kit A", "Kit B" }, table.Rows.Cast<DataRow>().Where(row => Convert.ToString(row["GroupLineItemFullName"]) == "WIDGET").Select(row => Convert.ToString(row["GroupItemFullName"])));
            }
        }

        [Fact]
        public void EachOfTwoItemGroupsOfASalesReceiptSalesOrderAndPurchaseOrderKeepsOnlyItsOwnLines()
        {
            // Kit A holds WIDGET (with an Other1) and Gift box, Kit B holds Labour.
            string file = Path.Combine(m_Folder, "twogroups.qbw");
            File.Copy(m_File, file);
            // {0} is filled with the transaction type, so one template serves all three requests.
            string groups = "<{0}LineGroupAdd><ItemGroupRef><FullName>Kit A</FullName></ItemGroupRef><{0}LineAdd><ItemRef><FullName>WIDGET</FullName></ItemRef><Other1>G1</Other1></{0}LineAdd>"
                + "<{0}LineAdd><ItemRef><FullName>Gift box</FullName></ItemRef></{0}LineAdd></{0}LineGroupAdd>"
                + "<{0}LineGroupAdd><ItemGroupRef><FullName>Kit B</FullName></ItemGroupRef><{0}LineAdd><ItemRef><FullName>Labour</FullName></ItemRef></{0}LineAdd></{0}LineGroupAdd>";
            // Sales receipt 7201, sales order 5301 and purchase order 9201 each get both groups.
            ExportCompany.Send(file, "<SalesReceiptAddRq><SalesReceiptAdd><CustomerRef><FullName>Bolt Ltd</FullName></CustomerRef><RefNumber>7201</RefNumber>" + string.Format(groups, "SalesReceipt") + "</SalesReceiptAdd></SalesReceiptAddRq>"
                + "<SalesOrderAddRq><SalesOrderAdd><CustomerRef><FullName>Bolt Ltd</FullName></CustomerRef><RefNumber>5301</RefNumber>" + string.Format(groups, "SalesOrder") + "</SalesOrderAdd></SalesOrderAddRq>"
                + "<PurchaseOrderAddRq><PurchaseOrderAdd><VendorRef><FullName>Supply Co</FullName></VendorRef><RefNumber>9201</RefNumber>" + string.Format(groups, "PurchaseOrder") + "</PurchaseOrderAdd></PurchaseOrderAddRq>");

            QBSalesReceiptListCollection receipts = new QBSalesReceiptListCollection();
            // A RefNumber range of a single number loads just that transaction.
            receipts.PopulateSalesReceiptList(file, "7201", "7201");
            QBSalesOrderCollection orders = new QBSalesOrderCollection();
            orders.PopulateSalesOrderList(file, "5301", "5301");
            // The expected rows follow the request: two lines in Kit A with Other1 only on WIDGET,
            // then one line in Kit B. A G1 on Gift box or Labour would fail.
            foreach (DataTable table in new[] { GenerateExportData.GetInstance().CreateSalesReceiptDataTable(receipts), GenerateExportData.GetInstance().CreateSalesOrderDataTable(orders) })
                Assert.Equal(new[] { "Kit A/WIDGET/G1", "Kit A/Gift box/", "Kit B/Labour/" }, table.Rows.Cast<DataRow>().Where(row => Convert.ToString(row["GroupLineItemFullName"]) != string.Empty)
                    .Select(row => Convert.ToString(row["GroupItemFullName"]) + "/" + Convert.ToString(row["GroupLineItemFullName"]) + "/" + Convert.ToString(row["Other1"])));
            // A purchase order's group rows carry the group itself in the GroupLine columns, once each.
            QBPurchaseOrderCollection purchaseOrders = new QBPurchaseOrderCollection();
            purchaseOrders.PopulatePurchaseOrderList(file, "9201", "9201");
            // Empty cells are dropped, leaving the two group names in request order.
            Assert.Equal(new[] { "Kit A", "Kit B" }, Column(GenerateExportData.GetInstance().CreatePurchaseOrderDataTable(purchaseOrders), "GroupLineItemFullName").Where(item => item != string.Empty));
        }

        [Fact]
        public void AGroupLinesOther1AndOther2StayOffTheItemLineAfterTheGroup()
        {
            // An invoice, a sales receipt and a sales order whose item group's line carries Other1 and Other2, then an item line with
            // neither, or with an Other1 of its own on the order.
            string file = Path.Combine(m_Folder, "groupother.qbw");
            File.Copy(m_File, file);
            // The template begins inside a tag. Each request supplies "<" and the type before it,
            // so "<Invoice" plus "LineGroupAdd>" reads as <InvoiceLineGroupAdd>. {0} is the type,
            // and {1} is extra elements for the Labour line that follows the group.
            string lines = "LineGroupAdd><ItemGroupRef><FullName>Kit A</FullName></ItemGroupRef><{0}LineAdd><ItemRef><FullName>WIDGET</FullName></ItemRef><Quantity>1</Quantity><ServiceDate>2024-03-05</ServiceDate><Other1>G1</Other1><Other2>G2</Other2></{0}LineAdd></{0}LineGroupAdd>"
                + "<{0}LineAdd><ItemRef><FullName>Labour</FullName></ItemRef><Quantity>1</Quantity>{1}</{0}LineAdd>";
            // Invoice 1101 and receipt 7101 give the Labour line nothing extra; order 5201 gives
            // it an Other1 of P1.
            ExportCompany.Send(file, "<InvoiceAddRq><InvoiceAdd><CustomerRef><FullName>Bolt Ltd</FullName></CustomerRef><TxnDate>2024-03-25</TxnDate><RefNumber>1101</RefNumber><Invoice" + string.Format(lines, "Invoice", "") + "</InvoiceAdd></InvoiceAddRq>"
                + "<SalesReceiptAddRq><SalesReceiptAdd><CustomerRef><FullName>Bolt Ltd</FullName></CustomerRef><RefNumber>7101</RefNumber><SalesReceipt" + string.Format(lines, "SalesReceipt", "") + "</SalesReceiptAdd></SalesReceiptAddRq>"
                + "<SalesOrderAddRq><SalesOrderAdd><CustomerRef><FullName>Bolt Ltd</FullName></CustomerRef><RefNumber>5201</RefNumber><SalesOrder" + string.Format(lines, "SalesOrder", "<Other1>P1</Other1>") + "</SalesOrderAdd></SalesOrderAddRq>");

            GenerateExportData tables = GenerateExportData.GetInstance();
            // All four invoice loads must keep Other1 and Other2 on the group's WIDGET row and off
            // the Labour row.
            foreach (Action<QBInvoicesListCollection> load in new Action<QBInvoicesListCollection>[] {
                invoices => invoices.PopulateInvoicesList(file, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), "1101", "1101"),
                invoices => invoices.ModifiedPopulateInvoicesList(file, DateTime.Today.AddDays(-1), DateTime.Now.AddDays(1), "1101", "1101", "Bolt Ltd", false),
                invoices => invoices.PopulateInvoicesListEntityFilter(file, "Bolt Ltd"),
                invoices => invoices.PopulateInvoicesList(file, "All", "Bolt Ltd", false) })
            {
                QBInvoicesListCollection invoices = new QBInvoicesListCollection();
                load(invoices);
                // Other invoices of the customer may load too, so only the rows of 1101 are kept.
                DataRow[] rows = tables.CreateInvoiceDataTable(invoices).Rows.Cast<DataRow>().Where(row => Convert.ToString(row["RefNumber"]) == "1101").ToArray();
                // Single also proves there is exactly one Labour row and exactly one WIDGET group
                // row.
                DataRow labour = rows.Single(row => Convert.ToString(row["ItemRefFullName"]) == "Labour"), widget = rows.Single(row => Convert.ToString(row["GroupLineItemFullName"]) == "WIDGET");
                // Concatenating the two fields checks that both are empty in a single assertion.
                Assert.Equal(string.Empty, Convert.ToString(labour["Other1"]) + Convert.ToString(labour["Other2"]));
                Assert.Equal("G1/G2", Convert.ToString(widget["Other1"]) + "/" + Convert.ToString(widget["Other2"]));
            }
            QBSalesReceiptListCollection receipts = new QBSalesReceiptListCollection();
            // For receipts, only the Labour row staying clear of the group's fields is checked.
            receipts.PopulateSalesReceiptListEntityFilter(file, "Bolt Ltd");
            DataRow receiptLabour = tables.CreateSalesReceiptDataTable(receipts).Rows.Cast<DataRow>().Single(row => Convert.ToString(row["RefNumber"]) == "7101" && Convert.ToString(row["ItemRefFullName"]) == "Labour");
            Assert.Equal(string.Empty, Convert.ToString(receiptLabour["Other1"]) + Convert.ToString(receiptLabour["Other2"]));
            // Four ways of loading orders, including the unfiltered full list, must agree.
            foreach (Action<QBSalesOrderCollection> load in new Action<QBSalesOrderCollection>[] {
                orders => orders.PopulateSalesOrderListEntityFilter(file, "Bolt Ltd"),
                orders => orders.PopulateSalesOrderList(file, "5201", "5201"),
                orders => orders.PopulateSalesOrderList(file),
                orders => orders.ModifiedPopulateSalesOrderList(file, DateTime.Today.AddDays(-1), DateTime.Now.AddDays(1), "5201", "5201", "Bolt Ltd") })
            {
                QBSalesOrderCollection orders = new QBSalesOrderCollection();
                load(orders);
                DataRow[] rows = tables.CreateSalesOrderDataTable(orders).Rows.Cast<DataRow>().Where(row => Convert.ToString(row["RefNumber"]) == "5201").ToArray();
                DataRow labour = rows.Single(row => Convert.ToString(row["ItemRefFullName"]) == "Labour"), widget = rows.Single(row => Convert.ToString(row["GroupLineItemFullName"]) == "WIDGET");
                // Labour keeps its own P1 and has no Other2, so the group's G2 did not carry over
                // to it.
                Assert.Equal("P1/", Convert.ToString(labour["Other1"]) + "/" + Convert.ToString(labour["Other2"]));
                Assert.Equal("G1/G2", Convert.ToString(widget["Other1"]) + "/" + Convert.ToString(widget["Other2"]));
                // Under the tests' United States region the service date is written month-first.
                Assert.Equal("03/05/2024", Convert.ToString(widget["GroupLineServiceDate"]));
            }
        }

        [Fact]
        public void AnInvoicesAndACreditMemosGroupLinesStayUnderTheirOwnGroup()
        {
            // An invoice and a credit memo with two item groups, each with its own item line.
            string file = Path.Combine(m_Folder, "twogroups.qbw");
            // The same file name as another test's copy, but each test has its own m_Folder.
            File.Copy(m_File, file);
            string groups = "<{0}LineGroupAdd><ItemGroupRef><FullName>Kit A</FullName></ItemGroupRef><{0}LineAdd><ItemRef><FullName>WIDGET</FullName></ItemRef><Quantity>1</Quantity></{0}LineAdd></{0}LineGroupAdd>"
                + "<{0}LineGroupAdd><ItemGroupRef><FullName>Kit B</FullName></ItemGroupRef><{0}LineAdd><ItemRef><FullName>Labour</FullName></ItemRef><Quantity>1</Quantity></{0}LineAdd></{0}LineGroupAdd>";
            ExportCompany.Send(file, "<InvoiceAddRq><InvoiceAdd><CustomerRef><FullName>Bolt Ltd</FullName></CustomerRef><RefNumber>1102</RefNumber>" + string.Format(groups, "Invoice") + "</InvoiceAdd></InvoiceAddRq>"
                + "<CreditMemoAddRq><CreditMemoAdd><CustomerRef><FullName>Bolt Ltd</FullName></CustomerRef><RefNumber>3010</RefNumber>" + string.Format(groups, "CreditMemo") + "</CreditMemoAdd></CreditMemoAddRq>");

            QBInvoicesListCollection invoices = new QBInvoicesListCollection();
            invoices.PopulateInvoicesListEntityFilter(file, "Bolt Ltd");
            QBCreditMemoListCollection memos = new QBCreditMemoListCollection();
            // Credit memos load unfiltered, so the rows are narrowed below to 1102 and 3010.
            memos.PopulateCreditMemoList(file);
            // The same expected pairs, in request order, must hold for both the invoice table and
            // the credit memo table.
            foreach (DataTable table in new[] { GenerateExportData.GetInstance().CreateInvoiceDataTable(invoices), GenerateExportData.GetInstance().CreateCreditMemoDataTable(memos) })
                Assert.Equal(new[] { "Kit A/WIDGET", "Kit B/Labour" }, table.Rows.Cast<DataRow>().Where(row => (Convert.ToString(row["RefNumber"]) == "1102" || Convert.ToString(row["RefNumber"]) == "3010") && Convert.ToString(row["GroupLineItemFullName"]) != string.Empty)
                    .Select(row => Convert.ToString(row["GroupItemFullName"]) + "/" + Convert.ToString(row["GroupLineItemFullName"])));
        }

        [Fact]
        public void RefNumberRangeNameAndPaidStatusChooseTheInvoices()
        {
            QBInvoicesListCollection range = new QBInvoicesListCollection();
            // 1002 and 1003 fall within the range and 1001 is below it. Populate returns the
            // filled collection, which RefNumbers sorts.
            Assert.Equal(new[] { "1002", "1003" }, RefNumbers(range.PopulateInvoicesList(m_File, "1002", "1003")));
            // The name filter of the tab alone goes as an EntityFilter.
            QBInvoicesListCollection bolt = new QBInvoicesListCollection();
            // Invoice 1002 is the only invoice Records sends for the second customer.
            Assert.Equal(new[] { "1002" }, RefNumbers(bolt.PopulateInvoicesListEntityFilter(m_File, "Bolt Ltd")));
            QBInvoicesListCollection paid = new QBInvoicesListCollection();
            // Only 1001 is sent with IsPaid true.
            Assert.Equal(new[] { "1001" }, RefNumbers(paid.PopulateInvoicesList(m_File, "PaidOnly")));
            QBInvoicesListCollection unpaid = new QBInvoicesListCollection();
            // 1002 and 1003 are the invoices sent with IsPaid false.
            Assert.Equal(new[] { "1002", "1003" }, RefNumbers(unpaid.PopulateInvoicesList(m_File, "NotPaidOnly")));
        }

        [Fact]
        public void CreditCardBillPaymentsOfANameAreLoaded()
        {
            QBBillPaymentCreditCardCollection payments = new QBBillPaymentCreditCardCollection();
            // Only payment 802 is paid to the vendor by card; 602 is paid by check and must not
            // appear.
            payments.PopulateBillPaymentCreditCardEntityFilter(m_File, "Supply Co");
            Assert.Equal(new[] { "802" }, payments.Select(payment => payment.RefNumber));
        }

        [Fact]
        public void SinceLastExportGetsWhatChangedAfterTheSavedDate()
        {
            ExportSettings settings = new ExportSettings("QuickBooks");
            // The date is saved under the "QuickBooks" settings and read back, and must come back
            // unchanged down to the minute.
            settings.SaveLastExportDate("Credit Memo", new DateTime(2024, 6, 1, 9, 30, 0));
            DateTime lastExport = settings.GetLastExportDate("Credit Memo");
            Assert.Equal(new DateTime(2024, 6, 1, 9, 30, 0), lastExport);

            QBCreditMemoListCollection before = new QBCreditMemoListCollection();
            // The fixture set every TimeModified earlier than the saved date, so nothing counts as
            // changed yet. The upper bound is now, as a string in the thread culture.
            Assert.Empty(before.ModifiedPopulateCreditMemoList(m_File, lastExport, DateTime.Now.ToString()));
            // Adds 3002 to the shared company itself, so the load that follows can find it among
            // the changes.
            ExportCompany.Send(m_File, "<CreditMemoAddRq><CreditMemoAdd><CustomerRef><FullName>Bolt Ltd</FullName></CustomerRef><RefNumber>3002</RefNumber></CreditMemoAdd></CreditMemoAddRq>");
            QBCreditMemoListCollection after = new QBCreditMemoListCollection();
            // Only the new memo passes the date filter.
            Assert.Equal(new[] { "3002" }, after.ModifiedPopulateCreditMemoList(m_File, lastExport, DateTime.Now.ToString()).Select(memo => memo.RefNumber));
        }

        [Fact]
        public void ExportTabWritesTheTickedPurchaseOrdersToAnIsmFile()
        {
            // Purchase order 9002 goes into the shared company, so the tab, once connected to that
            // file, lists 9001 and 9002.
            ExportCompany.Send(m_File, "<PurchaseOrderAddRq><PurchaseOrderAdd><VendorRef><FullName>Supply Co</FullName></VendorRef><RefNumber>9002</RefNumber>"
                + "<PurchaseOrderLineAdd><ItemRef><FullName>Gift box</FullName></ItemRef><Quantity>3</Quantity></PurchaseOrderLineAdd></PurchaseOrderAdd></PurchaseOrderAddRq>");
            string path = Path.Combine(m_Folder, "orders.ism");
            OpenExportTab();
            // SelectedItem is given the text the combo box lists for the data type.
            Fixtures.MainWindow.Find<ComboBox>(m_MainWindow, "comboBoxDatatype").SelectedItem = "Purchase Order";
            using (new Fixtures.DialogCloser())
                Fixtures.MainWindow.Find<Button>(m_MainWindow, "buttonGet").PerformClick();
            // The grid shows RefNumber at column 1 (TxnID at 2); the user unticks 9002.
            foreach (DataGridViewRow row in Fixtures.MainWindow.Find<DataGridView>(m_MainWindow, "dataGridViewResult").Rows)
                row.Cells[0].Value = Convert.ToString(row.Cells[1].Value) != "9002";
            Fixtures.MainWindow.Find<ComboBox>(m_MainWindow, "comboBoxExportFormat").SelectedItem = "ISIS Format";
            // The save dialog is read from the window's private field, so that FileDialogAnswer
            // can answer it with path.
            FileDialog dialog = Fixtures.MainWindow.Field<FileDialog>(m_MainWindow, "saveExportedDialog");
            using (new Fixtures.FileDialogAnswer(dialog, path))
            using (new Fixtures.DialogCloser())
            {
                Fixtures.MainWindow.Find<Button>(m_MainWindow, "buttonOK").PerformClick();
            }

            // The export worker writes the purchase orders into the program's ISM folder.
            string[] lines = File.ReadAllLines(Fixtures.MainWindow.Field<string>(m_MainWindow, "strQBISMFilePath"));
            // Only the record type of the header line is checked.
            Assert.Equal("HD", lines[0].Split('|')[0]);
            // PT1 holds order 9001 with the A field, and the following PT2 holds its line: an
            // empty field, the order number, WIDGET and the quantity 10.
            Assert.StartsWith("PT1|A|9001|", lines[1]);
            Assert.Equal("PT2||9001|WIDGET|10", lines[2]);
            // No line names 9002, so the unticked row stays out of the file.
            Assert.DoesNotContain(lines, line => line.Contains("9002"));

            // With the company file out of reach the load fails: no ISM file, no new last export date.
            File.Delete(Fixtures.MainWindow.Field<string>(m_MainWindow, "strQBISMFilePath"));
            // A known date is saved first, so the final assertion shows that the failed export
            // left it alone.
            ExportSettings settings = new ExportSettings("QuickBooks");
            settings.SaveLastExportDate("Purchase Order", new DateTime(2024, 1, 1));
            // The company label now names a file that is not there.
            Fixtures.MainWindow.Find<GrowLabel>(m_MainWindow, "growLabelQBCompanyFile").Text = Path.Combine(m_Folder, "missing.qbw");
            using (new Fixtures.FileDialogAnswer(dialog, path))
            using (new Fixtures.DialogCloser())
            {
                Fixtures.MainWindow.Find<Button>(m_MainWindow, "buttonOK").PerformClick();
            }
            // The ISM file deleted above was not written again.
            Assert.False(File.Exists(Fixtures.MainWindow.Field<string>(m_MainWindow, "strQBISMFilePath")));
            Assert.Equal(new DateTime(2024, 1, 1), settings.GetLastExportDate("Purchase Order"));
        }

        [Fact]
        public void ExportTabShowsTheSummaryReportOfADateRangeAndWritesItToExcel()
        {
            OpenExportTab();
            // Picks the summary report data type; the report type and date range below are enabled
            // by their check boxes.
            Fixtures.MainWindow.Find<ComboBox>(m_MainWindow, "comboBoxDatatype").SelectedItem = "GeneralSummaryReport";
            Fixtures.MainWindow.Find<CheckBox>(m_MainWindow, "checkBoxReportType").Checked = true;
            Fixtures.MainWindow.Find<ComboBox>(m_MainWindow, "comboBoxReportType").SelectedItem = "ProfitAndLossStandard";
            Fixtures.MainWindow.Find<CheckBox>(m_MainWindow, "checkBoxDaterange").Checked = true;
            Fixtures.MainWindow.Find<DateTimePicker>(m_MainWindow, "dateTimePickerFrom").Value = new DateTime(2024, 1, 1);
            // The date range covers one whole calendar year.
            Fixtures.MainWindow.Find<DateTimePicker>(m_MainWindow, "dateTimePickerTo").Value = new DateTime(2024, 12, 31);
            using (new Fixtures.DialogCloser())
                Fixtures.MainWindow.Find<Button>(m_MainWindow, "buttonGet").PerformClick();
            // A row per name of the 2024 transactions with its total; the check box column comes first.
            DataGridView grid = Fixtures.MainWindow.Find<DataGridView>(m_MainWindow, "dataGridViewResult");
            // Cells[0] is the tick column, so the name and the total are cells 1 and 2. Every Line
            // in Records is priced at 10.00, so the second customer's invoice 1002 and receipt
            // 7001, two units each, come to 20.00 apiece, which is the 40.00 expected.
            Assert.Equal(new[] { "Acme Corp 80.00", "Bolt Ltd 40.00", "Supply Co 25.00" },
                grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[1].Value + " " + row.Cells[2].Value));

            string path = Path.Combine(m_Folder, "report.xls");
            Fixtures.MainWindow.Find<ComboBox>(m_MainWindow, "comboBoxExportFormat").SelectedItem = "Excel";
            // The Excel file is written to the path that FileDialogAnswer gives the save dialog.
            using (new Fixtures.FileDialogAnswer(Fixtures.MainWindow.Field<FileDialog>(m_MainWindow, "saveExportedDialog"), path))
            using (new Fixtures.DialogCloser())
                Fixtures.MainWindow.Find<Button>(m_MainWindow, "buttonOK").PerformClick();
            using (FileStream excel = File.OpenRead(path))
            {
                NPOI.SS.UserModel.ISheet sheet = new HSSFWorkbook(excel).GetSheetAt(0);
                // The file has no tick column: the name is in cell 0 and the total, as text, in
                // cell 1. The second customer is on row 2, below the header row.
                Assert.Equal("Bolt Ltd", sheet.GetRow(2).GetCell(0).StringCellValue);
                Assert.Equal("40.00", sheet.GetRow(2).GetCell(1).StringCellValue);
            }
            // A collection of two reports gives the rows of each.
            GeneralSummaryReportCollection reports = Fixtures.MainWindow.Field<GeneralSummaryReportCollection>(m_MainWindow, "QBGeneralSummary");
            // Adding the first report a second time gives a collection of two identical reports.
            reports.Add(reports[0]);
            // The table lists each report's rows in turn, in collection order, so the three names
            // appear twice. row[0] is the name column.
            Assert.Equal(new[] { "Acme Corp", "Bolt Ltd", "Supply Co", "Acme Corp", "Bolt Ltd", "Supply Co" },
                GenerateExportData.GetInstance().CreateGeneralSummaryReportDataTable(reports).Rows.Cast<DataRow>().Select(row => row[0]));
        }

        /// <summary>
        /// A company file holding one record or two of each type, added through the QuickBooks
        /// stand-in; their TimeModified is set back to 2024-04-01 so that a later change stands out.
        /// </summary>
        public sealed class ExportCompany : IDisposable
        {
            /// <summary>
            /// A new temporary file for each fixture, that is for each run of the class; Dispose
            /// deletes it after the class's last test.
            /// </summary>
            public readonly string File = Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid().ToString("N") + ".qbw");

            public ExportCompany()
            {
                CommonUtilities common = CommonUtilities.GetInstance();
                // Connects first; Send then begins its sessions on this same processor.
                common.QBRequestProcessor.OpenConnection2(string.Empty, "tests", QBXMLRPConnectionType.localQBD);
                string openFile = Environment.GetEnvironmentVariable("QB_COMPANY_FILE");
                // BeginSession gets an empty path while the variable names the new file, the way
                // OpenExportTab drives the Connect button. The session is ended at once and the
                // variable restored.
                Environment.SetEnvironmentVariable("QB_COMPANY_FILE", File);
                common.QBRequestProcessor.EndSession(common.QBRequestProcessor.BeginSession(string.Empty, QBFileMode.qbFileOpenDoNotCare));
                Environment.SetEnvironmentVariable("QB_COMPANY_FILE", openFile);
                // Matches the qbXML 13.0 version that Send writes into every request.
                common.SuportedVersion = "13.0";
                // Every record goes in one message set; with stopOnError the first refused request
                // stops the rest, and Send fails on its status.
                Send(File, Records);
                // The company file loads as XML, so every TimeModified is rewritten to one fixed
                // time. Records added later then stand apart in the modified-date tests.
                XmlDocument company = new XmlDocument();
                company.Load(File);
                foreach (XmlNode modified in company.GetElementsByTagName("TimeModified"))
                    modified.InnerText = "2024-04-01T00:00:00+00:00";
                company.Save(File);
                // Set after Save, which would otherwise replace the write time. System.IO.File is
                // written out here and in Dispose because the File field hides the File class
                // inside this type.
                System.IO.File.SetLastWriteTimeUtc(File, DateTime.UtcNow.AddMinutes(1));
            }

            public void Dispose()
            {
                System.IO.File.Delete(File);
            }

            /// <summary>Sends the requests to the company through the stand-in; a refused one fails the test.</summary>
            public static void Send(string file, string requests)
            {
                // The shared singleton processor, the same one the constructors connect.
                RequestProcessor2 processor = CommonUtilities.GetInstance().QBRequestProcessor;
                string ticket = processor.BeginSession(file, QBFileMode.qbFileOpenDoNotCare);
                XmlDocument response = new XmlDocument();
                // The requests are wrapped in one QBXML message set marked qbxml 13.0; with
                // stopOnError the first failing request halts the rest.
                response.LoadXml(processor.ProcessRequest(ticket, "<?xml version=\"1.0\"?><?qbxml version=\"13.0\"?><QBXML><QBXMLMsgsRq onError=\"stopOnError\">" + requests + "</QBXMLMsgsRq></QBXML>"));
                // The session is ended before the statuses are checked, so a failed assertion does
                // not leave it open.
                processor.EndSession(ticket);
                // Each element with a statusCode attribute must report 0; a failing element's own
                // XML becomes the assertion message.
                foreach (XmlElement status in response.SelectNodes("//*[@statusCode]"))
                    Assert.True(status.GetAttribute("statusCode") == "0", status.OuterXml);
            }

            private static string Ref(string name, string value)
            {
                // Ref("CustomerRef", "x") gives <CustomerRef><FullName>x</FullName></CustomerRef>.
                return "<" + name + "><FullName>" + value + "</FullName></" + name + ">";
            }

            private static string Line(string kind, string item, string quantity)
            {
                // Every line gets a rate of 10.00, so a quantity of 3 is priced at 3 × 10.00. kind
                // is the element prefix, as in InvoiceLineAdd.
                return "<" + kind + "LineAdd>" + Ref("ItemRef", item) + "<Quantity>" + quantity + "</Quantity><Rate>10.00</Rate></" + kind + "LineAdd>";
            }

            private static string Add(string type, string body)
            {
                // Add("Vendor", body) gives
                // <VendorAddRq><VendorAdd>body</VendorAdd></VendorAddRq>.
                return "<" + type + "AddRq><" + type + "Add>" + body + "</" + type + "Add></" + type + "AddRq>";
            }

            private static string Expense(string account, string amount)
            {
                // An expense line naming its account by FullName, with the amount as given.
                return "<ExpenseLineAdd>" + Ref("AccountRef", account) + "<Amount>" + amount + "</Amount></ExpenseLineAdd>";
            }

            /// <summary>
            /// Order matters: accounts and items come before the transactions that name them, and
            /// bill B-1 comes before the payments applied to it. As a static field it is built
            /// before the first fixture uses it.
            /// </summary>
            private static readonly string Records = string.Concat(
                Add("Customer", "<Name>Acme Corp</Name><CompanyName>Acme Corporation</CompanyName><BillAddress><Addr1>1 Main St</Addr1></BillAddress>"),
                Add("Customer", "<Name>Bolt Ltd</Name>"),
                Add("Vendor", "<Name>Supply Co</Name>"),
                Add("Employee", "<FirstName>Jane</FirstName><LastName>Doe</LastName>"),
                Add("OtherName", "<Name>Misc Person</Name>"),
                Add("Account", "<Name>Sales</Name><AccountType>Income</AccountType>"),
                Add("Account", "<Name>Checking</Name><AccountType>Bank</AccountType>"),
                Add("Account", "<Name>Visa</Name><AccountType>CreditCard</AccountType>"),
                Add("ItemInventory", "<Name>WIDGET</Name><SalesDesc>Blue widget</SalesDesc><SalesPrice>10.00</SalesPrice>"),
                Add("ItemService", "<Name>Labour</Name><SalesOrPurchase><Price>50.00</Price></SalesOrPurchase>"),
                Add("ItemNonInventory", "<Name>Gift box</Name>"),
                Add("Invoice", Ref("CustomerRef", "Acme Corp") + "<TxnDate>2024-03-05</TxnDate><RefNumber>1001</RefNumber><IsPaid>true</IsPaid>" + Line("Invoice", "WIDGET", "3")),
                Add("Invoice", Ref("CustomerRef", "Bolt Ltd") + "<TxnDate>2024-03-20</TxnDate><RefNumber>1002</RefNumber><IsPaid>false</IsPaid>" + Line("Invoice", "Labour", "2")),
                Add("Invoice", Ref("CustomerRef", "Acme Corp") + "<TxnDate>2024-05-10</TxnDate><RefNumber>1003</RefNumber><IsPaid>false</IsPaid>" + Line("Invoice", "WIDGET", "1")),
                Add("SalesOrder", Ref("CustomerRef", "Acme Corp") + "<TxnDate>2024-03-07</TxnDate><RefNumber>5001</RefNumber>" + Line("SalesOrder", "WIDGET", "4")),
                Add("SalesReceipt", Ref("CustomerRef", "Bolt Ltd") + "<TxnDate>2024-03-08</TxnDate><RefNumber>7001</RefNumber>" + Line("SalesReceipt", "WIDGET", "2")),
                Add("PurchaseOrder", Ref("VendorRef", "Supply Co") + "<RefNumber>9001</RefNumber>" + Line("PurchaseOrder", "WIDGET", "10")),
                Add("CreditMemo", Ref("CustomerRef", "Acme Corp") + "<RefNumber>3001</RefNumber>" + Line("CreditMemo", "WIDGET", "1")),
                Add("ReceivePayment", Ref("CustomerRef", "Acme Corp") + "<RefNumber>4001</RefNumber><TotalAmount>30.00</TotalAmount><AppliedToTxnAdd><TxnID>D-1</TxnID><PaymentAmount>30.00</PaymentAmount><DiscountAmount>2.50</DiscountAmount></AppliedToTxnAdd>"),
                Add("Bill", Ref("VendorRef", "Supply Co") + "<RefNumber>B-1</RefNumber>" + Expense("Sales", "40.00")),
                Add("BillPaymentCheck", Ref("PayeeEntityRef", "Supply Co") + Ref("BankAccountRef", "Checking") + "<RefNumber>602</RefNumber><AppliedToTxnAdd><TxnID>B-1</TxnID><PaymentAmount>20.00</PaymentAmount></AppliedToTxnAdd>"),
                Add("BillPaymentCreditCard", Ref("PayeeEntityRef", "Supply Co") + Ref("CreditCardAccountRef", "Visa") + "<RefNumber>802</RefNumber><AppliedToTxnAdd><TxnID>B-1</TxnID><PaymentAmount>20.00</PaymentAmount></AppliedToTxnAdd>"),
                Add("Check", Ref("AccountRef", "Checking") + Ref("PayeeEntityRef", "Supply Co") + "<TxnDate>2024-03-12</TxnDate><RefNumber>601</RefNumber>" + Expense("Sales", "25.00")),
                Add("CreditCardCharge", Ref("AccountRef", "Visa") + Ref("PayeeEntityRef", "Supply Co") + Expense("Sales", "15.00")),
                Add("JournalEntry", "<RefNumber>J1</RefNumber><JournalDebitLine>" + Ref("AccountRef", "Sales") + "<Amount>5.00</Amount></JournalDebitLine><JournalCreditLine>" + Ref("AccountRef", "Checking") + "<Amount>5.00</Amount></JournalCreditLine>"),
                Add("TimeTracking", "<TxnDate>2024-03-16</TxnDate>" + Ref("EntityRef", "Jane Doe") + Ref("ItemServiceRef", "Labour") + "<Duration>PT2H0M</Duration>"),
                Add("PriceLevel", "<Name>Wholesale</Name><PriceLevelFixedPercentage>-10</PriceLevelFixedPercentage>"),
                Add("TransferInventory", "<RefNumber>T1</RefNumber>"));
        }
    }
}

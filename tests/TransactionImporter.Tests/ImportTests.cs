/*
 * Runs the transaction import workers from start to finish. Each test builds a DataTable whose
 * column names are the mapping's field names and passes it, with the shared
 * DefaultAccountSettings, to one worker's import method. It then checks the entry collection that
 * comes back, or sends an entry with ExportToQuickBooks and reads the company file back with a
 * qbXML query. The constructor opens a connection and a session on a temporary company file and
 * stores the ticket and qbXML version in the CommonUtilities singleton, so exports and Query work
 * on the same file. DialogCloser scopes answer the warnings the workers raise, and Dispose closes
 * the window and deletes the file.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BriveVel;
using Interop.QBXMLRP2;
using Xunit;

namespace TransactionImporter.Tests
{
    /// <summary>
    /// The import workers of the transaction types: rows read through the mapping's
    /// columns into the type's entries, sent to the QuickBooks stand-in as the main window sends
    /// them. The workers report through the main window, so each test opens it.
    /// </summary>
    [Collection("Program")]
    public class ImportTests : IDisposable
    {
        /// <summary>
        /// A fresh main window for each test instance; Dispose disposes it again.
        /// </summary>
        private readonly Fixtures.MainWindow m_Window = new Fixtures.MainWindow();
        private readonly global::TransactionImporter.TransactionImporter m_MainWindow;
        /// <summary>
        /// The Guid gives every test its own company file, so entries one test adds never appear in
        /// another test's queries.
        /// </summary>
        private readonly string m_CompanyFile = Path.Combine(Path.GetTempPath(), "import-" + Guid.NewGuid().ToString("N") + ".qbw");
        /// <summary>
        /// Filled in the constructor and passed to every import call as the worker's default
        /// accounts.
        /// </summary>
        private readonly DefaultAccountSettings m_Settings = new DefaultAccountSettings();

        public ImportTests()
        {
            // The fixture's window is kept for the two tests that drive the main window's own
            // import.
            m_MainWindow = m_Window.Window;
            // A close that the dialog closer has sent and the window has not handled yet would
            // close the first dialog of the test.
            Application.DoEvents();
            CommonUtilities common = CommonUtilities.GetInstance();
            // The connection is opened before any BeginSession; the same processor then serves the
            // exports and Query.
            common.QBRequestProcessor.OpenConnection2(string.Empty, "tests", QBXMLRPConnectionType.localQBD);
            // The first session runs with QB_COMPANY_FILE naming this test's file, and the
            // variable is put back right after it ends, so later code reading it sees the value it
            // had before the test.
            string openFile = Environment.GetEnvironmentVariable("QB_COMPANY_FILE");
            Environment.SetEnvironmentVariable("QB_COMPANY_FILE", m_CompanyFile);
            common.QBRequestProcessor.EndSession(common.QBRequestProcessor.BeginSession(string.Empty, QBFileMode.qbFileOpenDoNotCare));
            Environment.SetEnvironmentVariable("QB_COMPANY_FILE", openFile);
            // The exports use the session stored here; Query opens its own session on the same
            // file.
            common.QBSessionTicket = common.QBRequestProcessor.BeginSession(m_CompanyFile, QBFileMode.qbFileOpenDoNotCare);
            // 13.0 is also the version header that Query writes into its requests.
            common.SuportedVersion = "13.0";
            common.MajorVersion = "24";
            // Items are added as Service, with tax code NON and income account Sales. The invoice
            // test expects a filled Freight cell to become a line for item Freight.
            m_Settings.Type = "Service";
            m_Settings.TaxCode = "NON";
            m_Settings.IncomeAccount = "Sales";
            m_Settings.GrossToNet = "0";
            m_Settings.Frieght = "Freight";
        }

        public void Dispose()
        {
            m_Window.Dispose();
            // Runs after the window is closed; because of the Guid name, no other test's file is
            // removed.
            File.Delete(m_CompanyFile);
        }

        /// <summary>A mapped sheet: the first string names the columns ('|' between them), each other a row.</summary>
        private static DataTable Sheet(params string[] lines)
        {
            // Every column is a string column named as written. For example, Sheet("A|B", "1|")
            // gives columns A and B and one row holding "1" and an empty string, because Split
            // keeps empty fields. With no arguments, lines[0] throws.
            DataTable dt = new DataTable();
            foreach (string column in lines[0].Split('|'))
                dt.Columns.Add(column);
            // Fields go into the columns in order, so each row string must have no more fields
            // than the header has columns.
            for (int i = 1; i < lines.Length; i++)
                dt.Rows.Add(lines[i].Split('|'));
            return dt;
        }

        /// <summary>The stand-in's answer to one query request (e.g. "InvoiceQueryRq").</summary>
        private XmlDocument Query(string request)
        {
            CommonUtilities common = CommonUtilities.GetInstance();
            // A session is opened for each query, so it sees everything the tests' exports have
            // already written to the file.
            string ticket = common.QBRequestProcessor.BeginSession(m_CompanyFile, QBFileMode.qbFileOpenDoNotCare);
            XmlDocument response = new XmlDocument();
            // The request name is joined into the XML as it is, so it must be a bare element name.
            // IncludeLineItems is always sent, which is why the line elements (InvoiceLineRet and
            // the like) appear in the answers.
            response.LoadXml(common.QBRequestProcessor.ProcessRequest(ticket, "<?xml version=\"1.0\"?><?qbxml version=\"13.0\"?><QBXML><QBXMLMsgsRq onError=\"stopOnError\"><"
                + request + " requestID=\"1\"><IncludeLineItems>true</IncludeLineItems></" + request + "></QBXMLMsgsRq></QBXML>"));
            return response;
        }

        [Fact]
        public void InvoiceRowsOfOneRefNumberAreOneInvoiceAndOneWithoutCustomerIsRefused()
        {
            string logs = string.Empty;
            // Rows 1 and 2 share INV-1 and customer Acme. Row 3 has an empty customer and its own
            // RefNumber, INV-2.
            InVoiceQBEntryCollection invoices = ImportInvoiceClass.GetInstance().ImportInvoiceData(m_CompanyFile, Sheet(
                "CustomerRefFullName|InvoiceRefNumber|TxnDate|ItemRefFullName|Quantity|Rate|Freight",
                "Acme|INV-1|2024-03-05|Consulting|2|50|15",
                "Acme|INV-1|2024-03-05|Travel|1|30|",
                "|INV-2|2024-03-06|Consulting|1|50|"), ref logs, m_Settings);

            // Two invoices: INV-1 from the first two rows and INV-2 from the third, which is built
            // even without a customer.
            Assert.Equal(2, invoices.Count);
            // The Freight value 15 on the first row adds a third line after the two item lines,
            // with the item named in m_Settings.Frieght.
            Assert.Equal(new[] { "Consulting", "Travel", "Freight" }, invoices[0].InvoiceLineAdd.Select(l => l.ItemRef.FullName));
            string status = string.Empty, request = string.Empty;
            Assert.True(invoices[0].ExportToQuickBooks(ref status, ref request, 1, m_CompanyFile));
            // INV-2 is refused when it is sent, and the status text names the missing CustomerRef.
            Assert.False(invoices[1].ExportToQuickBooks(ref status, ref request, 2, m_CompanyFile));
            Assert.Contains("CustomerRef", status);
            XmlDocument stored = Query("InvoiceQueryRq");
            Assert.Equal("INV-1", stored.SelectSingleNode("//InvoiceRet/RefNumber").InnerText);
            // Three stored lines: Consulting, Travel and Freight.
            Assert.Equal(3, stored.SelectNodes("//InvoiceRet/InvoiceLineRet").Count);
            // Sending INV-1 also created the customer Acme in the company file.
            Assert.Equal("Acme", Query("CustomerQueryRq").SelectSingleNode("//CustomerRet/FullName").InnerText);
        }

        [Fact]
        public void SalesOrderAddsTheCustomerAndItemItNamesLevelByLevel()
        {
            string logs = string.Empty;
            // Both names have two levels separated by a colon.
            SaleOrderQBEntryCollection orders = ImportSalesOrderClass.GetInstance().ImportSalesOrderData(m_CompanyFile, Sheet(
                "CustomerRefFullName|SalesOrderRefNumber|ItemRefFullName|Quantity|Rate",
                "Acme:Site A|SO-1|Parts:Bolt|10|1.5"), ref logs, m_Settings);

            string status = string.Empty, request = string.Empty;
            // The status is the failure message, so a refused export shows the reason QuickBooks
            // gave.
            Assert.True(orders[0].ExportToQuickBooks(ref status, ref request, 1, m_CompanyFile), status);
            // The sub-customer "Acme:Site A" was added with Acme as its parent.
            Assert.Equal("Acme", Query("CustomerQueryRq").SelectSingleNode("//CustomerRet[FullName='Acme:Site A']/ParentRef/FullName").InnerText);
            // The item was added as a service item, as m_Settings.Type says, under a parent item
            // Parts.
            Assert.Equal("Parts", Query("ItemQueryRq").SelectSingleNode("//ItemServiceRet[FullName='Parts:Bolt']/ParentRef/FullName").InnerText);
        }

        [Fact]
        public void SalesReceiptRowWhoseValueIsCancelledIsLeftOut()
        {
            string logs = string.Empty;
            SalesReceiptQBEntryCollection receipts;
            using (new Fixtures.DialogCloser(DialogResult.Cancel))
            {
                // Rates "thirty" and "fifty" are not numbers. Cancel answers each warning they
                // raise.
                receipts = ImportSalesReceiptClass.GetInstance().ImportSalesReceiptData(m_CompanyFile, Sheet(
                    "CustomerRefFullName|SalesReceiptRefNumber|ItemRefFullName|Rate",
                    "Acme|SR-1|Consulting|50",
                    "Acme|SR-1|Travel|thirty",
                    "Bob|SR-2|Consulting|fifty"), ref logs, m_Settings);
            }

            // One receipt is left: SR-1 keeps its Consulting line at 50, and SR-2, whose only row
            // was cancelled, is dropped.
            Assert.Equal(1, receipts.Count);
            Assert.Equal(1, receipts[0].SalesReceiptLineAdd.Count);
        }

        [Fact]
        public void CreditMemoImportEndsWithNothingWhenTheUserQuits()
        {
            string logs = string.Empty;
            using (Fixtures.DialogCloser closer = new Fixtures.DialogCloser(DialogResult.No))
            {
                // Both rows have an unreadable TxnDate. No on the first warning ends the import
                // with null.
                Assert.Null(ImportCreditMemoClass.GetInstance().ImportCreditMemoData(m_CompanyFile, Sheet(
                    "CustomerRefFullName|CreditMemoRefNumber|TxnDate|ItemRefFullName",
                    "Acme|CM-1|not a date|Consulting",
                    "Acme|CM-2|also not|Consulting"), ref logs, m_Settings));
                // Only one dialog appeared, so the second row's date was never asked about.
                Assert.Equal(1, closer.Captions.Count);
            }
        }

        [Fact]
        public void EstimateKeepsEveryInvalidValueOnceIgnoreAllIsAnswered()
        {
            string logs = string.Empty;
            EstimateQBEntryCollection estimates;
            using (Fixtures.DialogCloser closer = new Fixtures.DialogCloser(DialogResult.Abort))
            {
                // Both MarkupRate values are words. Abort is the answer that stands for Ignore All
                // here.
                estimates = ImportEstimateClass.GetInstance().ImportEstimateData(m_CompanyFile, Sheet(
                    "CustomerRefFullName|EstimateRefNumber|ItemRefFullName|MarkupRate",
                    "Acme|EST-1|Consulting|ten",
                    "Acme|EST-2|Consulting|five"), ref logs, m_Settings);
                // One dialog for two invalid rows: after the first answer, the second value is not
                // asked about.
                Assert.Equal(1, closer.Captions.Count);
            }

            // The second estimate keeps the text "five" unchanged.
            Assert.Equal("five", estimates[1].EstimateLineAdd[0].MarkupRate);
        }

        [Fact]
        public void CheckRowGivesAnExpenseAndAnItemLineAndAddsThePayee()
        {
            string logs = string.Empty;
            // One row fills both an expense line (account and amount) and an item line (item,
            // quantity, cost).
            BriveVel.CheckModule.CheckEntryCollection checks = ImportChequeClass.GetInstance().ImportChequeData(m_CompanyFile, Sheet(
                "AccountFullName|PayeeEntityFullName|RefNumber|ExpenseAccountFullName|ExpenseAmount|ItemFullName|Quantity|Cost",
                "Checking|Office Supplies|101|Office Expense|25.5|Paper|2|5"), ref logs, m_Settings);

            string status = string.Empty, request = string.Empty;
            Assert.True(checks[0].ExportToQuickBooks(ref status, ref request, 1, m_CompanyFile), status);
            XmlDocument stored = Query("CheckQueryRq");
            // 25.5 is stored in the amount format the worker writes: six integer digits and two
            // decimals.
            Assert.Equal("000025.50", stored.SelectSingleNode("//CheckRet/ExpenseLineRet/Amount").InnerText);
            Assert.Equal("Paper", stored.SelectSingleNode("//CheckRet/ItemLineRet/ItemRef/FullName").InnerText);
            // The payee did not exist before, and the export added it as a vendor.
            Assert.NotNull(Query("VendorQueryRq").SelectSingleNode("//VendorRet[Name='Office Supplies']"));
        }

        [Fact]
        public void PurchaseOrderSendsTheVendorAddressAndTheLineCustomField()
        {
            string logs = string.Empty;
            // OwnerID 0 with DataExtName and DataExtValue puts a custom field on the line;
            // VendorAddr1 goes to the vendor address.
            PurchaseOrderQBEntryCollection orders = ImportPurchaseOrderClass.GetInstance().ImportPurchaseOrderData(m_CompanyFile, Sheet(
                "VendorRefFullName|PurchaseOrderRefNumber|VendorAddr1|ItemRefFullName|Quantity|OwnerID|DataExtName|DataExtValue",
                "Parts Inc|PO-1|9 Dock Rd|Bolt|100|0|Color|Red"), ref logs, m_Settings);

            string status = string.Empty, request = string.Empty;
            // The status is the failure message.
            Assert.True(orders[0].ExportToQuickBooks(ref status, ref request, 1, m_CompanyFile), status);
            XmlDocument stored = Query("PurchaseOrderQueryRq");
            Assert.Equal("9 Dock Rd", stored.SelectSingleNode("//PurchaseOrderRet/VendorAddress/Addr1").InnerText);
            Assert.Equal("Red", stored.SelectSingleNode("//PurchaseOrderLineRet/DataExt/DataExtValue").InnerText);
        }

        [Fact]
        public void BillTakesItsBillDateFromTheTxnDateAndLaterRowsOfATruncatedRefNumberJoinIt()
        {
            string logs = string.Empty;
            BillEntryCollection bills;
            using (new Fixtures.DialogCloser(DialogResult.Ignore))
            {
                // Both rows carry the same long RefNumber. Ignore answers the dialogs it raises.
                bills = ImportBillClass.GetInstance().ImportBillData(m_CompanyFile, Sheet(
                    "VendorFullName|RefNumber|TxnDate|DueDate|AccountFullName|ExpenseAmount",
                    "Parts Inc|BILL-0123456789-ABCDEF|2024-03-05|2024-04-04|Office Expense|10",
                    "Parts Inc|BILL-0123456789-ABCDEF|2024-03-05|2024-04-04|Office Expense|20"), ref logs, m_Settings);
            }

            // Single() requires exactly one bill, so the second row joined the first and brought a
            // second expense line (10 and 20).
            Assert.Equal(2, bills.Single().ExpenseLineAdd.Count);
            // BillDate is a DateTime taken from TxnDate, while DueDate stays the text from the
            // sheet.
            Assert.Equal(new DateTime(2024, 3, 5), bills[0].BillDate);
            Assert.Equal("2024-04-04", bills[0].DueDate);
        }

        [Fact]
        public void PurchaseRowOfAKnownRefNumberWhoseItemValueIsCancelledAddsNoExpenseLine()
        {
            // Each import gets the same two rows of one RefNumber (vendor or payee, expense account and
            // amount, item and description) under its own column names; the later row's description is
            // too long, and its warning is answered with Cancel.
            string logs = string.Empty;
            // 4100 characters, far past any description length, so the second row's value is
            // refused.
            string tooLong = new string('d', 4100);
            string vendorColumns = "VendorFullName|RefNumber|AccountFullName|ExpenseAmount|ItemFullName|Description";
            string cardColumns = "PayeeEntityFullName|RefNumber|ExpenseAccountFullName|ExpenseAmount|ItemFullName|Description";
            // Builds the same two rows under the given column names, so all five workers see the
            // same data.
            Func<string, DataTable> sheet = delegate(string columns)
            {
                return Sheet(columns, "Parts Inc|P-1|Office Expense|10|Bolt|Bolts", "Parts Inc|P-1|Office Expense|20|Nut|" + tooLong);
            };
            using (new Fixtures.DialogCloser(DialogResult.Cancel))
            {
                // One entry with one expense and one item line, both from the first row: the
                // cancelled second row adds neither line.
                BriveVel.BillModule.VendorCreditEntry credit = ImportVendorCreditClass.GetInstance().ImportVendorCreditData(m_CompanyFile, sheet(vendorColumns), ref logs, m_Settings).Single();
                Assert.Equal(new[] { 1, 1 }, new[] { credit.ExpenseLineAdd.Count, credit.ItemLineAdd.Count });
                BillEntry bill = ImportBillClass.GetInstance().ImportBillData(m_CompanyFile, sheet(vendorColumns), ref logs, m_Settings).Single();
                Assert.Equal(new[] { 1, 1 }, new[] { bill.ExpenseLineAdd.Count, bill.ItemLineAdd.Count });
                BriveVel.CreditModule.CreditCardChargeEntry charge = ImportCreditCardChargeClass.GetInstance().ImportCreditCardChargeData(m_CompanyFile, sheet(cardColumns), ref logs, m_Settings).Single();
                Assert.Equal(new[] { 1, 1 }, new[] { charge.ExpenseLineAdd.Count, charge.ItemLineAdd.Count });
                BriveVel.CreditCardModule.CreditCardCreditEntry cardCredit = ImportCreditCardCreditClass.GetInstance().ImportCreditCardCreditData(m_CompanyFile, sheet(cardColumns), ref logs, m_Settings).Single();
                Assert.Equal(new[] { 1, 1 }, new[] { cardCredit.ExpenseLineAdd.Count, cardCredit.ItemLineAdd.Count });
                // The item receipt worker names its columns with ExpenseLineAdd and ItemLineAdd
                // prefixes.
                ItemReceiptQBEntry receipt = ImportItemReceiptClass.GetInstance().ImportItemReceiptData(m_CompanyFile, sheet("VendorFullName|RefNumber|ExpenseLineAddAccountFullName|ExpenseLineAddAmount|ItemLineAddItemFullName|ItemLineAddDesc"), ref logs, m_Settings).Single();
                Assert.Equal(new[] { 1, 1 }, new[] { receipt.ExpenseLineAdd.Count, receipt.ItemLineAdd.Count });
            }
        }

        [Fact]
        public void ItemReceiptRowOfAKnownRefNumberWhoseGroupValueIsCancelledAddsNoExpenseOrItemLine()
        {
            string logs = string.Empty;
            ItemReceiptQBEntryCollection receipts;
            using (new Fixtures.DialogCloser(DialogResult.Cancel))
            {
                // The second row's group name is longer than 31 characters, and Cancel answers its
                // warning.
                receipts = ImportItemReceiptClass.GetInstance().ImportItemReceiptData(m_CompanyFile, Sheet(
                    "VendorFullName|RefNumber|ExpenseLineAddAccountFullName|ExpenseLineAddAmount|ItemLineAddItemFullName|ItemGroupLineAddItemGroupFullName",
                    "Parts Inc|IR-1|Office Expense|10|Bolt|Kit",
                    "Parts Inc|IR-1|Office Expense|20|Nut|A group name longer than thirty-one characters"), ref logs, m_Settings);
            }

            // Each list holds only the first row's line; the second row added no expense, item or
            // group line.
            Assert.Equal(new[] { 1, 1, 1 }, new[] { receipts.Single().ExpenseLineAdd.Count, receipts[0].ItemLineAdd.Count, receipts[0].ItemGroupLineAdd.Count });
        }

        [Fact]
        public void ItemReceiptLineKeepsItsCostAndItsAmount()
        {
            string logs = string.Empty;
            // Quantities 2 and 4 times costs 5 and 1 match the amounts 10 and 4, so no rounding is
            // involved.
            ItemReceiptQBEntryCollection receipts = ImportItemReceiptClass.GetInstance().ImportItemReceiptData(m_CompanyFile, Sheet(
                "VendorFullName|RefNumber|ItemLineAddItemFullName|ItemLineAddQuantity|ItemLineAddCost|ItemLineAddAmount",
                "Parts Inc|IR-1|Bolt|2|5|10",
                "Parts Inc|IR-1|Nut|4|1|4"), ref logs, m_Settings);

            // Cost and Amount are kept apart, each in the six-digit, two-decimal format.
            Assert.Equal(new[] { "000005.00", "000001.00" }, receipts[0].ItemLineAdd.Select(l => l.Cost));
            Assert.Equal(new[] { "000010.00", "000004.00" }, receipts[0].ItemLineAdd.Select(l => l.Amount));
        }

        [Fact]
        public void JournalKeepsTheExchangeRatesDecimals()
        {
            string logs = string.Empty;
            // This worker takes no company file and no settings; empty Debit and Credit still give
            // one journal.
            JournalQBEntryCollection journals = ImportJournalClass.GetInstance().ImportJournalData(Sheet("RefNumber|ExchangeRate|Debit|Credit", "J-1|1.2345||"), ref logs);

            // The comparison is numeric: decimal equality ignores scale, so "1.2345" and "1.23450"
            // both pass, but a value rounded to two places does not.
            Assert.Equal(1.2345m, Convert.ToDecimal(journals[0].ExchangeRate));
        }

        [Fact]
        public void ItemDiscountImportQuitOnAWarningAddsNoParentItem()
        {
            string logs = string.Empty;
            using (new Fixtures.DialogCloser(DialogResult.No))
            {
                // The name is longer than 31 characters. No on its warning ends the import with
                // null.
                Assert.Null(ImportItemDiscountClass.GetInstance().ImportItemDiscountData(m_CompanyFile, Sheet(
                    "Name|ParentFullName|DiscountRate",
                    "A discount name longer than thirty-one characters|Discounts|5"), ref logs, m_Settings));
            }

            // The parent item Discounts was never added to the company file.
            Assert.Null(Query("ItemQueryRq").SelectSingleNode("//ItemDiscountRet[Name='Discounts']"));
        }

        [Fact]
        public void TransferRowsOfOneRefNumberGoThroughTheWindowsImportAsOneTransferWithEachQuantity()
        {
            // The import reads and writes Settings.xml beside the program. Its text is kept so the
            // finally block can restore it.
            string settingsPath = Path.Combine(Application.StartupPath, "Settings.xml");
            string settings = File.ReadAllText(settingsPath);
            try
            {
                // As the Connect button leaves it, with the default settings saved for the file.
                CommonUtilities.GetInstance().CompanyFile = m_CompanyFile;
                m_Settings.File = m_CompanyFile;
                // Saves the default accounts under this test's company file.
                m_Settings.save();
                m_MainWindow.Software = "QuickBooks";
                // The window reads the company file from this label as well as from
                // CommonUtilities.
                m_MainWindow.Controls.Find("growLabelQBCompanyFile", true)[0].Text = m_CompanyFile;
                // The mail rules name the type where the Import button names the mapping.
                m_MainWindow.MapsNames = ImportType.TransferInventory.ToString();
                // The first row gives no date; its RefNumber still gathers the next row.
                m_MainWindow.ImportData(Sheet(
                    "RefNumber|TxnDate|FromInventorySiteRefFullName|ToInventorySiteRefFullName|ItemRefFullName|QuantityToTransfer",
                    "TI-1||Main|Annex|Bolt|10",
                    "TI-1|2026-03-01|Main|Annex|Nut|5"));
                // Both rows were sent as one transfer.
                Assert.Equal(1, m_MainWindow.Successes);
                // Lines keep the order of the rows: 10 Bolt, then 5 Nut.
                Assert.Equal(new[] { "10", "5" }, Query("TransferInventoryQueryRq").SelectNodes("//TransferInventoryLineRet/QuantityToTransfer").Cast<XmlNode>().Select(n => n.InnerText));
                // The same RefNumber again with Overwrite modifies that transfer.
                Fixtures.MainWindow.Find<RadioButton>(m_MainWindow, "radioButtonOverwrite").Checked = true;
                // One row, same RefNumber, quantity 7.
                m_MainWindow.ImportData(Sheet(
                    "RefNumber|TxnDate|FromInventorySiteRefFullName|ToInventorySiteRefFullName|ItemRefFullName|QuantityToTransfer",
                    "TI-1|2026-03-01|Main|Annex|Bolt|7"));
            }
            finally
            {
                File.WriteAllText(settingsPath, settings);
                // The import keeps the chosen option for the next start; Duplicate is the default.
                DBConnection.MySqlDataAcess.StoreTransactionOptionStatus("QuickBooks", true, false, false);
            }

            // The second run counts one success again.
            Assert.Equal(1, m_MainWindow.Successes);
            // Only one line, quantity 7, is left in the file: the existing transfer was replaced
            // rather than a second one added.
            Assert.Equal(new[] { "7" }, Query("TransferInventoryQueryRq").SelectNodes("//TransferInventoryLineRet/QuantityToTransfer").Cast<XmlNode>().Select(n => n.InnerText));
        }

        [Fact]
        public void StatementRowsBecomeChecksAndASalesReceiptOfABankAccountAndChargesAndACreditOfACreditCardAccount()
        {
            string settingsPath = Path.Combine(Application.StartupPath, "Settings.xml");
            string settings = File.ReadAllText(settingsPath);
            string openFile = Environment.GetEnvironmentVariable("QB_COMPANY_FILE");
            // Adds the accounts, items, customer and vendor the statement rules name, so the
            // imports need to add nothing.
            ExportTests.ExportCompany.Send(m_CompanyFile, "<AccountAddRq><AccountAdd><Name>Checking</Name><AccountType>Bank</AccountType></AccountAdd></AccountAddRq>"
                + "<AccountAddRq><AccountAdd><Name>Visa</Name><AccountType>CreditCard</AccountType></AccountAdd></AccountAddRq>"
                + "<AccountAddRq><AccountAdd><Name>Office Expenses</Name><AccountType>Expense</AccountType></AccountAdd></AccountAddRq>"
                + "<ItemServiceAddRq><ItemServiceAdd><Name>Bolts</Name></ItemServiceAdd></ItemServiceAddRq>"
                + "<ItemServiceAddRq><ItemServiceAdd><Name>Consulting</Name></ItemServiceAdd></ItemServiceAddRq>"
                + "<CustomerAddRq><CustomerAdd><Name>Acme</Name></CustomerAdd></CustomerAddRq>"
                + "<VendorAddRq><VendorAdd><Name>Office Depot</Name></VendorAdd></VendorAddRq>");
            try
            {
                m_Settings.File = m_CompanyFile;
                m_Settings.save();
                // The Connect button opens the file named in this variable.
                Environment.SetEnvironmentVariable("QB_COMPANY_FILE", m_CompanyFile);
                Fixtures.MainWindow.ShowTab(m_MainWindow, "tabPageConnection");
                // The default closer answers the dialogs that connecting raises.
                using (new Fixtures.DialogCloser())
                    Fixtures.MainWindow.Find<Button>(m_MainWindow, "buttonQuickBooksConnect").PerformClick();
                // Three rules, each with the statement text, a payee, an account or item, and
                // null. The checks below show OFFICE DEPOT coded to the Office Expenses account,
                // PARTS PLUS to the Bolts item and ACME to a sales receipt for Acme with
                // Consulting.
                Fixtures.Statement.Import(m_MainWindow, "Checking", new[] { "OFFICE DEPOT", "Office Depot", "Office Expenses", null },
                    new[] { "PARTS PLUS", "Office Depot", "Bolts", null }, new[] { "ACME", "Acme", "Consulting", null });
                // From the bank account: two checks and one sales receipt.
                Assert.Equal(3, m_MainWindow.Successes);
                // The same statement of a credit card account: two charges and a credit.
                Fixtures.Statement.Import(m_MainWindow, "Visa", new[] { "OFFICE DEPOT", "Office Depot", "Office Expenses", null },
                    new[] { "PARTS PLUS", "Office Depot", "Bolts", null }, new[] { "ACME", "Acme", "Consulting", null });
            }
            finally
            {
                Environment.SetEnvironmentVariable("QB_COMPANY_FILE", openFile);
                File.WriteAllText(settingsPath, settings);
            }

            // From the credit card account: two charges and one credit.
            Assert.Equal(3, m_MainWindow.Successes);
            XmlDocument charges = Query("CreditCardChargeQueryRq");
            Assert.Equal(new[] { "Visa", "Visa" }, charges.SelectNodes("//CreditCardChargeRet/AccountRef/FullName").Cast<XmlNode>().Select(n => n.InnerText));
            // qbXML order: the account before the lines.
            Assert.Equal(2, charges.SelectNodes("//CreditCardChargeRet/AccountRef/following-sibling::*[self::ExpenseLineRet or self::ItemLineRet]").Count);
            Assert.Equal("Consulting", Query("CreditCardCreditQueryRq").SelectSingleNode("//CreditCardCreditRet[AccountRef/FullName='Visa']/ItemLineRet/ItemRef/FullName").InnerText);
            XmlDocument checks = Query("CheckQueryRq");
            Assert.Equal(new[] { "Checking", "Checking" }, checks.SelectNodes("//CheckRet/AccountRef/FullName").Cast<XmlNode>().Select(n => n.InnerText));
            // The two checks are told apart by their RefNumbers.
            Assert.Equal("Office Expenses", checks.SelectSingleNode("//CheckRet[RefNumber='30500000001']/ExpenseLineRet/AccountRef/FullName").InnerText);
            Assert.Equal("Bolts", checks.SelectSingleNode("//CheckRet[RefNumber='30600000002']/ItemLineRet/ItemRef/FullName").InnerText);
            XmlNode receipt = Query("SalesReceiptQueryRq").SelectSingleNode("//SalesReceiptRet");
            // The sales receipt is deposited to the bank account the statement was imported for.
            Assert.Equal("Checking", receipt.SelectSingleNode("DepositToAccountRef/FullName").InnerText);
            Assert.Equal("Acme", receipt.SelectSingleNode("CustomerRef/FullName").InnerText);
            Assert.Equal("Consulting", receipt.SelectSingleNode("SalesReceiptLineRet/ItemRef/FullName").InnerText);

            // A credit card statement as the card's bank writes it: its one charge is imported
            // once, with its whole payee, slash and all, as the memo.
            try
            {
                // Settings.xml was restored above, which dropped the saved settings, so they are
                // saved again before this import.
                m_Settings.save();
                // A one-transaction OFX statement written in the card bank's own format, with a
                // single rule for OFFICE DEPOT.
                Fixtures.Statement.Import(m_MainWindow, "Visa", "<OFX>\n<CCSTMTRS>\n<BANKTRANLIST>\n"
                    + "<STMTTRN>\n<TRNTYPE>DEBIT\n<DTPOSTED>20240308\n<TRNAMT>-30.00\n<FITID>2024030800000004\n<NAME>PAYPAL/OFFICE DEPOT\n</STMTTRN>\n"
                    + "</BANKTRANLIST>\n</CCSTMTRS>\n</OFX>\n", new[] { "OFFICE DEPOT", "Office Depot", "Office Expenses", null });
            }
            finally
            {
                File.WriteAllText(settingsPath, settings);
            }
            // One success for the one transaction.
            Assert.Equal(1, m_MainWindow.Successes);
            // Exactly one charge has this RefNumber, and its memo is the whole NAME.
            Assert.Equal(new[] { "PAYPAL/OFFICE DEPOT" }, Query("CreditCardChargeQueryRq").SelectNodes("//CreditCardChargeRet[RefNumber='30800000004']/Memo").Cast<XmlNode>().Select(n => n.InnerText));
        }
    }
}

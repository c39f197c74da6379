/*
 * Tests the MYOB connection, the imports that fill the IMPORT_* tables and the ISM files written
 * from MYOB data, all against a company file that the fixture creates for each test. Every test
 * reaches the database through the one MYOBConnection instance, so the tests share that
 * connection's state. The import tests build a mapped sheet, run it through an import class while
 * a fixture main window is open, optionally export each entry, and then compare the queued table
 * rows as space-joined strings. The ISM tests write files into a temporary folder and read them
 * back line by line, and the settings tests restore Settings.xml afterwards.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MYOBEntities;
using Xunit;

namespace TransactionImporter.Tests
{
    /// <summary>
    /// MYOB through its stand-in: connecting with and without a DSN, the imports of the
    /// file import tab and of the EDI inbox into the IMPORT_* tables, and the MYOB lists as ISM
    /// files. Each test works on its own copy of the stand-in's company file.
    /// </summary>
    [Collection("Program")]
    public class MyobTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so each test gets a fresh
        /// company from this initializer, and Dispose runs when that test ends.
        /// </summary>
        private readonly Fixtures.MyobCompany m_Company = new Fixtures.MyobCompany();

        public void Dispose()
        {
            m_Company.Dispose();
        }

        /// <summary>
        /// Calls GetInstance on every read, so each test talks to the same connection object,
        /// including whatever Con was last opened with.
        /// </summary>
        private static MYOBConnection Myob
        {
            get { return MYOBConnection.GetInstance(); }
        }

        /// <summary>A mapped sheet: the first string names the columns ('|' between them), each other a row.</summary>
        private static DataTable Sheet(params string[] lines)
        {
            // Every cell is an untyped string column, so quantities and prices reach the import
            // classes as text; for example Sheet("A|B", "1|2") gives columns A and B and one row
            // holding "1" and "2".
            DataTable dt = new DataTable();
            foreach (string column in lines[0].Split('|'))
                dt.Columns.Add(column);
            for (int i = 1; i < lines.Length; i++)
                dt.Rows.Add(lines[i].Split('|'));
            return dt;
        }

        /// <summary>
        /// Two lines of sale S-1 for Smith John, whose card C001 already exists in the company, and
        /// one line of sale S-2 for Green Anna, who has no card, so only Anna should be queued as a
        /// new customer.
        /// </summary>
        private static readonly string[] m_Sale = { "CoLastName|FirstName|InvoiceNumber|ItemNumber|Quantity|IncTaxPrice",
            "Smith|John|S-1|WIDGET|2|22", "Smith|John|S-1|GADGET|1|55", "Green|Anna|S-2|BOOK|1|30" };

        [Fact]
        public void WithoutADsnTheFileOpensThroughTheDriverOfItsCountryAndVersion()
        {
            // With no DSN the connection string names the driver directly; the second assert shows
            // the file it opened really holds customer C001.
            Assert.Contains("Driver={MYOAU1001}", Myob.Con.ConnectionString);
            Assert.Equal("Smith, John", Myob.GetSingleValues("SELECT Name FROM CUSTOMERS WHERE CardIdentification = 'C001'"));
        }

        [Fact]
        public void ADsnOpensTheCompanyFileItNames()
        {
            // The DSN call reports success as the string "True", not as a bool.
            Assert.Equal("True", Myob.OpenConnectionMYOBwithDSN(Fixtures.MyobCompany.Dsn));
            Assert.Equal("Smith, John", Myob.GetSingleValues("SELECT Name FROM CUSTOMERS WHERE CardIdentification = 'C001'"));
        }

        [Fact]
        public void ACountrysVersionPicksItsDriverAndAVersionWithNoneIsRefused()
        {
            // Writing StandInSettings changes the country and version that the next Connect reads,
            // so the driver must follow the settings; a country with no driver must make Connect
            // return something other than "True".
            Assert.Equal("true", Myob.MYOBExecuteNonQuery("UPDATE StandInSettings SET Country = 'New Zealand', CompanyFileVersion = '12'"));
            Assert.Equal("True", m_Company.Connect());
            Assert.Contains("Driver={MYONZ0801}", Myob.Con.ConnectionString);

            Assert.Equal("true", Myob.MYOBExecuteNonQuery("UPDATE StandInSettings SET Country = 'Malaysia'"));
            Assert.NotEqual("True", m_Company.Connect());
        }

        [Fact]
        public void InvoiceRowsBecomeInvoiceSalesAndQueueTheCardOfANewCustomerOnly()
        {
            MYOBInvoiceEntryCollection invoices;
            // The import only runs while a fixture main window exists, and the using block
            // disposes that window before the export loop starts.
            using (new Fixtures.MainWindow())
                invoices = MYOBImportInvoiceClass.GetInstance().ImportMYOBInvoiceData(Sheet(m_Sale), false);
            string status = string.Empty;
            // The loop passes a 1-based position to ExportToMYOB, and status carries the message
            // shown if an export fails.
            for (int i = 0; i < invoices.Count; i++)
                Assert.True(invoices[i].ExportToMYOB(ref status, i + 1, invoices[i]), status);

            // One IMPORT_ITEM_SALES row per sheet line with SaleStatus I, in sheet order; the card
            // table gets only Green Anna, because Smith John matches C001.
            Assert.Equal(new[] { "S-1 WIDGET 2 I", "S-1 GADGET 1 I", "S-2 BOOK 1 I" },
                m_Company.Rows("SELECT InvoiceNumber, ItemNumber, Quantity, SaleStatus FROM IMPORT_ITEM_SALES"));
            Assert.Equal(new[] { "Green Anna" }, m_Company.Rows("SELECT CoLastName, FirstName FROM IMPORT_CUSTOMER_CARDS"));
        }

        [Fact]
        public void OrderRowsBecomeOrderSales()
        {
            MYOBOrderEntryCollection orders;
            using (new Fixtures.MainWindow())
                orders = MYOBImportOrderClass.GetInstance().ImportMYOBOrderData(Sheet(m_Sale), false);
            string status = string.Empty;
            for (int i = 0; i < orders.Count; i++)
                Assert.True(orders[i].ExportToMYOB(ref status, i + 1, orders[i]), status);

            // Only the GADGET and BOOK rows are compared here, so the WIDGET row is left out of
            // the check and its status is not tested; orders carry status O.
            Assert.Equal(new[] { "S-1 GADGET O", "S-2 BOOK O" },
                m_Company.Rows("SELECT InvoiceNumber, ItemNumber, SaleStatus FROM IMPORT_ITEM_SALES WHERE ItemNumber <> 'WIDGET'"));
        }

        [Fact]
        public void QuoteRowsBecomeQuoteSales()
        {
            MYOBQuoteEntryCollection quotes;
            using (new Fixtures.MainWindow())
                quotes = MYOBImportQuoteClass.GetInstance().ImportMYOBQuoteData(Sheet(m_Sale), false);
            string status = string.Empty;
            for (int i = 0; i < quotes.Count; i++)
                Assert.True(quotes[i].ExportToMYOB(ref status, i + 1, quotes[i]), status);

            // Quotes check the same rows as the order test, with status Q.
            Assert.Equal(new[] { "S-1 GADGET Q", "S-2 BOOK Q" },
                m_Company.Rows("SELECT InvoiceNumber, ItemNumber, SaleStatus FROM IMPORT_ITEM_SALES WHERE ItemNumber <> 'WIDGET'"));
        }

        [Fact]
        public void SaleRowsQueueTheCardOfANewCardIdOnlyUnderThatId()
        {
            // A CardID column is given, so cards are matched by ID: C001 exists and is not queued,
            // while C009 is new.
            DataTable sheet = Sheet("CardID|CoLastName|FirstName|InvoiceNumber|ItemNumber|Quantity",
                "C001|Smith|John|S-1|WIDGET|2", "C009|Green|Anna|S-2|BOOK|1");
            using (new Fixtures.MainWindow())
            {
                // Nothing is exported in this test, so any card rows come from the import calls
                // alone; each of the three imports queues C009 once, which gives three identical
                // rows.
                MYOBImportInvoiceClass.GetInstance().ImportMYOBInvoiceData(sheet, false);
                MYOBImportOrderClass.GetInstance().ImportMYOBOrderData(sheet, false);
                MYOBImportQuoteClass.GetInstance().ImportMYOBQuoteData(sheet, false);
            }

            Assert.Equal(new[] { "Green Anna C009", "Green Anna C009", "Green Anna C009" },
                m_Company.Rows("SELECT CoLastName, FirstName, CardID FROM IMPORT_CUSTOMER_CARDS"));
        }

        [Fact]
        public void MoneyRowsQueueOneCardForANewPayeeAndKeepTheWholeExchangeRate()
        {
            MYOBMoneySpendCollection spends;
            MYOBMoneyReceivedCollection receipts;
            using (new Fixtures.MainWindow())
            {
                // The spend sheet names its bank account ChequeAccount and the receipt sheet names
                // it DepositAccount; both carry the same rate 0.6789.
                spends = MYOBImportMoneySpend.GetInstance().ImportMYOBMoneySpendData(Sheet("ChequeAccount|CoLastName|FirstName|AllocationAccount|IncTaxAmount|ExchangeRate",
                    "11110|Green|Anna|61000|45|0.6789"), false);
                receipts = MYOBImportMoneyReceived.GetInstance().ImportMYOBMoneyReceivedData(Sheet("DepositAccount|CoLastName|FirstName|AllocationAccount|IncTaxAmount|ExchangeRate",
                    "11110|White|Ivy|41000|150|0.6789"), false);
            }

            // The rate is padded on the left of its integer part to six digits and keeps all four
            // decimals, so 0.6789 becomes 000000.6789.
            Assert.Equal("000000.6789", spends[0].ExchangeRate);
            Assert.Equal("000000.6789", receipts[0].ExchangeRate);
            // Each new payee is queued once, one from the spend sheet and one from the receipt
            // sheet.
            Assert.Equal(new[] { "Green Anna", "White Ivy" }, m_Company.Rows("SELECT CoLastName, FirstName FROM IMPORT_CUSTOMER_CARDS"));
        }

        [Fact]
        public void AnOpenSalesOrderBecomesAnIsmOrderAndItsItemsAnIsmItemList()
        {
            // A unique temporary folder per run, deleted in finally even when an assert fails.
            string folder = Path.Combine(Path.GetTempPath(), "ism-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // The controllers return the file path that the Generate calls then write into, so
                // the paths must be obtained first.
                string orderFile = new Streams.SalesOrderController().ConvertToISISstreams(folder, "T1");
                string itemFile = new Streams.ItemListController().ConvertToISISstreams(folder, "T1");
                // Takes the first sale with status OR, which the ISM order stream turns into its
                // OR1 header.
                DataRow order = Myob.GetData("SELECT sales.InvoiceNumber, Customers.CustomerID, sales.PromisedDate, sales.InvoiceDate, sales.ShipToAddressLine1, sales.CustomerPONumber, sales.Comment, ShippingMethods.ShippingMethod FROM sales LEFT OUTER JOIN Customers ON Sales.CardRecordid = Customers.CardRecordId LEFT OUTER JOIN ShippingMethods ON sales.ShippingMethodID = ShippingMethods.ShippingMethodID WHERE sales.invoicestatusid = 'OR'").Tables[0].Rows[0];
                DataSet lines = Myob.GetData("SELECT SALES.InvoiceNumber, ItemSaleLines.LineNumber, Items.ItemNumber, ItemSaleLines.Quantity, Items.Itemid FROM SALES JOIN ITEMSALELINES ON SALES.SaleId = ItemSaleLines.SaleId JOIN Items ON ItemSaleLines.ItemID = Items.Itemid WHERE SALES.INVOICENUMBER = '00000101'");
                Myob.GenerateISMSalesOrderStream(order, lines, "T1", orderFile);
                Myob.GenerateISMItemStream(Myob.GetData("SELECT ItemID, ItemNumber, ItemName, SupplierItemNumber, BaseSellingPrice, SellUnitMeasure, CustomField1 FROM ITEMS WHERE ITEMID = 1").Tables[0], "T1", itemFile);

                string[] orderLines = File.ReadAllLines(orderFile);
                // The first line is the HD header with the ID given as T1 and the record type;
                // dates appear as yyyyMMddHHmmss, for example 20240308000000.
                Assert.Equal("HD|T1|OR", orderLines[0]);
                Assert.StartsWith("OR1|A|00000101|1|20240308000000|20240308000000||20240301000000|1 George St", orderLines[1]);
                // One OR2 line per sale line, in line order: WIDGET quantity 2, then GADGET
                // quantity 1.
                Assert.Equal(new[] { "OR2|A|00000101||WIDGET|2", "OR2|A|00000101||GADGET|1" }, orderLines.Where(l => l.StartsWith("OR2")));
                Assert.Equal("IT|U|WIDGET|Widget|S-WID|22||10", File.ReadAllLines(itemFile)[1]);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void AnOpenInvoiceBecomesAnIsmOrderAndItsCustomerAnIsmCustomer()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ism-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string invoiceFile = new Streams.InvoiceListController().ConvertToISISstreams(folder, "T1");
                string customerFile = new Streams.CustomerListController().ConvertToISISstreams(folder, "T1");
                // Open invoices carry status O, and the invoice stream writes them with the same
                // OR1 and OR2 records as sales orders.
                DataRow invoice = Myob.GetData("SELECT sales.InvoiceNumber, Customers.CustomerID, sales.InvoiceDate, sales.ShipToAddressLine1, sales.CustomerPONumber, ShippingMethods.ShippingMethod FROM sales LEFT OUTER JOIN Customers ON Sales.CardRecordid = Customers.CardRecordId LEFT OUTER JOIN ShippingMethods ON sales.ShippingMethodID = ShippingMethods.ShippingMethodID WHERE sales.invoicestatusid = 'O'").Tables[0].Rows[0];
                DataSet lines = Myob.GetData("SELECT SALES.InvoiceNumber, ItemSaleLines.LineNumber, Items.ItemNumber, ItemSaleLines.Quantity, Items.Itemid FROM SALES JOIN ITEMSALELINES ON SALES.SaleId = ItemSaleLines.SaleId JOIN Items ON ItemSaleLines.ItemID = Items.Itemid WHERE SALES.INVOICESTATUSID = 'O'");
                Myob.GenerateISMInvoiceStream(invoice, lines, "T1", invoiceFile);
                // The second customer's name is part of the first one's.
                Assert.Equal("true", Myob.MYOBExecuteNonQuery("UPDATE Customers SET Name = 'Smith' WHERE CustomerID = 2"));
                // Customer 2 has no matching ADDRESS row here, so the left outer join gives nulls,
                // and its record is expected to have all of its address fields empty.
                Myob.GenerateISMCustomerStream(Myob.GetData("SELECT CUSTOMERS.NAME, CUSTOMERS.CUSTOMERID, ADDRESS.CONTACTNAME, ADDRESS.PHONE1, ADDRESS.STREETLINE1, ADDRESS.STREETLINE2, ADDRESS.CITY, ADDRESS.STATE, ADDRESS.POSTCODE, ADDRESS.COUNTRY, ADDRESS.EMAIL FROM CUSTOMERS LEFT OUTER JOIN ADDRESS ON CUSTOMERS.CARDRECORDID = ADDRESS.CARDRECORDID WHERE CUSTOMERS.CUSTOMERID IN (1, 2)").Tables[0], "T1", customerFile);

                string[] invoiceLines = File.ReadAllLines(invoiceFile);
                Assert.StartsWith("OR1|A|00000102|2|", invoiceLines[1]);
                Assert.Equal(new[] { "OR2|A|00000102||BOOK|2" }, invoiceLines.Where(l => l.StartsWith("OR2")));
                // The customer file's header line is skipped; "Smith" must stay a record of its
                // own next to "Smith, John" even though one name begins with the other.
                Assert.Equal(new[] { "RC|U|Smith, John|1||John Smith|02 9000 0001|1 George St||Sydney|NSW|2000|Australia|john@example.com", "RC|U|Smith|2||||||||||" },
                    File.ReadAllLines(customerFile).Skip(1));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ItemAccountsAreKeptForEachCompanyFileAndForADsnThatNamesNone()
        {
            // SaveAccountSettings writes into this file, so its text is kept and written back in
            // finally to leave later tests unchanged.
            string settingsFile = Path.Combine(System.Windows.Forms.Application.StartupPath, "Settings.xml");
            string settings = File.ReadAllText(settingsFile);
            try
            {
                BriveVel.CommonUtilities common = BriveVel.CommonUtilities.GetInstance();
                // An empty company file stands for a DSN connection that names no file, so GST is
                // saved under that empty key.
                common.MyobCompanyFile = string.Empty;
                new MYOBAccounts().SaveAccountSettings(new object[] { "GST", "Sales", "Cost of Sales", "Inventory", string.Empty });
                common.MyobCompanyFile = m_Company.FileName;
                // Two saves for the same company file: the later one, N-T, replaces FRE, which the
                // first assert confirms.
                new MYOBAccounts().SaveAccountSettings(new object[] { "FRE", "Sales", string.Empty, string.Empty, m_Company.FileName });
                new MYOBAccounts().SaveAccountSettings(new object[] { "N-T", "Sales", string.Empty, string.Empty, m_Company.FileName });

                Assert.Equal("N-T", new MYOBAccounts().GetMYOBAccountsSettings().TaxCode);
                // Clearing the company file again must bring back the GST settings saved for no
                // file.
                common.MyobCompanyFile = string.Empty;
                Assert.Equal("GST", new MYOBAccounts().GetMYOBAccountsSettings().TaxCode);
            }
            finally
            {
                File.WriteAllText(settingsFile, settings);
            }
        }

        [Fact]
        public void StatementRowsCodedThroughANewTemplateBecomeSpendAndReceiveMoneyOfTheBankAccount()
        {
            string settingsFile = Path.Combine(Application.StartupPath, "Settings.xml");
            string settings = File.ReadAllText(settingsFile);
            try
            {
                BriveVel.CommonUtilities.GetInstance().MyobCompanyFile = m_Company.FileName;
                // Item accounts for this company file must exist before the statement import codes
                // any rows.
                new MYOBAccounts().SaveAccountSettings(new object[] { "GST", "Sales", "Cost of Sales", "Inventory", m_Company.FileName });
                using (Fixtures.MainWindow main = new Fixtures.MainWindow())
                {
                    Fixtures.MainWindow.ShowTab(main.Window, "tabPageConnection");
                    // The radio button name is used exactly as spelled on the form.
                    Fixtures.MainWindow.Find<RadioButton>(main.Window, "radioButtonConnectioWithoutDSN").Checked = true;
                    Fixtures.MainWindow.Find<TextBox>(main.Window, "textBoxMYOBFile").Text = m_Company.FileName;
                    Fixtures.MainWindow.Find<TextBox>(main.Window, "textBoxUserName").Text = "Administrator";
                    Fixtures.MainWindow.Find<TextBox>(main.Window, "textBoxMYOBApp").Text = "/opt/MYOB/myobp.exe";
                    // The connect click opens a dialog, and DialogCloser dismisses it so the test
                    // does not block.
                    using (new Fixtures.DialogCloser())
                        Fixtures.MainWindow.Find<Button>(main.Window, "buttonConnectMYOB").PerformClick();
                    // Each row gives the statement text, the card, the account and an optional
                    // job; the first row has no job (null), which leaves an empty Job column.
                    Fixtures.Statement.Import(main.Window, "Cheque Account", new[] { "OFFICE DEPOT", "Parts Supply", "6-1000  Freight Paid", null },
                        new[] { "PARTS PLUS", "Parts Supply", "5-1000  Cost of Sales", "100  Fit-out" }, new[] { "ACME", "Smith, John", "4-1000  Sales", "100  Fit-out" });
                    Assert.Equal(3, main.Window.Successes);
                }
            }
            finally
            {
                File.WriteAllText(settingsFile, settings);
            }

            // Account "6-1000" is queued as 61000 with the hyphen dropped, cheque numbers run
            // 00000001 and 00000002 in row order, and the empty job of the first row leaves two
            // spaces between the account and the amount.
            Assert.Equal(new[] { "11110 00000001 61000  000045.00 Parts Supply", "11110 00000002 51000 100 000020.00 Parts Supply" },
                m_Company.Rows("SELECT ChequeAccount, ChequeNumber, AllocationAccount, Job, IncTaxAmount, CardID FROM IMPORT_SPEND_MONEY"));
            // The row for the customer Smith, John becomes receive money into the same bank
            // account, 11110.
            Assert.Equal(new[] { "11110 41000 100 000150.00 Smith, John" },
                m_Company.Rows("SELECT DepositAccount, AllocationAccount, Job, IncTaxAmount, CardID FROM IMPORT_RECEIVE_MONEY"));
        }

        [Fact]
        public void InventoryAdjustmentLinesAreQueuedAtTheItemsLastCost()
        {
            // A "-" in the sign field makes the quantity negative, so WIDGET 3 becomes -3; Parse
            // answers "true" followed by a newline.
            Assert.Equal("true\n", AddInventoryAdjustments.GetInstance().Parse("HD|C1|SA\nSA|20240301000000|WIDGET|-|3|Stocktake\nSA|20240301000000|BOOK||2|Found\n"));

            // Amount is quantity times the item's last cost: -3 × 12.1 = -36.3 for WIDGET, and 2 ×
            // 18 = 36 for BOOK; the date 20240301 is stored as 03/01/2024.
            Assert.Equal(new[] { "03/01/2024 Stocktake WIDGET -3 -36.3 12.1", "03/01/2024 Found BOOK 2 36 18" },
                m_Company.Rows("SELECT AdjustmentDate, Memo, ItemNumber, Quantity, Amount, UnitCost FROM IMPORT_INVENTORY_ADJUSTMENTS"));
        }

        [Fact]
        public void ItemReceiptLinesAreQueuedAsReceivedAndBilledPurchases()
        {
            // One TP line receives ten WIDGET from Parts Supply under purchase 00000201.
            Assert.Equal("true\n", ItemReceipt.GetInstance().Parse("HD|C1|TP\nTP|00000201||Parts Supply|20240309000000|WIDGET|10|Dock 2\n"));

            // Received and Billed both equal the quantity, 10, and the total of 121.0 matches ten
            // at the 12.1 WIDGET cost that the adjustment test reads.
            Assert.Equal(new[] { "00000201 Parts Supply WIDGET 10 10 10 121.0 GST" },
                m_Company.Rows("SELECT PurchaseNumber, CoLastName, ItemNumber, Quantity, Received, Billed, IncTaxTotal, TaxCode FROM IMPORT_ITEM_PURCHASES"));
        }
    }
}

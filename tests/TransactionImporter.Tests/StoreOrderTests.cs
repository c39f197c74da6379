using System;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Xml;
using BriveVel;
using Interop.QBXMLRP2;
using Xunit;

namespace TransactionImporter.Tests
{
    /// <summary>
    /// Online-store orders: the attachment of an order, as Send/Receive stores it in the
    /// inbox, parsed by the store's importer into a QuickBooks sales receipt, invoice or sales order
    /// (the QuickBooks stand-in) or into a MYOB sale (the MYOB stand-in), as the inbox's menu does.
    /// </summary>
    [Collection("Program")]
    public class StoreOrderTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every Fact, so each test gets its own company file under
        /// a unique name.
        /// </summary>
        private readonly string m_CompanyFile = Path.Combine(Path.GetTempPath(), "store-" + Guid.NewGuid().ToString("N") + ".qbw");
        /// <summary>
        /// The importers read default item settings from this file, so its text is kept in
        /// m_Settings and written back in Dispose.
        /// </summary>
        private readonly string m_SettingsFile = Path.Combine(System.Windows.Forms.Application.StartupPath, "Settings.xml");
        private readonly string m_Settings;
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the company file in
        /// use before the constructor replaces it.
        /// </summary>
        private readonly string m_OpenCompanyFile = CommonUtilities.GetInstance().CompanyFile;

        public StoreOrderTests()
        {
            // The store importers read the default item settings of the company file from
            // Settings.xml beside the program, as the EDI tab's settings dialog keeps them.
            m_Settings = File.ReadAllText(m_SettingsFile);
            CommonUtilities common = CommonUtilities.GetInstance();
            common.CompanyFile = m_CompanyFile;
            // Defaults keyed by the new company file: unknown items are created as Service items
            // with tax code NON, posting to Sales, with GrossToNet off.
            DefaultAccountSettings settings = new DefaultAccountSettings();
            settings.File = m_CompanyFile;
            settings.Type = "Service";
            settings.TaxCode = "NON";
            settings.IncomeAccount = "Sales";
            settings.GrossToNet = "0";
            settings.save();
            // The connection must be open before any BeginSession call, both here and in Query.
            common.QBRequestProcessor.OpenConnection2(string.Empty, "tests", QBXMLRPConnectionType.localQBD);
            // The session is begun with an empty path while QB_COMPANY_FILE names the new file;
            // afterwards the earlier value is restored, and a null earlier value removes the
            // variable.
            string openFile = Environment.GetEnvironmentVariable("QB_COMPANY_FILE");
            Environment.SetEnvironmentVariable("QB_COMPANY_FILE", m_CompanyFile);
            common.QBRequestProcessor.EndSession(common.QBRequestProcessor.BeginSession(string.Empty, QBFileMode.qbFileOpenDoNotCare));
            Environment.SetEnvironmentVariable("QB_COMPANY_FILE", openFile);
            // Matches the qbxml version 13.0 that Query puts in its request header.
            common.SuportedVersion = "13.0";
        }

        public void Dispose()
        {
            // The settings file is restored first, so the deletion below cannot leave Settings.xml
            // naming a missing company file.
            File.WriteAllText(m_SettingsFile, m_Settings);
            CommonUtilities.GetInstance().CompanyFile = m_OpenCompanyFile;
            File.Delete(m_CompanyFile);
        }

        /// <summary>An osCommerce order of two products as the store's tables hold it.</summary>
        internal static string OSCommerceOrder()
        {
            // DataTable columns added by name alone are string columns, so every value goes in as
            // text.
            DataTable orders = new DataTable();
            foreach (string column in new[] { "orders_id", "delivery_name", "delivery_street_address", "delivery_suburb", "delivery_city", "delivery_postcode",
                "delivery_state", "delivery_country", "customers_telephone", "payment_method", "date_purchased", "currency", "customers_email_address" })
                orders.Columns.Add(column);
            orders.Rows.Add("501", "Jane Doe", "7 High St", "Newtown", "Sydney", "2042", "NSW", "Australia", "0299990000", "Cash on Delivery",
                "2024-03-05 10:00:00", "AUD", "jane@example.com");
            DataTable products = new DataTable();
            foreach (string column in new[] { "products_model", "products_name", "final_price", "products_tax", "products_price", "products_quantity" })
                products.Columns.Add(column);
            // Goods come to 2 × 22.00 + 1 × 55.00 = 99.00; with the 9.50 courier charge that gives
            // the 108.50 order total passed below.
            products.Rows.Add("WIDGET", "Widget", "22.00", "10", "22.00", "2");
            products.Rows.Add("GADGET", "Gadget", "55.00", "10", "55.00", "1");
            return AutomaticSendRecieve.GetOSCommerceOrder(orders.Rows[0], products, new[] { "Courier", "9.50" }, "108.50", "Shop").ToString();
        }

        /// <summary>An eBay order of one item, in the lines Send/Receive writes for it.</summary>
        private static string EBayOrder()
        {
            // A header line gives source, partner and order id; the eBay1 line carries the order
            // and the eBay2 line its single item, 2 × 22.00 = 44.00.
            return "eBay|Shop|110-1\n"
                + AutomaticSendRecieve.StreamLine(new[] { "eBay1", "110-1", "buyer7", "110-1", "2024-03-05T10:00:00.000Z", "", "Jane Doe", "0299990000",
                    "7 High St", "", "Sydney", "NSW", "2042", "AU", "PayPal", "44.00", "50.00", "50.00", "6.00", "Courier", "2024-03-05T09:00:00.000Z", "0.00" })
                + AutomaticSendRecieve.StreamLine(new[] { "eBay2", "110-1", "3301", "WIDGET", "Widget", "2", "22.00" });
        }

        /// <summary>The stand-in's answer to one query request (e.g. "InvoiceQueryRq").</summary>
        private XmlDocument Query(string request)
        {
            CommonUtilities common = CommonUtilities.GetInstance();
            // Each query opens its own session on the test's company file and ends it before
            // returning, so no session stays open between tests.
            string ticket = common.QBRequestProcessor.BeginSession(m_CompanyFile, QBFileMode.qbFileOpenDoNotCare);
            XmlDocument response = new XmlDocument();
            // The request name serves as both the opening and closing tag, and IncludeLineItems
            // makes the line Ret nodes present for Lines to read.
            response.LoadXml(common.QBRequestProcessor.ProcessRequest(ticket, "<?xml version=\"1.0\"?><?qbxml version=\"13.0\"?><QBXML><QBXMLMsgsRq onError=\"stopOnError\"><"
                + request + " requestID=\"1\"><IncludeLineItems>true</IncludeLineItems></" + request + "></QBXMLMsgsRq></QBXML>"));
            common.QBRequestProcessor.EndSession(ticket);
            return response;
        }

        /// <summary>
        /// Returns each match's InnerText in document order, or an empty array when nothing
        /// matches.
        /// </summary>
        private static string[] Lines(XmlDocument stored, string path)
        {
            XmlNodeList nodes = stored.SelectNodes(path);
            string[] texts = new string[nodes.Count];
            for (int i = 0; i < texts.Length; i++)
                texts[i] = nodes[i].InnerText;
            return texts;
        }

        [Fact]
        public void OSCommerceOrderBecomesASalesReceiptWithItsShipping()
        {
            // EDIClickedItem decides which transaction kind the importer writes.
            CommonUtilities.GetInstance().EDIClickedItem = "Sales Receipt";
            FinancialEntities.OSCQuickBooks importer = new FinancialEntities.OSCQuickBooks(0);
            importer.ShippingItem = "Shipping";
            using (new Fixtures.DialogCloser())
                importer.Parse(OSCommerceOrder(), m_CompanyFile);

            XmlDocument stored = Query("SalesReceiptQueryRq");
            Assert.Equal("Jane Doe", stored.SelectSingleNode("//SalesReceiptRet/ShipAddress/Addr1").InnerText);
            // The two product lines come first, then the line for the item named by ShippingItem.
            Assert.Equal(new[] { "WIDGET", "GADGET", "Shipping" }, Lines(stored, "//SalesReceiptLineRet/ItemRef/FullName"));
        }

        [Fact]
        public void EBayOrderBecomesAnInvoice()
        {
            CommonUtilities.GetInstance().EDIClickedItem = "Invoice";
            using (new Fixtures.DialogCloser())
                new FinancialEntities.QuickBooks(0).Parse(EBayOrder(), m_CompanyFile);

            XmlDocument stored = Query("InvoiceQueryRq");
            Assert.Equal("110-1", stored.SelectSingleNode("//InvoiceRet/RefNumber").InnerText);
            Assert.Equal("WIDGET", stored.SelectSingleNode("//InvoiceRet/InvoiceLineRet/ItemRef/FullName").InnerText);
        }

        /// <summary>A ZenCart order of one product with 9.50 shipping, in the lines Send/Receive writes for it.</summary>
        private static string ZenCartOrder()
        {
            // One line of 2 × 22.00 = 44.00 plus 9.50 shipping gives the 53.50 total.
            return "ZenCart|Shop|601\n"
                + AutomaticSendRecieve.StreamLine(new[] { "ZenCart1", "601", "Jane Doe", "7 High St", "Newtown", "Sydney", "2042", "NSW", "Australia",
                    "0299990000", "Credit Card", "2024-03-05 10:00:00", "9.50", "Courier", "53.50", "AUD", "jane@example.com" })
                + AutomaticSendRecieve.StreamLine(new[] { "ZenCart2", "601", "22.00", "WIDGET", "22.00", "44.00", "10", "2", "Widget" });
        }

        /// <summary>An X-Cart order of one product with 9.50 shipping, in the lines Send/Receive writes for it.</summary>
        private static string XCartOrder()
        {
            // As with the ZenCart order, 44.00 of goods and 9.50 shipping make the 53.50 total.
            return "XCart|Shop|701\n"
                + AutomaticSendRecieve.StreamLine(new[] { "XCart1", "701", "Jane Doe", "7 High St", "Sydney", "2042", "NSW", "Australia",
                    "0299990000", "Credit Card", "2024-03-05 10:00:00", "53.50", "9.50" })
                + AutomaticSendRecieve.StreamLine(new[] { "XCart2", "701", "17", "2", "22.00", "WIDGET", "Widget" });
        }

        [Fact]
        public void ZenCartOrderBecomesASalesOrderForItsCustomer()
        {
            CommonUtilities.GetInstance().EDIClickedItem = "Sales Order";
            using (new Fixtures.DialogCloser())
                new FinancialEntities.ZenCartQuickBooks(0).Parse(ZenCartOrder(), m_CompanyFile);

            XmlDocument stored = Query("SalesOrderQueryRq");
            Assert.Equal("Jane Doe", stored.SelectSingleNode("//SalesOrderRet/CustomerRef/FullName").InnerText);
            Assert.Equal(new[] { "WIDGET" }, Lines(stored, "//SalesOrderLineRet/ItemRef/FullName"));
        }

        [Fact]
        public void ZenCartPartnersOrderIsSetBackToPendingInItsStore()
        {
            // A Zen Cart store with a delivered order 7, and its trading partner as the dialog adds it.
            using (Fixtures.MariaDb db = new Fixtures.MariaDb())
            {
                string store = db.Database + "_store";
                // The store database lives beside the fixture's own database and is dropped in the
                // finally block even when an assertion fails.
                Fixtures.MariaDb.ServerCommand("CREATE DATABASE `" + store + "`");
                try
                {
                    // {0} is replaced with the store database name; order 7 starts at status 3,
                    // which is Delivered.
                    foreach (string sql in new[] {
                        "CREATE TABLE `{0}`.orders (orders_id INT, orders_status INT, last_modified DATETIME)",
                        "CREATE TABLE `{0}`.orders_status (orders_status_id INT, orders_status_name TEXT)",
                        "INSERT INTO `{0}`.orders VALUES (7, 3, NULL)",
                        "INSERT INTO `{0}`.orders_status VALUES (1, 'Pending'), (3, 'Delivered')" })
                        Fixtures.MariaDb.ServerCommand(string.Format(sql, store));
                    // Protocol 8 marks the partner kind; its store connection is spread over
                    // OSCWebStoreUrl as host, OSCDatabase as database and eBayAuthToken as port.
                    DBConnection.MySqlDataAcess.ExecuteNonQuery("INSERT INTO trading_partner_schema (TPName, MailProtocolID, UserName, Password, OSCWebStoreUrl, OSCDatabase, eBayAuthToken) VALUES ('Shop', 8, '"
                        + Fixtures.MariaDb.User + "', '" + Fixtures.MariaDb.Password + "', '" + Fixtures.MariaDb.Server + "', '" + store + "', '" + Fixtures.MariaDb.Port + "')");
                    // The fixture database is new, so the row inserted above is the only trading
                    // partner.
                    string partner = DBConnection.MySqlDataAcess.ExecuteScaler("SELECT TradingPartnerID FROM trading_partner_schema").ToString();

                    // Status 1 is Pending in the store's orders_status table, so the update must
                    // move order 7 from 3 to 1.
                    Assert.True(FinancialEntities.ZenCart.GetInstance().UpdatePendingStatus("7", partner));
                    using (OdbcConnection connection = new OdbcConnection(Fixtures.MariaDb.OdbcConnectionString(store)))
                    {
                        connection.Open();
                        Assert.Equal("1", new OdbcCommand("SELECT orders_status FROM orders WHERE orders_id = 7", connection).ExecuteScalar().ToString());
                    }
                }
                finally
                {
                    Fixtures.MariaDb.ServerCommand("DROP DATABASE `" + store + "`");
                }
            }
        }

        [Fact]
        public void XCartOrderBecomesAnInvoiceForItsCustomer()
        {
            CommonUtilities.GetInstance().EDIClickedItem = "Invoice";
            using (new Fixtures.DialogCloser())
                new FinancialEntities.XCartQuickBooks(0).Parse(XCartOrder(), m_CompanyFile);

            XmlDocument stored = Query("InvoiceQueryRq");
            Assert.Equal("Jane Doe", stored.SelectSingleNode("//InvoiceRet/CustomerRef/FullName").InnerText);
            Assert.Equal(new[] { "WIDGET" }, Lines(stored, "//InvoiceLineRet/ItemRef/FullName"));
        }

        [Fact]
        public void XCartOrderEndsWithItsShippingLine()
        {
            CommonUtilities.GetInstance().EDIClickedItem = "Sales Receipt";
            FinancialEntities.XCartQuickBooks importer = new FinancialEntities.XCartQuickBooks(0);
            importer.ShippingItem = "Shipping";
            using (new Fixtures.DialogCloser())
                importer.Parse(XCartOrder(), m_CompanyFile);

            XmlDocument stored = Query("SalesReceiptQueryRq");
            Assert.Equal(new[] { "WIDGET", "Shipping" }, Lines(stored, "//SalesReceiptLineRet/ItemRef/FullName"));
            Assert.Equal("9.50", stored.SelectSingleNode("//SalesReceiptLineRet[ItemRef/FullName='Shipping']/Amount").InnerText);
        }

        [Fact]
        public void ZenCartOrderEndsWithItsShippingLine()
        {
            CommonUtilities.GetInstance().EDIClickedItem = "Sales Receipt";
            FinancialEntities.ZenCartQuickBooks importer = new FinancialEntities.ZenCartQuickBooks(0);
            importer.ShippingItem = "Shipping";
            using (new Fixtures.DialogCloser())
            {
                importer.Parse(ZenCartOrder(), m_CompanyFile);
                // The second parse uses a colon-separated sub-item name, so the company file ends
                // up with two receipts and both items.
                importer.Parse(ZenCartOrder().Replace("WIDGET", "PARTS:WIDGET"), m_CompanyFile);
            }

            XmlDocument stored = Query("SalesReceiptQueryRq");
            // A sub-item's line names it whole, and the sub-item is made beside the top-level item of its name.
            Assert.Equal(new[] { "WIDGET", "Shipping", "PARTS:WIDGET", "Shipping" }, Lines(stored, "//SalesReceiptLineRet/ItemRef/FullName"));
            // Exactly one item must have the full name PARTS:WIDGET.
            Assert.Single(Lines(Query("ItemQueryRq"), "//ItemQueryRs/*[FullName='PARTS:WIDGET']"));
            // SelectSingleNode returns the first Shipping line, and both receipts charge 9.50.
            Assert.Equal("9.50", stored.SelectSingleNode("//SalesReceiptLineRet[ItemRef/FullName='Shipping']/Amount").InnerText);
        }

        [Fact]
        public void OSCommerceOrderBecomesAMyobInvoiceSaleOfItsLines()
        {
            using (Fixtures.MyobCompany myob = new Fixtures.MyobCompany())
            {
                // Each product of the order becomes its own sale row, with SaleStatus I.
                FinancialEntities.OSCMyob.GetInstance().Parse(OSCommerceOrder());
                Assert.Equal(new[] { "501 WIDGET 2 I", "501 GADGET 1 I" },
                    myob.Rows("SELECT InvoiceNumber, ItemNumber, Quantity, SaleStatus FROM IMPORT_ITEM_SALES"));
            }
        }

        [Fact]
        public void EBayOrderBecomesAMyobInvoiceSale()
        {
            using (Fixtures.MyobCompany myob = new Fixtures.MyobCompany())
            {
                FinancialEntities.MYOB.GetInstance().Parse(EBayOrder());
                Assert.Equal(new[] { "110-1 WIDGET 2 I" },
                    myob.Rows("SELECT InvoiceNumber, ItemNumber, Quantity, SaleStatus FROM IMPORT_ITEM_SALES"));
                // A tax-free item's price ex tax is its whole price.
                FinancialEntities.MYOB.GetInstance().Parse(EBayOrder().Replace("WIDGET", "BOOK"));
                Assert.Equal(30m, Convert.ToDecimal(myob.Rows("SELECT ExTaxPrice FROM IMPORT_ITEM_SALES WHERE ItemNumber = 'BOOK'")[0]));
            }
        }

        [Fact]
        public void EBayOrderBecomesAMyobInvoiceSaleWithItsTotalsAndTax()
        {
            using (Fixtures.MyobCompany myob = new Fixtures.MyobCompany())
            {
                FinancialEntities.MYOB.GetInstance().Parse(EBayOrder());
                // Two items at 20.00 ex tax make 40.00; the 4.00 GST brings this to the 44.00
                // tax-inclusive total.
                Assert.Equal(new[] { "44.00 20.00 40.00 4.00" },
                    myob.Rows("SELECT IncTaxTotal, ExTaxPrice, ExTaxTotal, GSTAmount FROM IMPORT_ITEM_SALES"));
            }
        }
    }
}

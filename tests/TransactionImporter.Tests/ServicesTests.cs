using System;
using System.Data.Odbc;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using TnTWebServiceProduction;
using Xunit;

namespace TransactionImporter.Tests
{
    /// <summary>
    /// The separate service programs and the TnT courier proxy.
    /// </summary>
    [Collection("Program")]
    public class ServicesTests
    {
        [Fact]
        public void TnTProxyCallReachesTheStandIn()
        {
            Stubs.TnT.TnTServer server = new Stubs.TnT.TnTServer("http://127.0.0.1:8088/");
            server.Start();
            // Under mono a web-service proxy made in a domain other than the first one leaves that
            // domain's appSettings empty: the proxy is made in a domain of its own.
            AppDomain domain = AppDomain.CreateDomain("TnT", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(CallStandIn);
            }
            finally
            {
                AppDomain.Unload(domain);
                server.Stop();
            }
        }

        private static void CallStandIn()
        {
            TnTWebService proxy = new TnTWebService();
            // The program sets it through the appSettings key TnTWebServiceUrl.
            proxy.Url = "http://127.0.0.1:8088/ttws-ejb/TTWS";
            proxy.savePendingJob("ServicesTests", new Job());
            Assert.Single(proxy.getPendingJobs("ServicesTests", new Account()));
        }

        [Fact]
        public void MonitorPassStoresANewStoreOrderAsAMessage()
        {
            // A fresh program database from the shipped schema, and an osCommerce store database.
            using (Fixtures.MariaDb database = new Fixtures.MariaDb())
            {
                string name = database.Database;
                string program = database.ConnectionString;
                string server = Fixtures.MariaDb.OdbcConnectionString(null);
                string user = Fixtures.MariaDb.User;
                string password = Fixtures.MariaDb.Password;
                Execute(server, "CREATE DATABASE " + name + "_store");
                Execute(server + "DATABASE=" + name + "_store;",
                    "CREATE TABLE orders (orders_id INT, delivery_name TEXT, delivery_street_address TEXT, delivery_suburb TEXT, delivery_city TEXT, delivery_postcode TEXT, delivery_state TEXT, delivery_country TEXT, customers_telephone TEXT, payment_method TEXT, date_purchased DATETIME, currency TEXT, customers_email_address TEXT, orders_status INT)",
                    "CREATE TABLE orders_products (orders_id INT, products_model TEXT, products_name TEXT, final_price DECIMAL(15,4), products_tax DECIMAL(7,4), products_price DECIMAL(15,4), products_quantity INT)",
                    "CREATE TABLE orders_total (orders_id INT, title TEXT, value DECIMAL(15,4), class TEXT)",
                    "CREATE TABLE order_status (order_status_id INT, order_status_name TEXT)",
                    "INSERT INTO order_status VALUES (1, 'Pending'), (2, 'Processing')",
                    "INSERT INTO orders VALUES (7, 'Ann Lee', '1 High St', '', 'Sydney', '2000', 'NSW', 'Australia', '0299990000', 'Cash', NOW() - INTERVAL 1 MINUTE, 'AUD', 'ann@example.com', 1)",
                    "INSERT INTO orders_products VALUES (7, 'W-1', 'Widget', 10, 0, 10, 2)",
                    "INSERT INTO orders_total VALUES (7, 'Total:', 20, 'ot_total')");
                // The store's trading partner as the trading partner dialog keeps it, fetched an hour ago.
                Execute(program, "INSERT INTO trading_partner_schema (TPName, MailProtocolID, UserName, Password, OSCWebStoreUrl, OSCDatabase, eBayAuthToken, LastUpdatedDate) VALUES ('Shop', 5, '" +
                    user + "', '" + password + "', '127.0.0.1', '" + name + "_store', '3306', NOW() - INTERVAL 1 HOUR)");

                // The timer's first pass picks the osCommerce trading partner, the next one fetches.
                Monitor.OSCommerce service = new Monitor.OSCommerce(program);
                MethodInfo pass = typeof(Monitor.OSCommerce).GetMethod("DoWork", BindingFlags.NonPublic | BindingFlags.Instance);
                pass.Invoke(service, new object[] { null });
                pass.Invoke(service, new object[] { null });

                Assert.Equal("Order 7|10", Scalar(program, "SELECT CONCAT(Subject, '|', Status) FROM message_schema"));
                Assert.StartsWith("OSCommerce|Shop|7\nOSCommerce1|7|Ann Lee|", Scalar(program, "SELECT CAST(AttachFile AS CHAR) FROM mail_attachment"));
                Assert.Equal("2", Scalar(server, "SELECT orders_status FROM " + name + "_store.orders"));
                Execute(server, "DROP DATABASE " + name + "_store");
            }
        }

        [Fact]
        public void MonitorEBayPassStoresTheStandInsNewOrderAsAMessage()
        {
            // The Trading API stand-in at the tests' eBayTradingApiUrl, with an order changed before
            // the partner's last fetch and one changed since.
            Stubs.eBay.eBayServer eBay = new Stubs.eBay.eBayServer("http://127.0.0.1:8089/", "seller-token");
            eBay.AddOrder(new Stubs.eBay.eBayServer.Order { OrderID = "110-1", LastModifiedTime = DateTime.Now.AddHours(-2) });
            Stubs.eBay.eBayServer.Order order = new Stubs.eBay.eBayServer.Order { OrderID = "110-2", BuyerUserID = "annlee", Name = "Ann Lee", Total = 25, LastModifiedTime = DateTime.Now.AddMinutes(-1) };
            order.Lines.Add(new Stubs.eBay.eBayServer.OrderLine { ItemID = "3301", SKU = "W-1", Title = "Widget", QuantityPurchased = 2, TransactionPrice = 10 });
            eBay.AddOrder(order);
            eBay.Start();
            try
            {
                using (Fixtures.MariaDb database = new Fixtures.MariaDb())
                {
                    string program = database.ConnectionString;
                    // The eBay trading partner as the trading partner dialog keeps it, fetched an hour ago.
                    Execute(program, "INSERT INTO trading_partner_schema (TPName, MailProtocolID, eBayAuthToken, LastUpdatedDate) VALUES ('Seller', 4, 'seller-token', NOW() - INTERVAL 1 HOUR)");

                    // The timer's first pass picks the eBay trading partner, the next one fetches.
                    Monitor.eBay service = new Monitor.eBay(program);
                    MethodInfo pass = typeof(Monitor.eBay).GetMethod("DoWork", BindingFlags.NonPublic | BindingFlags.Instance);
                    pass.Invoke(service, new object[] { null });
                    pass.Invoke(service, new object[] { null });

                    Assert.Equal("Order 110-2|10", Scalar(program, "SELECT GROUP_CONCAT(CONCAT(Subject, '|', Status)) FROM message_schema"));
                    string attachment = Scalar(program, "SELECT CAST(AttachFile AS CHAR) FROM mail_attachment");
                    Assert.StartsWith("eBay|Seller|110-2\neBay1|110-2|annlee|110-2|", attachment);
                    Assert.EndsWith("\neBay2|110-2|3301|W-1|Widget|2|10.00\n", attachment);
                }
            }
            finally
            {
                eBay.Stop();
            }
        }

        [Fact]
        public void MessageMonitoringServiceGoesOnAfterAFailedPass()
        {
            // The source leaves the polled folder and the log path empty: every pass fails, and so
            // does its log write. Started as the README says, the service goes on to the next pass
            // (a service that ended would give one). timeout ends the service.
            string exe = new Uri(typeof(MessageMonitoringService.ServiceClass).Assembly.CodeBase).LocalPath;
            string lockFile = Path.Combine(Path.GetTempPath(), "ServicesTests." + Guid.NewGuid().ToString("N") + ".lock");
            ProcessStartInfo start = new ProcessStartInfo("timeout", "-s KILL 10 mono-service --no-daemon -l:" + lockFile + " \"" + exe + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            start.EnvironmentVariables["MONO_OPTIONS"] = "--trace=M:MessageMonitoringService.ServiceClass:DoWork";
            int passes = 0;
            using (Process service = Process.Start(start))
            {
                string line;
                while (passes < 2 && (line = service.StandardOutput.ReadLine()) != null)
                {
                    if (line.Contains("ENTER: MessageMonitoringService.ServiceClass:DoWork"))
                    {
                        passes++;
                    }
                }
            }
            File.Delete(lockFile);
            Assert.Equal(2, passes);
        }

        private static void Execute(string connectionString, params string[] statements)
        {
            using (OdbcConnection connection = new OdbcConnection(connectionString))
            {
                connection.Open();
                foreach (string statement in statements)
                {
                    if (statement.Trim().Length > 0)
                    {
                        new OdbcCommand(statement, connection).ExecuteNonQuery();
                    }
                }
            }
        }

        private static string Scalar(string connectionString, string query)
        {
            using (OdbcConnection connection = new OdbcConnection(connectionString))
            {
                connection.Open();
                return Convert.ToString(new OdbcCommand(query, connection).ExecuteScalar());
            }
        }
    }
}

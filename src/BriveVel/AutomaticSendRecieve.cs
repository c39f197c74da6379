/*
 * Runs one send-and-receive pass as soon as an object is built: each constructor stores its inputs
 * and calls backgroundWorkerSend. That method sends draft mails when the outbound flag allows,
 * reads the mailbox count, then routes by Service: "eBay" goes to backgroundWorkerEbayService,
 * "OsCommerce", "Zen Cart" or "X-Cart" go to backgroundWorkerOsCommerceService, and anything else
 * goes to the POP receive. Fetched orders become pipe-separated attachment text, built by
 * GetEBayOrders or GetStoreOrder through StreamLine. SaveOrder or Save then store that text as an
 * inbound message with one attachment. The store path needs CheckOrderV2 to run first, because it
 * sets osCommerceConnectionString and, when an SSH host is configured, opens the session that
 * GetTotal and GetShippingDetails query through.
 */
#region using directives

using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Data.Odbc;
using System.Net.Sockets;
using System.Text;
using MySql.Data.MySqlClient;
using System.Threading;
using System.Net;
using System.Xml;
using System.Collections.Generic;
using System.Data.SqlClient;
using Tamir.SharpSsh.jsch;

using EDI.Constant;
using EDI.Message;
#endregion

namespace BriveVel
{
    public partial class AutomaticSendRecieve
    {
        #region Member Variables

        /// <summary>
        /// Chooses the branch taken at the end of backgroundWorkerSend; the empty default, kept by
        /// the mail constructor, sends control to the POP receive.
        /// </summary>
        private string Service = string.Empty;

        /// <summary>
        /// Draft message count taken once when the mail constructor runs.
        /// </summary>
        private int m_totalSend;
        /// <summary>
        /// Number of messages on the mail server, read in backgroundWorkerSend;
        /// backgroundWorkerRecieve saves messages 1 through this number, so 0 saves none.
        /// </summary>
        private int m_totalRecieve;
        private string m_connected;

        /// <summary>
        /// Host, user, password and database name come from the store constructor; port and prefix
        /// are filled from the partner row in backgroundWorkerOsCommerceService before any store
        /// query runs.
        /// </summary>
        private string dbHostName = string.Empty;
        /// <summary>
        /// With a tunnel this is the local forwarded port; without one it is the server port, where
        /// empty or "3306" leaves Port out of the connection string.
        /// </summary>
        private string dbPort = string.Empty;
        private string dbUserName = string.Empty;
        private string dbPassword = string.Empty;
        private string dbName = string.Empty;
        /// <summary>
        /// Put, trimmed, in front of every store table name; for example, a prefix of "zen_" makes
        /// the queries read "zen_orders" and "zen_orders_products".
        /// </summary>
        private string dbPrefix = string.Empty;

        /// <summary>
        /// A non-empty host switches every store query to the loopback address through an SSH
        /// forward; an empty host means a direct connection to dbHostName.
        /// </summary>
        private string sshHostName = string.Empty;
        /// <summary>
        /// Not the SSH port itself: CheckOrderV2 connects on port 22 and uses this value as the
        /// remote end of the port forward.
        /// </summary>
        private string sshPortNo = string.Empty;
        private string sshUserName = string.Empty;
        private string sshPassword = string.Empty;

        private string showCount;

        /// <summary>
        /// Mail client used to send drafts and to count, fetch and save incoming mail; only the
        /// mail constructor sets it.
        /// </summary>
        private EDI.Message.Outlook m_outlook;

        /// <summary>
        /// Start of the eBay modification window passed to GetEBayOrders.
        /// </summary>
        private DateTime eBayUpdatedDate;
        private string eBayToken;
        private string eBaytradingPartnerName;
        /// <summary>
        /// "SandBox" unless the eBay constructor receives a non-empty type; GetEBayOrders compares
        /// it against that exact spelling.
        /// </summary>
        private string eBayType = string.Empty;

        /// <summary>
        /// Set by CheckOrderV2 (or CheckOrderV3) to the loopback or direct connection string; the
        /// order and product queries read it afterwards, so the check must run first.
        /// </summary>
        private string osCommerceConnectionString;
        /// <summary>
        /// Exclusive lower bound for date_purchased (or the X-Cart date) in the order query.
        /// </summary>
        private DateTime osCommerceUpdatedDate;
        private string osCommerceTradingPartnerName;

        /// <summary>
        /// Filled only when the mail constructor receives account settings.
        /// </summary>
        DefaultAccountSettings m_accountSettings;
        /// <summary>
        /// Filled only when accountSettings is null and myobAccounts is not.
        /// </summary>
        MYOBEntities.MYOBAccounts m_myobAccounts;
        private string m_growLabel;

        /// <summary>
        /// SSH session opened by CheckOrderV2; GetTotal, GetShippingDetails and CheckOrderV3 ask
        /// isConnected on it, and backgroundWorkerOsCommerceService disconnects it in its finally
        /// block.
        /// </summary>
        private Session session;
        private string host;
        /// <summary>
        /// Factory for the SSH session created in CheckOrderV2.
        /// </summary>
        private JSch jsch = new JSch();
        private int rPort = -1;

        #endregion

        /// <summary>
        /// This is design for the setting up te background worker which will be useful to get 
        /// the mail from the mail servers
        /// </summary>
        /// <param name="outlook"></param>
        /// <param name="connectedSoftware"></param>
        public AutomaticSendRecieve(Outlook outlook, string connectedSoftware, MYOBEntities.MYOBAccounts myobAccounts,
            DefaultAccountSettings accountSettings, string growLabel)
        {
            //Get the count for the draft mails
            m_totalSend = new MessageController().GetDraftMessageCount();
            // Stored as given; no shown method branches on it.
            m_connected = connectedSoftware;
            m_growLabel = growLabel;

            // This DefaultAccountSettings is used for QuickBooks to populate the Default Accounts in QB Form
            if (accountSettings != null)
            {
                // Keeps the result of GetDefaultAccountSettings on the passed object rather than
                // the argument itself; when this branch runs, the MYOB branch is skipped even if
                // myobAccounts is set.
                m_accountSettings = accountSettings.GetDefaultAccountSettings();
            }
            else if (myobAccounts != null)
            {
                // Keeps what GetMYOBAccountsSettings returns on the passed object.
                this.m_myobAccounts = myobAccounts.GetMYOBAccountsSettings();
            }

            //Initialise the outlook
            m_outlook = outlook;

            //Start the background worker
            backgroundWorkerSend();
        }

        /// <summary>
        /// This is design for setting up the background worker which will be useful to get the orders from 
        /// eBay servers
        /// </summary>
        /// <param name="ebay_Service"></param>
        /// <param name="eBay_updatedDate"></param>
        /// <param name="eBay_Token"></param>
        /// <param name="eBay_tradingPartnerName"></param>
        public AutomaticSendRecieve(string ebay_Service, DateTime eBay_updatedDate, string eBay_Token, string eBay_tradingPartnerName,
            string eBayType)
        {
            // The value "eBay" is what routes backgroundWorkerSend to the eBay import; m_outlook
            // stays unset on this path.
            Service = ebay_Service;
            eBayUpdatedDate = eBay_updatedDate;
            eBayToken = eBay_Token;
            eBaytradingPartnerName = eBay_tradingPartnerName;
            // A null or empty type becomes "SandBox", so orders come from the sandbox endpoint
            // unless the eBayTradingApiUrl setting or a different type is given.
            if (string.IsNullOrEmpty(eBayType))
            {
                this.eBayType = "SandBox";
            }
            else
            {
                this.eBayType = eBayType;
            }

            //Start the background worker
            backgroundWorkerSend();
        }


        /// <summary>
        /// This is design for setting up the background worker which will be useful to get the orders from 
        /// osCommerce server
        /// </summary>
        /// <param name="osCommerce_service"></param>
        /// <param name="commerce_UpdatedDate"></param>
        /// <param name="commerce_oscommerceServer"></param>
        /// <param name="os_tradingPartnerName"></param>
        public AutomaticSendRecieve(string osCommerce_service, DateTime commerce_UpdatedDate,
            string commerce_oscommerceServer, string os_userName, string os_password, string os_dbName,
            string os_tradingPartnerName)
        {
            // Only "OsCommerce", "Zen Cart" or "X-Cart" route to the store import; any other value
            // leads this object to the mail receive path.
            Service = osCommerce_service;
            osCommerceUpdatedDate = commerce_UpdatedDate;
            // Server, user, password and database name are used as given, while port, table prefix
            // and SSH settings are read later from the partner row named by os_tradingPartnerName.
            dbHostName = commerce_oscommerceServer;
            dbUserName = os_userName;
            dbPassword = os_password;
            dbName = os_dbName;
            osCommerceTradingPartnerName = os_tradingPartnerName;

            //Start the background worker
            backgroundWorkerSend();
        }


        /// <summary>
        /// This is design for setting up the background worker which will be useful to send mail 
        /// from the running application
        /// </summary>
        private void backgroundWorkerSend()
        {
            //To get the necessary values from the xml config
            CommonUtilities _commonUtilities = CommonUtilities.GetInstance();
            // When the flag is false no drafts go out, but the count and the receive or import
            // step below still run.
            bool outboundFlag = _commonUtilities.IsOutboundFlag;

            // Counts from 1 and rises once per draft sent.
            int index = 1;

            //If the setconfigdata is true then it will allow you to send mail
            if (outboundFlag)
            {

                // A failure on any draft is logged and ends the loop, so later drafts wait for the
                // next pass; receiving still follows.
                try
                {
                    //Delcare dataset which will have all the draft mail
                    DataSet _ds = new MessageController().GetDraftMails();
                    //if not null
                    if (_ds != null && _ds.Tables[0].Rows.Count > 0)
                    {
                        //Iterate through the each mail 
                        //and pass it to outlook to send the mail
                        foreach (DataRow _dr in _ds.Tables[0].Rows)
                        {
                            // Each row of the first table is one draft, and Send receives the
                            // whole row.
                            m_outlook.Send(_dr);
                            index++;
                        }

                    }
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                }
            }

            // m_outlook is set only by the mail constructor, so on the eBay and store paths this
            // call throws, and the empty catch leaves the count at 0.
            try
            {
                // This count bounds the message loop in backgroundWorkerRecieve.
                m_totalRecieve = m_outlook.GetMessageCount();
            }
            catch
            {
                //Suppress the exception
            }
            // Equals is case-sensitive, so a value such as "ebay" or "oscommerce" does not match
            // and falls to the mail receive.
            if (Service.Equals("eBay"))
            {
                // Sends are done before the import, so drafts go out on every pass whatever
                // Service holds.
                backgroundWorkerEbayService();
            }
            else if (Service.Equals("OsCommerce") || Service.Equals("Zen Cart") || Service.Equals("X-Cart"))
            {
                backgroundWorkerOsCommerceService();
            }
            else
            {
                //Start the background worker to recieve the mail
                backgroundWorkerRecieve();
            }


        }

        /// <summary>
        /// This is design for setting up the background worker which will be useful to get the mail from the mail servers
        /// </summary>
        private void backgroundWorkerRecieve()
        {

            // Fetches and saves messages 1 through m_totalRecieve over POP, then disconnects and
            // waits half a second.
            try
            {
                //Initialise the pop client
                Pop3MailClient m_popClient = null;
                // If Connect throws, m_popClient stays null and is still passed to Save and
                // Disconnect below.
                try
                {
                    //Connect to the pop client
                    m_popClient = m_outlook.Connect();
                }
                catch
                {
                    //Ignore the exception
                }
                //Get the mail one by one and save it in the database
                for (int _index = 1; _index <= m_totalRecieve; _index++)
                {

                    // Message numbers are 1-based; with a count of 3 this saves messages 1, 2 and
                    // 3. An exception here jumps to the outer catch, which skips the remaining
                    // messages and Disconnect.
                    m_outlook.Save(m_popClient, _index);
                }
                //Disconnect the pop client
                try
                {

                    // Disconnect failures are ignored, so they never reach the error log.
                    m_outlook.Disconnect(m_popClient);
                }
                catch
                {
                }

            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }

            //Wait for 0.5 sec
            Thread.Sleep(500);

        }

        /// <summary>
        /// Saves each eBay order changed since eBayUpdatedDate to the inbox, its order as the
        /// attachment.
        /// </summary>
        private void backgroundWorkerEbayService()
        {
            // A failure in GetEBayOrders happens before any order is saved, so nothing from this
            // pass is stored.
            try
            {
                // The whole response is fetched and parsed first; the orders are then saved in
                // response order.
                foreach (KeyValuePair<string, StringBuilder> order in GetEBayOrders(eBayToken, eBayType, eBayUpdatedDate, eBaytradingPartnerName))
                {
                    // SaveOrder logs its own insert failures and the next order is still tried,
                    // but a failure in its partner lookup comes here and ends the loop.
                    SaveOrder(order.Value, order.Key, eBaytradingPartnerName);
                }
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Saves each order placed since osCommerceUpdatedDate in the partner's osCommerce, Zen Cart
        /// or X-Cart database (Service names which) to the inbox, its order as the attachment. The partner's row keeps the table prefix
        /// (XSDLocation), the database port (eBayAuthToken) and any SSH tunnel (eBayItemMapping
        /// host, eBayDevId port, eBayCertID user, eBayAppId password).
        /// </summary>
        private void backgroundWorkerOsCommerceService()
        {
            try
            {
                // The partner row comes from the local database over ODBC, using the connection
                // value named MySQLConnectionString.
                OdbcConnection con = new OdbcConnection(TransactionImporter.TransactionImporter.GetConnectionValueFromReg("MySQLConnectionString"));
                OdbcDataAdapter partnerAdapter = new OdbcDataAdapter(SQLQueries.Queries.TPByName, con);
                // A null partner name is sent as an empty string.
                partnerAdapter.SelectCommand.Parameters.AddWithValue("TPName", osCommerceTradingPartnerName ?? string.Empty);
                DataTable partner = new DataTable();
                // Fill opens the closed connection and closes it again after reading.
                partnerAdapter.Fill(partner);
                // With no matching row, prefix, port and SSH fields keep their current values
                // (empty on a new object), which gives a direct connection on the default port
                // with no table prefix.
                if (partner.Rows.Count > 0)
                {
                    // Only the first matching row is used.
                    dbPrefix = partner.Rows[0]["XSDLocation"].ToString();
                    dbPort = partner.Rows[0]["eBayAuthToken"].ToString();
                    sshHostName = partner.Rows[0]["eBayItemMapping"].ToString();
                    sshPortNo = partner.Rows[0]["eBayDevId"].ToString();
                    sshUserName = partner.Rows[0]["eBayCertID"].ToString();
                    sshPassword = partner.Rows[0]["eBayAppId"].ToString();
                }
                // Opens the SSH tunnel when one is set, and sets osCommerceConnectionString.
                if (!CheckOrderV2(dbHostName, dbUserName, dbPassword, dbName))
                {
                    // A false result, whether from a missing orders table or a connection error,
                    // ends the import before any order query; the finally block still closes a
                    // session CheckOrderV2 opened.
                    return;
                }
                // Decides both the query layouts and how shipping and total are obtained.
                bool isXCart = Service.Equals("X-Cart");
                DataTable orders = new DataTable();
                // Each query opens its own connection from osCommerceConnectionString; with a
                // tunnel that goes to the loopback port the session forwards.
                using (MySqlConnection store = new MySqlConnection(osCommerceConnectionString))
                {
                    // The X-Cart query treats date as a Unix timestamp, so the bound value goes
                    // through UNIX_TIMESTAMP and the result back through FROM_UNIXTIME, and its
                    // columns are aliased to the osCommerce names so GetStoreOrder reads both
                    // layouts by the same keys.
                    MySqlDataAdapter orderAdapter = new MySqlDataAdapter(isXCart
                        ? "SELECT orderid AS orders_id, CONCAT(s_firstname, ' ', s_lastname) AS delivery_name, s_address AS delivery_street_address, s_city AS delivery_city, s_zipcode AS delivery_postcode, s_state AS delivery_state, s_country AS delivery_country, phone AS customers_telephone, payment_method, FROM_UNIXTIME(date) AS date_purchased, total, shipping_cost FROM " + dbPrefix.Trim() + "orders WHERE date > UNIX_TIMESTAMP(@from) ORDER BY orderid"
                        : "SELECT orders_id, delivery_name, delivery_street_address, delivery_suburb, delivery_city, delivery_postcode, delivery_state, delivery_country, customers_telephone, payment_method, date_purchased, currency, customers_email_address FROM " + dbPrefix.Trim() + "orders WHERE date_purchased > @from ORDER BY orders_id", store);
                    // The comparison is strict, so an order stamped exactly at
                    // osCommerceUpdatedDate is skipped.
                    orderAdapter.SelectCommand.Parameters.AddWithValue("@from", osCommerceUpdatedDate);
                    orderAdapter.Fill(orders);
                }
                // Orders are handled in id order; each one runs its own product query, and stores
                // other than X-Cart run two more queries for shipping and total.
                foreach (DataRow order in orders.Rows)
                {
                    string orderId = order["orders_id"].ToString();
                    DataTable products = new DataTable();
                    using (MySqlConnection store = new MySqlConnection(osCommerceConnectionString))
                    {
                        MySqlDataAdapter productAdapter = new MySqlDataAdapter(isXCart
                            ? "SELECT productid, productcode, product, price, amount FROM " + dbPrefix.Trim() + "order_details WHERE orderid = @orderId"
                            : "SELECT products_model, products_name, final_price, products_tax, products_price, products_quantity FROM " + dbPrefix.Trim() + "orders_products WHERE orders_id = @orderId", store);
                        // The order id is bound as its string form for both table layouts.
                        productAdapter.SelectCommand.Parameters.AddWithValue("@orderId", orderId);
                        productAdapter.Fill(products);
                    }
                    // X-Cart gets an empty shipping title, with cost and total taken from the
                    // order row; the others read orders_total, where a missing shipping row yields
                    // null, which GetStoreOrder turns into two empty fields.
                    StringBuilder sb = isXCart
                        ? GetStoreOrder(Service, order, products, new string[] { string.Empty, order["shipping_cost"].ToString() }, order["total"].ToString(), osCommerceTradingPartnerName)
                        : GetStoreOrder(Service, order, products, GetShippingDetails(osCommerceConnectionString, 0, orderId), GetTotal(osCommerceConnectionString, 0, orderId), osCommerceTradingPartnerName);
                    // Each order becomes a separate message; Save logs its own insert failures, so
                    // the loop moves on to the next order.
                    Save(sb, orderId, osCommerceTradingPartnerName);
                }
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                // Runs whether the import ended normally, returned early or failed, so the tunnel
                // never outlives this call.
                if (session != null)
                {
                    session.disconnect();
                }
            }
        }

        /// <summary>
        /// Fetches the eBay orders changed since from with the Trading API's GetOrders call. Each
        /// order id comes with its attachment text: a header line, one eBay1 line for the order and
        /// one eBay2 line per item.
        /// </summary>
        public static List<KeyValuePair<string, StringBuilder>> GetEBayOrders(string eBayToken, string eBayType, DateTime from, string tradingPartnerName)
        {
            // The token is XML-escaped, and the window runs from from, converted to UTC, up to
            // now, both with whole seconds and a literal ".000Z"; for instance, 10:00 local time
            // at UTC+2 is sent as 08:00:00.000Z. Only Completed orders where this account is the
            // seller are requested.
            string request = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<GetOrdersRequest xmlns=\"urn:ebay:apis:eBLBaseComponents\">" +
                "<RequesterCredentials><eBayAuthToken>" + System.Security.SecurityElement.Escape(eBayToken) + "</eBayAuthToken></RequesterCredentials>" +
                "<ModTimeFrom>" + from.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'.000Z'", System.Globalization.CultureInfo.InvariantCulture) + "</ModTimeFrom>" +
                "<ModTimeTo>" + DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'.000Z'", System.Globalization.CultureInfo.InvariantCulture) + "</ModTimeTo>" +
                "<OrderRole>Seller</OrderRole><OrderStatus>Completed</OrderStatus></GetOrdersRequest>";
            // ContentLength below is set from these UTF-8 bytes, which can exceed the string
            // length when the text has non-ASCII characters.
            byte[] body = Encoding.UTF8.GetBytes(request);
            // The appSettings key eBayTradingApiUrl names the Trading API endpoint; without it the
            // eBay type picks eBay's sandbox or production host.
            string url = System.Configuration.ConfigurationManager.AppSettings["eBayTradingApiUrl"];
            // Any non-empty setting overrides the eBay type entirely.
            if (string.IsNullOrEmpty(url))
            {
                // Only the exact value "SandBox" selects the sandbox host; any other type uses
                // production.
                url = eBayType.Equals("SandBox") ? "https://api.sandbox.ebay.com/ws/api.dll" : "https://api.ebay.com/ws/api.dll";
            }
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.Method = "POST";
            webRequest.ContentType = "text/xml";
            webRequest.ContentLength = body.Length;
            // The call name, compatibility level and site id are sent as headers, not in the body.
            webRequest.Headers.Add("X-EBAY-API-COMPATIBILITY-LEVEL: 551");
            webRequest.Headers.Add("X-EBAY-API-CALL-NAME: GetOrders");
            webRequest.Headers.Add("X-EBAY-API-SITEID: 0");
            // Timeout is in milliseconds, so 15 seconds for getting the request stream and the
            // response.
            webRequest.Timeout = 15000;
            using (Stream requestStream = webRequest.GetRequestStream())
            {
                requestStream.Write(body, 0, body.Length);
            }
            XmlDocument response = new XmlDocument();
            // A non-success HTTP status makes GetResponse throw a WebException, which reaches the
            // caller along with any XML load error.
            using (WebResponse webResponse = webRequest.GetResponse())
            {
                response.Load(webResponse.GetResponseStream());
            }
            // Response elements are in the eBay namespace, so every XPath below uses the prefix e
            // bound here; an unprefixed path would match nothing.
            XmlNamespaceManager ns = new XmlNamespaceManager(response.NameTable);
            ns.AddNamespace("e", "urn:ebay:apis:eBLBaseComponents");
            List<KeyValuePair<string, StringBuilder>> orders = new List<KeyValuePair<string, StringBuilder>>();
            // Only orders under OrderArray are read, so an error response without one returns an
            // empty list instead of throwing.
            foreach (XmlNode order in response.SelectNodes("//e:OrderArray/e:Order", ns))
            {
                string orderId = NodeText(order, "e:OrderID", ns);
                // A missing ShippingAddress gives null, which NodeText turns into empty address
                // fields.
                XmlNode address = order.SelectSingleNode("e:ShippingAddress", ns);
                StringBuilder sb = new StringBuilder();
                // Header line such as "eBay|Shop|12345-67890", followed by a line break.
                sb.Append("eBay|" + tradingPartnerName + "|" + orderId + "\n");
                // The order id appears in both the second and fourth fields; positions are fixed,
                // so adding or moving a field shifts every later one.
                sb.Append(StreamLine(new string[] { "eBay1", orderId, NodeText(order, "e:BuyerUserID", ns), orderId,
                    NodeText(order, "e:PaidTime", ns), NodeText(order, "e:ShippedTime", ns),
                    NodeText(address, "e:Name", ns), NodeText(address, "e:Phone", ns), NodeText(address, "e:Street1", ns), NodeText(address, "e:Street2", ns),
                    NodeText(address, "e:CityName", ns), NodeText(address, "e:StateOrProvince", ns), NodeText(address, "e:PostalCode", ns), NodeText(address, "e:Country", ns),
                    NodeText(order, "e:CheckoutStatus/e:PaymentMethod", ns), NodeText(order, "e:Subtotal", ns), NodeText(order, "e:Total", ns), NodeText(order, "e:AmountPaid", ns),
                    NodeText(order, "e:ShippingServiceSelected/e:ShippingServiceCost", ns), NodeText(order, "e:ShippingServiceSelected/e:ShippingService", ns),
                    NodeText(order, "e:CreatedTime", ns), NodeText(order, "e:AdjustmentAmount", ns) }));
                // Each transaction becomes one eBay2 line under its order.
                foreach (XmlNode transaction in order.SelectNodes("e:TransactionArray/e:Transaction", ns))
                {
                    string itemId = NodeText(transaction, "e:Item/e:ItemID", ns);
                    string sku = NodeText(transaction, "e:Item/e:SKU", ns);
                    // When the item has no SKU the item id also fills the SKU field, so that field
                    // is empty only if the item id is.
                    sb.Append(StreamLine(new string[] { "eBay2", orderId, itemId, sku == string.Empty ? itemId : sku,
                        NodeText(transaction, "e:Item/e:Title", ns), NodeText(transaction, "e:QuantityPurchased", ns), NodeText(transaction, "e:TransactionPrice", ns) }));
                }
                // The list keeps response order, and a repeated order id gives a repeated entry.
                orders.Add(new KeyValuePair<string, StringBuilder>(orderId, sb));
            }
            return orders;
        }

        /// <summary>
        /// Attachment text of one osCommerce order: a header line, one OSCommerce1 line for the
        /// order (a row of the orders table) and one OSCommerce2 line per row of orders_products.
        /// shipping holds the shipping title and cost; a null one leaves both empty.
        /// </summary>
        public static StringBuilder GetOSCommerceOrder(DataRow order, DataTable products, string[] shipping, string total, string tradingPartnerName)
        {
            // Fixes the service to "OsCommerce", so the OSCommerce line layout is written whatever
            // store the row came from.
            return GetStoreOrder("OsCommerce", order, products, shipping, total, tradingPartnerName);
        }

        /// <summary>
        /// Attachment text of one order of an osCommerce, Zen Cart or X-Cart store (service names
        /// which), in the layout that store's importer reads: a header line, one line for the order
        /// and one per product.
        /// </summary>
        private static StringBuilder GetStoreOrder(string service, DataRow order, DataTable products, string[] shipping, string total, string tradingPartnerName)
        {
            // A missing shipping row is replaced here so the shipping[0] and shipping[1] reads
            // below can't fail.
            if (shipping == null)
            {
                shipping = new string[] { string.Empty, string.Empty };
            }
            // order must carry orders_id and date_purchased columns; the X-Cart query aliases its
            // columns to these names.
            string orderId = order["orders_id"].ToString();
            // Reformatted as year-month-day with a 24-hour clock; a DBNull date makes
            // Convert.ToDateTime throw.
            string date = Convert.ToDateTime(order["date_purchased"]).ToString("yyyy-MM-dd HH:mm:ss");
            StringBuilder sb = new StringBuilder();
            if (service.Equals("X-Cart"))
            {
                sb.Append("XCart|" + tradingPartnerName + "|" + orderId + "\n");
                // XCart1 carries only the shipping cost (shipping[1]) and has no suburb, currency
                // or email fields.
                sb.Append(StreamLine(new string[] { "XCart1", orderId, order["delivery_name"].ToString(), order["delivery_street_address"].ToString(),
                    order["delivery_city"].ToString(), order["delivery_postcode"].ToString(), order["delivery_state"].ToString(), order["delivery_country"].ToString(),
                    order["customers_telephone"].ToString(), order["payment_method"].ToString(), date, total, shipping[1] }));
                foreach (DataRow product in products.Rows)
                {
                    // Product fields follow the X-Cart order_details columns: id, amount, price,
                    // code, then name.
                    sb.Append(StreamLine(new string[] { "XCart2", orderId, product["productid"].ToString(), product["amount"].ToString(),
                        product["price"].ToString(), product["productcode"].ToString(), product["product"].ToString() }));
                }
                return sb;
            }
            // Any service other than X-Cart or Zen Cart, including "eBay", gets the OSCommerce
            // layout.
            string kind = service.Equals("Zen Cart") ? "ZenCart" : "OSCommerce";
            sb.Append(kind + "|" + tradingPartnerName + "|" + orderId + "\n");
            // Shipping cost comes before the shipping title, then total, currency and email; for
            // shipping {"Flat Rate", "5.00"} the line holds 5.00 and then Flat Rate.
            sb.Append(StreamLine(new string[] { kind + "1", orderId, order["delivery_name"].ToString(), order["delivery_street_address"].ToString(),
                order["delivery_suburb"].ToString(), order["delivery_city"].ToString(), order["delivery_postcode"].ToString(), order["delivery_state"].ToString(),
                order["delivery_country"].ToString(), order["customers_telephone"].ToString(), order["payment_method"].ToString(),
                date, shipping[1], shipping[0], total, order["currency"].ToString(), order["customers_email_address"].ToString() }));
            foreach (DataRow product in products.Rows)
            {
                if (kind == "ZenCart")
                {
                    // The line total is final_price × products_quantity in decimal; for example,
                    // 2.50 × 4 gives 10.00. A DBNull in either column makes the conversion throw
                    // and ends the import.
                    sb.Append(StreamLine(new string[] { "ZenCart2", orderId, product["products_price"].ToString(), product["products_model"].ToString(),
                        product["final_price"].ToString(), (Convert.ToDecimal(product["final_price"]) * Convert.ToDecimal(product["products_quantity"])).ToString(),
                        product["products_tax"].ToString(), product["products_quantity"].ToString(), product["products_name"].ToString() }));
                }
                else
                {
                    // Same values as ZenCart2 in a different order: model, name, final price, tax,
                    // price, quantity, then the computed line total.
                    sb.Append(StreamLine(new string[] { "OSCommerce2", orderId, product["products_model"].ToString(), product["products_name"].ToString(),
                        product["final_price"].ToString(), product["products_tax"].ToString(), product["products_price"].ToString(), product["products_quantity"].ToString(),
                        (Convert.ToDecimal(product["final_price"]) * Convert.ToDecimal(product["products_quantity"])).ToString() }));
                }
            }
            return sb;
        }

        /// <summary>
        /// Joins the fields with "|" into one attachment line; a "|" or line break inside a field
        /// becomes a space.
        /// </summary>
        public static string StreamLine(string[] fields)
        {
            // The array passed in is changed in place, so the caller's values are cleaned as well.
            for (int i = 0; i < fields.Length; i++)
            {
                // Replacing instead of escaping keeps each record on one line with a fixed field
                // count; "A|B" becomes "A B", and null becomes empty.
                fields[i] = (fields[i] ?? string.Empty).Replace("|", " ").Replace("\r", " ").Replace("\n", " ");
            }
            // Every line ends with a line break, the last one too; an empty array gives just the
            // break.
            return string.Join("|", fields) + "\n";
        }

        /// <summary>
        /// Text of the node at path below node, or an empty string when there is none.
        /// </summary>
        private static string NodeText(XmlNode node, string path, XmlNamespaceManager ns)
        {
            // A null node, such as an absent ShippingAddress, is allowed and gives empty text;
            // InnerText joins all descendant text.
            XmlNode child = node == null ? null : node.SelectSingleNode(path, ns);
            return child == null ? string.Empty : child.InnerText;
        }

#region EBay Methods

        //To save the response directly in the outbox
        private void SaveOrder(StringBuilder sb, string orderId, string tradingPartnerName)
        {
            //Get the connection string
            OdbcConnection con = new OdbcConnection();
            // Same local database used for the partner lookup in
            // backgroundWorkerOsCommerceService.
            con.ConnectionString = TransactionImporter.TransactionImporter.GetConnectionValueFromReg("MySQLConnectionString");
            OdbcCommand cmdTradingPartner = new OdbcCommand();
            cmdTradingPartner.Connection = con;
            // With several rows for one name the last one read wins; with none the id stays empty.
            cmdTradingPartner.CommandText = "SELECT TradingPartnerID FROM trading_partner_schema WHERE TPName=?";
            cmdTradingPartner.Parameters.AddWithValue("TPName", tradingPartnerName ?? string.Empty);
            // This lookup runs outside the try below, so its failures reach the caller instead of
            // the error log.
            con.Open();
            OdbcDataReader odbcDatareader = cmdTradingPartner.ExecuteReader();

            // Holds the TradingPartnerID read below; it is written into the message insert, the
            // MessageID search and the final update.
            String TradingPartnerName = string.Empty;

            //While reader reads the row
            while (odbcDatareader.Read())
            {
                //Reading the TradingPartnerID
                TradingPartnerName = odbcDatareader[0].ToString();
            }
            odbcDatareader.Close();
            cmdTradingPartner.Dispose();
            con.Close();

            MemoryStream m1 = null;
            // (char)32 is a space, so the result has two spaces after the prefix, for example
            // "eBay  Shop 12345".
            string attachName = "eBay " + (char)32 + tradingPartnerName + (char)32 + orderId;
            try
            {

                //Inserting the order to message_schema
                con.Open();
                string ss = sb.ToString();
                // ASCII encoding replaces every non-ASCII character, such as an accented buyer
                // name, with "?" in the stored attachment.
                byte[] str = System.Text.Encoding.ASCII.GetBytes(ss);

                m1 = new MemoryStream(str);
                // The reader only turns the bytes back into an array of the same length for the
                // parameter.
                BinaryReader br = new BinaryReader(m1);



                // One timestamp, to the second, is written as MessageDate and then reused to find
                // the new row and to set LastUpdatedDate.
                string strdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                // Bound later as the second placeholder of the attachment insert.
                OdbcParameter param = new OdbcParameter("parameterName", br.ReadBytes((int)m1.Length));

                string strMessageSql = string.Empty;

                // Status '3', ReadFlag 0 and MailProtocolID '4' are fixed here; Save writes '5'
                // instead, so MailProtocolID is what tells eBay messages from store ones.
                strMessageSql = "INSERT INTO message_schema (MessageDate,Status,FromAddress,Subject,ReadFlag,TradingPartnerID,MailProtocolID) VALUES ('" + strdate + "','3',?,?,0," + TradingPartnerName + ",'4'"
                      + ")";
                cmdTradingPartner.Connection = con;
                cmdTradingPartner.CommandText = strMessageSql;
                cmdTradingPartner.Parameters.Clear();
                // ODBC placeholders are positional, so parameters must be added in column order,
                // FromAddress then Subject; their names are ignored.
                cmdTradingPartner.Parameters.AddWithValue("FromAddress", tradingPartnerName ?? string.Empty);
                cmdTradingPartner.Parameters.AddWithValue("Subject", "Order " + orderId);
                cmdTradingPartner.ExecuteNonQuery();
                cmdTradingPartner.Dispose();
                con.Close();

                //Getting the MessageID from the message_schema
                OdbcCommand cmd4 = new OdbcCommand();
                con.Open();
                cmd4.Connection = con;
                // The new row is found by date, subject and partner id; MAX picks the highest id
                // when several match, as with two saves of one order in the same second.
                cmd4.CommandText = "SELECT MAX(MessageID) FROM message_schema WHERE MessageDate=? AND Subject=? AND TradingPartnerID=?";
                cmd4.Parameters.AddWithValue("MessageDate", strdate);
                cmd4.Parameters.AddWithValue("Subject", "Order " + orderId);
                cmd4.Parameters.AddWithValue("TradingPartnerID", TradingPartnerName);
                object val3 = cmd4.ExecuteScalar();
                cmd4.Dispose();
                con.Close();

                //Inserting into the mail attachment
                String insertAttachmentSQL = string.Empty;
                if (val3 != null)
                {

                    // The found id links the attachment to its message; name and bytes fill the
                    // two placeholders in that order.
                    insertAttachmentSQL = "INSERT INTO mail_attachment (MessageID,AttachName,AttachFile,Status) VALUES (" + val3.ToString() + ",?,?,'3')";
                }

                OdbcCommand cmdAttachment = new OdbcCommand();
                con.Open();
                cmdAttachment.Connection = con;
                cmdAttachment.CommandText = insertAttachmentSQL;
                cmdAttachment.Parameters.AddWithValue("AttachName", attachName);
                cmdAttachment.Parameters.Add(param);
                cmdAttachment.ExecuteNonQuery();
                con.Close();

                br.Close();
                m1.Close();

                // The partner's LastUpdatedDate is set to this save time after every order.
                String strUpdateLastImportedDate = " UPDATE trading_partner_schema SET LastUpdatedDate = '" + strdate + "' WHERE TradingPartnerID =" + TradingPartnerName + "";
                OdbcCommand cmdLastImportedDate = new OdbcCommand();
                cmdLastImportedDate.Connection = con;
                con.Open();
                cmdLastImportedDate.CommandText = strUpdateLastImportedDate;
                cmdLastImportedDate.ExecuteNonQuery();
                cmdLastImportedDate.Dispose();
                con.Close();

            }
            catch (Exception exception)
            {
                // Failures after the lookup are logged and swallowed, so the caller goes on to the
                // next order.
                CommonUtilities.WriteErrorLog(exception.Message.ToString());
                CommonUtilities.WriteErrorLog(exception.StackTrace.ToString());
            }
        }

#endregion

#region OsCommerce Methods

#region Method for getting total value

        /// <summary>
        /// Getting total value of an order from database
        /// </summary>
        /// <param name="connectionString">mysql database connection string</param>
        /// <param name="version">number of database tables</param>
        /// <param name="orderID">query with this id to get total</param>
        /// <returns>total</returns>
        /// <accessibility>public</accessibility>
        public string GetTotal(string connectionString, int version, string orderID)
        {
            // With an SSH host the query goes through the tunnel; otherwise it goes straight to
            // dbHostName, and the connectionString argument is replaced.
            string total = string.Empty;
            if (!string.IsNullOrEmpty(sshHostName))
            {

                try
                {
                    // Needs the session CheckOrderV2 opened; when it is not connected, total stays
                    // empty.
                    if (session.isConnected() == true)
                    {
                        try
                        {
                            MySqlConnection mySqlConnection = new MySqlConnection();
                            MySqlCommand mySqlCommand = new MySqlCommand();

                            // Loopback plus dbPort is the local end of the forward set up in
                            // CheckOrderV2.
                            mySqlConnection.ConnectionString = "Server=" + System.Net.IPAddress.Loopback + ";Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout =30;";
                            mySqlConnection.Open();

                            mySqlCommand = new MySqlCommand();
                            mySqlCommand.Connection = mySqlConnection;

                            //Query to get totalvalue
                            string commandText = string.Empty;
                            // Reads the orders_total row of class 'ot_total' for this order; only
                            // the first row's value is used.
                            commandText = "SELECT value FROM " + dbPrefix.Trim() + "orders_total WHERE orders_id =@orderId AND class='ot_total'";
                            mySqlCommand.CommandText = commandText;
                            mySqlCommand.Parameters.AddWithValue("@orderId", orderID);
                            MySqlDataAdapter comDataAdapter = new MySqlDataAdapter(mySqlCommand);

                            DataSet totalinfo = new DataSet();
                            comDataAdapter.Fill(totalinfo);

                            // With no row the tunnel path returns null while the direct path
                            // returns string.Empty; either one ends up as an empty total field
                            // after StreamLine.
                            if (totalinfo == null)
                            {
                                return null;
                            }

                            if (totalinfo.Tables[0].Rows.Count == 0)
                            {
                                return null;
                            }

                            total = totalinfo.Tables[0].Rows[0][0].ToString();
                            mySqlCommand.Dispose();
                            mySqlConnection.Close();


                        }
                        catch (SocketException e)
                        {
                            // A socket error closes the whole tunnel, so later GetTotal and
                            // GetShippingDetails calls in this import find it disconnected and
                            // yield empty fields.
                            CommonUtilities.WriteErrorLog("Connection timeout for the OSCommerce.Please try again.\n" + e.Message);
                            session.disconnect();
                        }
                        catch (Exception ex)
                        {
                            CommonUtilities.WriteErrorLog(ex.Message);
                        }
                    }
                }
                catch
                {
                    //suppress exception
                }

            }
            else
            {


                //Select The OrderID
                MySqlConnection mySqlConn = new MySqlConnection();
                // An empty port or "3306" leaves Port out so the connector's default applies; any
                // other value is written as given.
                if (dbPort == string.Empty || dbPort == "3306")
                {
                    connectionString = "Server=" + dbHostName + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                }
                else
                {
                    connectionString = "Server=" + dbHostName + ";Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                }
                mySqlConn.ConnectionString = connectionString;
                MySqlCommand mysqlcmd = new MySqlCommand();
                mysqlcmd.Connection = mySqlConn;

                string ssql = string.Empty;

                //Query to get totalvalue
                ssql = "SELECT value FROM " + dbPrefix.Trim() + "orders_total WHERE orders_id =@orderId AND class='ot_total'";
                mysqlcmd.CommandText = ssql;
                mysqlcmd.Parameters.AddWithValue("@orderId", orderID);

                // Fill would open the connection itself; opening it here keeps it open until the
                // Close below.
                mySqlConn.Open();
                MySqlDataAdapter ad = new MySqlDataAdapter(mysqlcmd);

                DataSet totalinfo = new DataSet();
                ad.Fill(totalinfo);

                mysqlcmd.Dispose();
                mySqlConn.Close();

                if (totalinfo == null)
                {
                    return string.Empty;
                }

                if (totalinfo.Tables[0].Rows.Count == 0)
                {
                    return string.Empty;
                }

                // The value is taken as text, so its decimal format is whatever the connector
                // gives.
                total = totalinfo.Tables[0].Rows[0][0].ToString();

            }

            return total;

        }

        #endregion

#region Method to check whether the OSCommerce is in oscommerce_orders or orders table

        /// <summary>
        /// Check whether the OSCommerce is in oscommerce_orders or orders table
        /// </summary>
        public bool CheckOrderV2(string oscServer, string userName, string password, string databaseName)
        {
            //For the latest version of OSC with separate tables

            try
            {

                // With an SSH host this opens the session and the port forward, then checks for
                // the orders table through them; otherwise it checks over a direct connection.
                // Either way it sets osCommerceConnectionString before returning true.
                MySqlConnection mySqlCon = new MySqlConnection();
                MySqlCommand mySqlCommand = new MySqlCommand();

                if (!string.IsNullOrEmpty(sshHostName))
                {
                    // SSH always goes to port 22; sshPortNo is used only as the remote port of the
                    // forward.
                    int port = 22; //SSH Port      
                    try
                    {
                        session = jsch.getSession(sshUserName, sshHostName, port);
                        session.setHost(sshHostName);
                        session.setPassword(sshPassword);
                        // MyUserInfo answers the session's prompts; the password itself comes from
                        // setPassword above.
                        UserInfo ui = new AutomaticSendRecieve.MyUserInfo();
                        session.setUserInfo(ui);
                        session.connect();
                        // Forwards local port dbPort to dbHostName:sshPortNo as seen from the SSH
                        // server; for example, dbPort 3307 with sshPortNo 3306 makes loopback:3307
                        // reach the remote database. An empty or non-numeric port makes
                        // Convert.ToInt32 throw, which the catch below logs before returning
                        // false.
                        session.setPortForwardingL(Convert.ToInt32(dbPort), dbHostName, Convert.ToInt32(sshPortNo));

                        if (session.isConnected() == true)
                        {
                            try
                            {
                                MySqlConnection mySqlCon1 = new MySqlConnection();
                                MySqlCommand mySqlCommand1 = new MySqlCommand();

                                mySqlCon1.ConnectionString = "Server=" + System.Net.IPAddress.Loopback + ";Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";


                                if (mySqlCon1.State != ConnectionState.Open)
                                {
                                    mySqlCon1.Open();
                                }

                                mySqlCommand1 = new MySqlCommand();
                                mySqlCommand1.Connection = mySqlCon1;

                                // Saved so the import's later queries reuse the tunnel address.
                                osCommerceConnectionString = mySqlCon1.ConnectionString;

                                // Lists the tables of dbName so the loop can look for the prefixed
                                // orders table.
                                mySqlCommand1.CommandText = "SHOW TABLES IN " + dbName + "";


                                MySqlDataReader mySqlDataReader = mySqlCommand1.ExecuteReader();


                                // Starts true and turns false on each table that doesn't match
                                // until a match breaks out, so a database with no tables at all
                                // still returns true.
                                bool tableFound1 = true;

                                while (mySqlDataReader.Read())
                                {

                                    // Only the table name is lower-cased, so a match needs a
                                    // lower-case prefix.
                                    if ((mySqlDataReader[0].ToString()).ToLower() == dbPrefix.Trim() + "orders")
                                    {
                                        tableFound1 = true;
                                        break;
                                    }
                                    tableFound1 = false;
                                }

                                mySqlDataReader.Close();
                                mySqlCommand1.Dispose();


                                if (mySqlCon1.State != ConnectionState.Closed)
                                {
                                    mySqlCon1.Close();
                                }

                                return tableFound1;

                            }
                            catch (SocketException ioe)
                            {
                                // A socket error while querying closes the tunnel and reports the
                                // store as unusable.
                                CommonUtilities.WriteErrorLog("Connection timeout for the OSCommerce.Please try again.");
                                session.disconnect();
                                return false;
                            }
                            catch
                            {
                                //Suppress exception
                            }
                        }
                    }
                    catch (SocketException exSocketEx)
                    {
                        // A failure while opening the session or the forward is logged, the
                        // session closed and false returned, which stops the import.
                        CommonUtilities.WriteErrorLog(exSocketEx.Message + exSocketEx.StackTrace);
                        session.disconnect();
                        return false;
                    }
                    catch (Exception exEx)
                    {
                        CommonUtilities.WriteErrorLog(exEx.Message + exEx.StackTrace);
                        session.disconnect();
                        return false;

                    }

                }
                else
                {
                    // Direct path: same check, using the host and port the partner row and
                    // constructor supplied.
                    mySqlCon = new MySqlConnection();
                    string connectStr = string.Empty;
                    if (dbPort == string.Empty || dbPort == "3306")
                    {
                        connectStr = "Server=" + dbHostName + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                    }
                    else
                    {
                        connectStr = "Server=" + dbHostName + ";Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                    }
                    mySqlCon.ConnectionString = connectStr;
                    mySqlCommand = new MySqlCommand();
                    mySqlCommand.Connection = mySqlCon;

                    // Saved before opening, so it is set even when the open or query below fails.
                    osCommerceConnectionString = connectStr;

                    // The caller passes dbName as databaseName, so this lists the same database
                    // the connection uses.
                    mySqlCommand.CommandText = "SHOW TABLES IN " + databaseName + "";
                    mySqlCon.Open();

                    MySqlDataReader mySqlDataReader = mySqlCommand.ExecuteReader();
                    bool tableFound = true;
                    while (mySqlDataReader.Read())
                    {
                        //If found the extra table then it is oscommerce_table else normal osc
                        if ((mySqlDataReader[0].ToString()).ToLower() == dbPrefix.Trim() + "orders")
                        {
                            tableFound = true;
                            break;
                        }
                        tableFound = false;
                    }
                    mySqlDataReader.Close();
                    mySqlCommand.Dispose();
                    mySqlCon.Close();
                    return tableFound;
                }

            }
            catch (Exception ex)
            {
                // Any failure on the direct path returns false, and the import stops.
                CommonUtilities.WriteErrorLog(ex.Message.ToString());
                CommonUtilities.WriteErrorLog(ex.StackTrace.ToString());
                //Return false for making the method as always return value
                return false;
            }
            //Return false for making the method as alsways return value
            return false;
        }
        /// <summary>
        /// Check whether the OSCommerce is in oscommerce_orders or orders table
        /// </summary>
        public bool CheckOrderV3(string oscServer, string userName, string password, string databaseName)
        {
            //For the latest version of OSC with separate tables
            try
            {

                // Same check as CheckOrderV2 but for a prefixed osc_orders table, and it never
                // opens a session: the tunnel path needs one already connected.
                MySqlConnection mySqlCon = new MySqlConnection();
                MySqlCommand mySqlCommand = new MySqlCommand();

                if (!string.IsNullOrEmpty(sshHostName))
                {
                    MySqlConnection mySqlCon1 = new MySqlConnection();
                    MySqlCommand mySqlCommand1 = new MySqlCommand();

                    // A null session throws here; the generic catch below logs it and returns
                    // false.
                    if (session.isConnected() == true)
                    {
                        try
                        {
                            mySqlCon1.ConnectionString = "Server=" + System.Net.IPAddress.Loopback + ";Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";


                            if (mySqlCon1.State != ConnectionState.Open)
                            {
                                mySqlCon1.Open();
                            }

                            mySqlCommand1 = new MySqlCommand();
                            mySqlCommand1.Connection = mySqlCon1;
                            osCommerceConnectionString = mySqlCon1.ConnectionString;

                            mySqlCommand1.CommandText = "SHOW TABLES IN " + dbName + "";


                            MySqlDataReader mySqlDataReader = mySqlCommand1.ExecuteReader();


                            bool tableFound1 = true;

                            while (mySqlDataReader.Read())
                            {

                                // Looks for the prefix followed by "osc_orders" instead of
                                // "orders".
                                if ((mySqlDataReader[0].ToString()).ToLower() == dbPrefix.Trim() + "osc_orders")
                                {
                                    tableFound1 = true;
                                    break;
                                }
                                tableFound1 = false;
                            }

                            mySqlDataReader.Close();
                            mySqlCommand1.Dispose();
                            if (mySqlCon1.State != ConnectionState.Closed)
                            {
                                mySqlCon1.Close();
                            }

                            return tableFound1;
                        }
                        catch (SocketException ioe)
                        {
                            CommonUtilities.WriteErrorLog("Connection timeout for the OSCommerce.Please try again.\n" + ioe.Message);
                            session.disconnect();
                            return false;
                        }
                        catch
                        {
                            //Suppress exception
                        }
                    }

                }
                else
                {
                    mySqlCon = new MySqlConnection();

                    string connectStr = string.Empty;
                    if (dbPort == string.Empty || dbPort == "3306")
                    {
                        connectStr = "Server=" + dbHostName + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                    }
                    else
                    {
                        connectStr = "Server=" + dbHostName + ";Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                    }

                    mySqlCon.ConnectionString = connectStr;
                    mySqlCommand = new MySqlCommand();
                    mySqlCommand.Connection = mySqlCon;
                    osCommerceConnectionString = connectStr;
                    mySqlCommand.CommandText = "SHOW TABLES IN " + dbName + "";
                    mySqlCon.Open();

                    MySqlDataReader mySqlDataReader = mySqlCommand.ExecuteReader();
                    bool tableFound = true;
                    while (mySqlDataReader.Read())
                    {

                        if ((mySqlDataReader[0].ToString()).ToLower() == dbPrefix.Trim() + "osc_orders")
                        {
                            tableFound = true;
                            break;
                        }
                        tableFound = false;
                    }
                    mySqlDataReader.Close();
                    mySqlCommand.Dispose();
                    mySqlCon.Close();
                    return tableFound;
                }

            }
            catch (SocketException ioe)
            {
                // A socket error outside the inner try is logged and falls through to the final
                // return false.
                CommonUtilities.WriteErrorLog("Test Connection Failed.Please enter the correct details & try again.");
                session.disconnect();

            }
            catch (Exception ex)
            {
                // The null check allows the case where no session was ever opened.
                CommonUtilities.WriteErrorLog("Test Connection Failed.Please enter the correct details & try again.");
                if (session != null)
                {
                    session.disconnect();
                }
                CommonUtilities.WriteErrorLog(ex.Message.ToString());
                CommonUtilities.WriteErrorLog(ex.StackTrace.ToString());
                return false;



            }
            //Return false for making the method as alsways return value
            return false;
        }
        #endregion

        #region Method for getting shipping details

        /// <summary>
        /// Getting shipping details from osCommerce table
        /// </summary>
        /// <param name="connectionString">mysql database connection string</param>
        /// <param name="version">number of database tables</param>
        /// <param name="orderID">query with this id to get shipping details</param>
        /// <returns>shipping and shipping cost</returns>
        /// <accessibility>public</accessibility>
        public string[] GetShippingDetails(string connectionString, int version, string orderID)
        {
            // Slot 0 gets the shipping title and slot 1 its value; on the tunnel path a missing or
            // dropped session returns this array with both slots null.
            string[] shipping = new string[2];

            if (!string.IsNullOrEmpty(sshHostName))
            {
                try
                {
                    // Needs the session CheckOrderV2 opened.
                    if (session.isConnected() == true)
                    {
                        try
                        {
                            MySqlConnection mySqlConnection = new MySqlConnection();
                            MySqlCommand mySqlCommand = new MySqlCommand();

                            mySqlConnection.ConnectionString = "Server=" + System.Net.IPAddress.Loopback + ";Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";

                            if (mySqlConnection.State != ConnectionState.Open)
                            {
                                mySqlConnection.Open();
                            }

                            mySqlCommand = new MySqlCommand();
                            mySqlCommand.Connection = mySqlConnection;

                            //Query to get the value for total,subtotal &shipping from the osc order_total
                            string commandText = string.Empty;
                            // Reads the orders_total row of class 'ot_shipping'; only the first
                            // row is used.
                            commandText = "SELECT title,value FROM " + dbPrefix.Trim() + "orders_total WHERE orders_id =@orderId AND class='ot_shipping'";

                            mySqlCommand.CommandText = commandText;
                            mySqlCommand.Parameters.AddWithValue("@orderId", orderID);
                            MySqlDataAdapter comDataAdapter = new MySqlDataAdapter(mySqlCommand);

                            DataSet totalinfo = new DataSet();
                            comDataAdapter.Fill(totalinfo);

                            if (totalinfo == null)
                            {
                                return null;
                            }

                            // No shipping row returns null on both paths; GetStoreOrder then
                            // writes empty shipping fields.
                            if (totalinfo.Tables[0].Rows.Count == 0)
                            {
                                return null;
                            }

                            shipping[0] = totalinfo.Tables[0].Rows[0][0].ToString();
                            shipping[1] = totalinfo.Tables[0].Rows[0][1].ToString();
                            mySqlCommand.Dispose();
                            if (mySqlConnection.State != ConnectionState.Closed)
                            {
                                mySqlConnection.Close();
                            }
                        }
                        catch (SocketException ioe)
                        {
                            CommonUtilities.WriteErrorLog("Connection timeout for the OSCommerce.Please try again.\n" + ioe.Message);
                            // Closing the session here makes later calls in this import skip the
                            // tunnel query.
                            session.disconnect();
                        }
                        catch
                        {
                            //Suppress exception
                        }
                    }
                }
                catch
                {
                    //Suppress exception
                }
            }
            else
            {
                // Unlike GetTotal, the direct path uses the connectionString argument as given;
                // the import passes osCommerceConnectionString as set by CheckOrderV2.
                MySqlConnection mySqlConn = new MySqlConnection();
                mySqlConn.ConnectionString = connectionString;
                MySqlCommand mysqlcmd = new MySqlCommand();
                mysqlcmd.Connection = mySqlConn;

                //Select The OrderID
                string ssql = string.Empty;

                //Query to get the value for total,subtotal &shipping from the osc order_total
                ssql = "SELECT title,value FROM " + dbPrefix.Trim() + "orders_total WHERE orders_id =@orderId AND class='ot_shipping'";

                mysqlcmd.CommandText = ssql;
                mysqlcmd.Parameters.AddWithValue("@orderId", orderID);
                mySqlConn.Open();
                MySqlDataAdapter ad = new MySqlDataAdapter(mysqlcmd);

                DataSet totalinfo = new DataSet();
                ad.Fill(totalinfo);


                mysqlcmd.Dispose();
                mySqlConn.Close();

                if (totalinfo == null)
                {
                    return null;
                }

                if (totalinfo.Tables[0].Rows.Count == 0)
                {
                    return null;
                }

                shipping[0] = totalinfo.Tables[0].Rows[0][0].ToString();
                shipping[1] = totalinfo.Tables[0].Rows[0][1].ToString();
            }

            return shipping;

        }

        /// <summary>
        /// Prompt handler set on the session in CheckOrderV2: every prompt is answered true and the
        /// passphrase is null.
        /// </summary>
        public class MyUserInfo : UserInfo
        {
            private String passwd;

            public String getPassword() { return passwd; }

            public bool promptYesNo(String str)
            {
                // Returning true accepts every yes/no question the session raises, host key
                // questions included.
                return true;
            }

            /// <summary>
            /// Null means no key passphrase is offered.
            /// </summary>
            public String getPassphrase() { return null; }

            public bool promptPassphrase(String message)
            {
                return true;
            }

            public bool promptPassword(String message)
            {

                return true;
            }

            public void showMessage(String message)
            {

            }
        }




        #endregion

        //To save the response directly in the outbox
        private void Save(StringBuilder respData, string orderId, string tradingPartnerName)
        {
            //Get the connection string
            OdbcConnection con = new OdbcConnection();
            // Same steps as SaveOrder for store orders: look up the partner id, insert the
            // message, find its id, insert the attachment, then set LastUpdatedDate.
            con.ConnectionString = TransactionImporter.TransactionImporter.GetConnectionValueFromReg("MySQLConnectionString");
            OdbcCommand cmdTradingPartner = new OdbcCommand();
            cmdTradingPartner.Connection = con;
            cmdTradingPartner.CommandText = @"SELECT TradingPartnerID FROM trading_partner_schema WHERE TPName=?";
            cmdTradingPartner.Parameters.AddWithValue("TPName", tradingPartnerName ?? string.Empty);
            // Runs outside the try, so a failed lookup reaches backgroundWorkerOsCommerceService's
            // catch and ends the import.
            con.Open();
            OdbcDataReader odbcDatareader = cmdTradingPartner.ExecuteReader();

            String TradingPartnerName = string.Empty;

            //While reader reads the row
            while (odbcDatareader.Read())
            {
                //Reading the TradingPartnerID
                TradingPartnerName = odbcDatareader[0].ToString();
            }
            odbcDatareader.Close();
            cmdTradingPartner.Dispose();
            con.Close();

            MemoryStream m1 = null;
            // Starts with "OSCommerce" for every store, X-Cart and Zen Cart included; the (char)32
            // spaces give two spaces after that word.
            string attachName = "OSCommerce " + (char)32 + tradingPartnerName + (char)32 + orderId;
            try
            {

                //Inserting the order to message_schema
                con.Open();
                string ss = respData.ToString();
                // Non-ASCII characters, such as accented customer names, are stored as "?".
                byte[] str = System.Text.Encoding.ASCII.GetBytes(ss);

                m1 = new MemoryStream(str);
                BinaryReader br = new BinaryReader(m1);



                string strdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                OdbcParameter param = new OdbcParameter("parameterName", br.ReadBytes((int)m1.Length));

                
                string strMessageSql = string.Empty;

                // Identical to the eBay insert except MailProtocolID '5', which marks these
                // messages as store orders.
                strMessageSql = "INSERT INTO message_schema (MessageDate,Status,FromAddress,Subject,ReadFlag,TradingPartnerID,MailProtocolID) VALUES ('" + strdate + "','3',?,?,0," + TradingPartnerName + ",'5'" 
                      + ")";
                cmdTradingPartner.Connection = con;
                cmdTradingPartner.CommandText = strMessageSql;
                cmdTradingPartner.Parameters.Clear();
                cmdTradingPartner.Parameters.AddWithValue("FromAddress", tradingPartnerName ?? string.Empty);
                cmdTradingPartner.Parameters.AddWithValue("Subject", "Order " + orderId);
                cmdTradingPartner.ExecuteNonQuery();
                cmdTradingPartner.Dispose();
                con.Close();

                //Getting the MessageID from the message_schema
                OdbcCommand cmd4 = new OdbcCommand();
                con.Open();
                cmd4.Connection = con;
                // MAX picks the newest of rows sharing date, subject and partner id.
                cmd4.CommandText = "SELECT MAX(MessageID) FROM message_schema WHERE MessageDate=? AND Subject=? AND TradingPartnerID=?";
                cmd4.Parameters.AddWithValue("MessageDate", strdate);
                cmd4.Parameters.AddWithValue("Subject", "Order " + orderId);
                cmd4.Parameters.AddWithValue("TradingPartnerID", TradingPartnerName);
                object val3 = cmd4.ExecuteScalar();
                cmd4.Dispose();
                con.Close();

                //Inserting into the mail attachment
                String insertAttachmentSQL = string.Empty;
                if (val3 != null)
                {

                    insertAttachmentSQL = "INSERT INTO mail_attachment (MessageID,AttachName,AttachFile,Status) VALUES (" + val3.ToString() + ",?,?,'3')";
                }

                OdbcCommand cmdAttachment = new OdbcCommand();
                con.Open();
                cmdAttachment.Connection = con;
                cmdAttachment.CommandText = insertAttachmentSQL;
                cmdAttachment.Parameters.AddWithValue("AttachName", attachName);
                cmdAttachment.Parameters.Add(param);
                cmdAttachment.ExecuteNonQuery();
                con.Close();

                br.Close();
                m1.Close();

                // Moves the partner's LastUpdatedDate to this save time after each order.
                String strUpdateLastImportedDate = " UPDATE trading_partner_schema SET LastUpdatedDate = '" + strdate + "' WHERE TradingPartnerID =" + TradingPartnerName + "";
                OdbcCommand cmdLastImportedDate = new OdbcCommand();
                cmdLastImportedDate.Connection = con;
                con.Open();
                cmdLastImportedDate.CommandText = strUpdateLastImportedDate;
                cmdLastImportedDate.ExecuteNonQuery();
                cmdLastImportedDate.Dispose();
                con.Close();

            }
            catch (Exception exception)
            {
                CommonUtilities.WriteErrorLog(exception.Message.ToString());
                CommonUtilities.WriteErrorLog(exception.StackTrace.ToString());
            }
        }



#endregion
    }
}

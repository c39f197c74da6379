/*
 * Each pass reads the store settings from the program's own trading partner row, connects to that
 * partner's osCommerce MySQL database, directly or through an SSH session that CheckOrderV2 opens,
 * and formats the new orders. The SSH session is closed before the orders are stored with
 * SaveOrder. tpID and mailID carry over between passes, and the db and ssh fields are overwritten
 * on every pass.
 */
using System;
using System.Data;
using System.Text;
using MySql.Data.MySqlClient;

namespace Monitor
{
    public partial class OSCommerce
    {
        /// <summary>
        /// Makes the service over the program's own database, given by its ODBC connection string.
        /// </summary>
        public OSCommerce(string connection)
            : this()
        {
            // Both Find and Read use this string, so it must be set before the first pass.
            connectionString = connection;
        }

        /// <summary>
        /// One pass: stores each order placed in the partner's osCommerce database since
        /// lastUpdatedDate as a message whose attachment is a header line, one OSCommerce1 line for
        /// the order and one OSCommerce2 line per product. The first pass only picks the osCommerce
        /// trading partner; each pass reads that partner's store settings anew.
        /// </summary>
        private void GetOrderByTradingPartner(DateTime lastUpdatedDate)
        {
            // If Find returns empty strings because no osCommerce partner exists, tpID stays empty
            // and the next pass looks again.
            if (tpID == string.Empty)
            {
                string[] partnerIDs = TradingPartnerReader.Find(connectionString, "OSCommerce");
                tpID = partnerIDs[0];
                mailID = partnerIDs[1];
                return;
            }
            // A partner deleted after it was picked gives no row, so every later pass does nothing
            // until the service restarts.
            DataTable partner = TradingPartnerReader.Read(connectionString, tpID);
            if (partner.Rows.Count == 0)
            {
                return;
            }
            DataRow row = partner.Rows[0];
            string tradingPartnerName = row["TPName"].ToString();
            dbHostName = row["OSCWebStoreUrl"].ToString();
            dbUserName = row["UserName"].ToString();
            dbPassword = row["Password"].ToString();
            // A password containing a semicolon is quoted so the connection string built below
            // does not split at it.
            if (dbPassword.Contains(";"))
            {
                dbPassword = "'" + dbPassword + "'";
            }
            dbName = row["OSCDatabase"].ToString();
            dbPrefix = row["XSDLocation"].ToString();
            dbPort = row["eBayAuthToken"].ToString();
            sshHostName = row["eBayItemMapping"].ToString();
            sshPortNo = row["eBayDevId"].ToString();
            sshUserName = row["eBayCertID"].ToString();
            sshPassword = row["eBayAppId"].ToString();
            if (sshPassword.Contains(";"))
            {
                sshPassword = "'" + sshPassword + "'";
            }

            // Opens the SSH session when an SSH host is set.
            if (!CheckOrderV2())
            {
                return;
            }
            StringBuilder[] orders;
            string[] orderIds;
            try
            {
                // With an SSH host set, the store is reached at localhost on dbPort; otherwise it
                // is reached at dbHostName with no port given.
                string storeConnection = "Server=" + (string.IsNullOrEmpty(sshHostName) ? dbHostName : "localhost;Port=" + dbPort) + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                // Without SSH, a port such as "3307" is added as "Server=host;Port=3307;", while
                // an empty port or "3306" keeps the plain form.
                if (string.IsNullOrEmpty(sshHostName) && dbPort != string.Empty && dbPort != "3306")
                {
                    storeConnection = "Server=" + dbHostName + ";Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                }
                DataTable orderTable = new DataTable();
                // The trimmed prefix is put in front of each table name, and the date goes in as a
                // parameter.
                MySqlDataAdapter orderAdapter = new MySqlDataAdapter("SELECT orders_id, delivery_name, delivery_street_address, delivery_suburb, delivery_city, delivery_postcode, delivery_state, delivery_country, customers_telephone, payment_method, date_purchased, currency, customers_email_address FROM " + dbPrefix.Trim() + "orders WHERE date_purchased > @from ORDER BY orders_id", storeConnection);
                orderAdapter.SelectCommand.Parameters.AddWithValue("@from", lastUpdatedDate);
                orderAdapter.Fill(orderTable);
                // With no new orders both arrays are empty, so nothing is saved.
                orders = new StringBuilder[orderTable.Rows.Count];
                orderIds = new string[orderTable.Rows.Count];
                for (int i = 0; i < orderTable.Rows.Count; i++)
                {
                    orderIds[i] = orderTable.Rows[i]["orders_id"].ToString();
                    DataTable products = new DataTable();
                    MySqlDataAdapter productAdapter = new MySqlDataAdapter("SELECT products_model, products_name, final_price, products_tax, products_price, products_quantity FROM " + dbPrefix.Trim() + "orders_products WHERE orders_id = @orderID", storeConnection);
                    productAdapter.SelectCommand.Parameters.AddWithValue("@orderID", orderIds[i]);
                    productAdapter.Fill(products);
                    orders[i] = BriveVel.AutomaticSendRecieve.GetOSCommerceOrder(orderTable.Rows[i], products, GetShippingDetails(2, orderIds[i]), GetTotal(2, orderIds[i]), tradingPartnerName);
                }
            }
            finally
            {
                // SaveOrder opens its own session to mark each order as being processed.
                if (session != null && session.isConnected())
                {
                    session.disconnect();
                }
            }
            // Saving starts only after every order has been read, so a failed read rethrows after
            // the disconnect and saves none of this pass's orders.
            for (int i = 0; i < orders.Length; i++)
            {
                SaveOrder(orders[i], orderIds[i], tradingPartnerName);
            }
        }
    }
}

/*
 * Connects to an osCommerce store's MySQL database, either directly or through an SSH tunnel, to
 * check that the store's orders table exists, read an order's shipping and total lines, and record
 * shipped or pending status changes. UpdateStatus and UpdatePendingStatus load one trading
 * partner's connection row into instance fields. They then call a status-lookup helper, which may
 * open the shared SSH session, and an update helper that reuses that session, and they disconnect
 * it at the end. The check methods take explicit connection arguments, log their failures and
 * return false. A private Save writes a response as a message with an attachment through an ODBC
 * connection whose string comes from TransactionImporter.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using System.Data.Odbc;
using MySql.Data.MySqlClient;
using Telerik.WinControls.UI;
using BriveVel;
using System.Windows.Forms;
using Tamir.SharpSsh;
using Tamir.SharpSsh.jsch;
namespace FinancialEntities
{
    /// <summary>
    /// An instance carries connection state between calls, so the private helpers depend on fields
    /// and a session set earlier in the same public call. GetInstance hands out one shared
    /// instance, while the public constructor still allows separate ones.
    /// </summary>
    public class OSCommerce : General
    {
        /// <summary>
        /// Backing stores for the WebStoreUrl, UserName, Password and DatabaseName properties; the
        /// methods below take their connection details from arguments or the trading-partner row
        /// instead.
        /// </summary>
        private string oscWebStoreUrl, oscUserName, oscPassword, databaseName;
        DateTime lastUpdated;
        /// <summary>
        /// Receives the most recent MySQL connection string built by the check methods and by the
        /// direct, non-SSH branches of the status helpers; each such call overwrites it.
        /// </summary>
        string osCommerceConnectionString;
        /// <summary>
        /// Created on the first GetInstance call and returned by every later one.
        /// </summary>
        private static OSCommerce m_OSCommerce = null;
        /// <summary>
        /// SSH session opened by GetMaxStatusID, GetStatusID or CheckOrderV2Test. The update
        /// helpers only test isConnected on it, so it must have been opened earlier in the same
        /// UpdateStatus or UpdatePendingStatus call, and those two methods disconnect it.
        /// </summary>
        private Session session;
        #region Properties
        public string WebStoreUrl
        {
            get { return oscWebStoreUrl; }
            set { oscWebStoreUrl = value; }
        }
        public string UserName
        {
            get { return oscUserName; }
            set { oscUserName = value; }
        }
        public string Password
        {
            get { return oscPassword; }
            set { oscPassword = value; }
        }
        public string DatabaseName
        {
            get { return databaseName; }
            set { databaseName = value; }
        }
        public DateTime LastUpdated
        {
            get { return lastUpdated; }
            set { lastUpdated = value; }
        }
        #endregion
        /// <summary>
        /// Per-partner settings filled by UpdateStatus and UpdatePendingStatus and read by the
        /// private helpers. dbPort doubles as the local end of the SSH forward, and sshPortNo is
        /// the remote database port the tunnel reaches, while the SSH port itself is fixed at 22.
        /// dbPrefix is also read by CheckOrderV2, where it is still empty until a status call has
        /// set it.
        /// </summary>
        private string dbHostName = String.Empty, dbPort = String.Empty,
                      dbUserName = String.Empty, dbPassword = String.Empty,
                      dbPrefix = String.Empty, dbName = String.Empty,
                      sshHostName = String.Empty, sshPortNo = String.Empty,
                      sshUserName = String.Empty, sshPassword = String.Empty;

        // Object for the SSH class
        JSch jsch = new JSch();
        #region Constructors
        public OSCommerce()
        {
        }
        /// <summary>
        /// Because one object is returned to all callers, its connection fields and session are
        /// shared by everyone who uses GetInstance.
        /// </summary>
        public static OSCommerce GetInstance()
        {
            if (m_OSCommerce == null)
            {
                m_OSCommerce = new OSCommerce();
            }
            return m_OSCommerce;
        }
        #endregion
        /// <summary>
        /// Tests whether a MySQL connection opens with the given details and returns true only if
        /// Open succeeds; nothing is queried. Errors are logged and reported as false rather than
        /// thrown.
        /// </summary>
        public bool CheckConnection(string oscServer, string userName, string password, string databaseName, string port)
        {
            MySqlConnection myConnection = new MySqlConnection();
            // Assigning ConnectionString makes the driver parse it, so a malformed key or value
            // shows up here as an ArgumentException before any network work.
            try
            {
                // The Port key is left out when the port is empty or the MySQL default 3306, so
                // the driver default applies; any other value, for example "3307", is written as
                // Port=3307. Both forms set a 30-second connection timeout.
                if (port == string.Empty || port == "3306")
                {
                    myConnection.ConnectionString = "Server=" + oscServer + ";User id=" + userName + ";Pwd=" + password + ";Database=" + databaseName + ";Connection Timeout = 30;";
                }
                else
                { myConnection.ConnectionString = "Server=" + oscServer + ";Port=" + port + @";User id=" + userName + ";Pwd=" + password + ";Database="
 + databaseName + ";Connection Timeout = 30;"; }
            }
            catch (ArgumentException myException)
            {
                CommonUtilities.WriteErrorLog(myException.Message);

                return false;
            }
            try
            {
                // Any failure to reach or log in to the server ends in this catch and is logged
                // with its stack trace.
                myConnection.Open();
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return false;
            }
            // The connection is only a probe, so it is closed right after a successful Open.
            myConnection.Close();
            return true;
        }

        /// <summary>
        /// Opens the database and lists its tables, returning true when one is named dbPrefix plus
        /// "orders". dbPrefix is the instance field, so the match depends on the prefix loaded by
        /// an earlier UpdateStatus or UpdatePendingStatus call; while it is empty the table looked
        /// for is plain "orders". Every exception, including open and query failures, is logged and
        /// becomes false.
        /// </summary>
        public Boolean CheckOrderV2(string oscServer, string userName, string password, string databaseName, string port)
        {
            try
            {
                MySqlConnection myConnection = new MySqlConnection();
                string oscConnectionString = string.Empty;
                if (port == string.Empty || port == "3306")
                {
                    oscConnectionString = "Server=" + oscServer + ";Database=" + databaseName + ";User Id=" + userName + ";Pwd=" + password + ";";
                }
                else
                { oscConnectionString = "Server=" + oscServer + ";Port=" + port + ";Database=" + databaseName + ";User Id=" + userName + ";Pwd=" + password
 + ";"; }
                try
                {
                    myConnection.ConnectionString = oscConnectionString;
                }
                catch (Exception sqlex)
                {
                    CommonUtilities.WriteErrorLog(sqlex.Message);
                    return false;
                }
                MySqlCommand myCommand = new MySqlCommand();
                myCommand.Connection = myConnection;
                // The string is stored before the open is attempted, so it is kept even when the
                // connection then fails.
                osCommerceConnectionString = oscConnectionString;
                // The database name is wrapped in backticks and any backtick inside it is doubled,
                // so a name like my`db becomes `my``db` and cannot close the identifier early.
                myCommand.CommandText = "SHOW TABLES IN `" + databaseName.Replace("`", "``") + "`"; //SHOW TABLES IN "database_name"
                myConnection.Open();
                MySqlDataReader myData = myCommand.ExecuteReader();
                // status starts true and becomes false on each non-matching row until a match
                // breaks the loop. If the listing has no rows the loop never runs and the method
                // returns true; otherwise the result is whether a match was found.
                bool status = true;

                while (myData.Read())
                {
                    // Only the table name is lowercased, while the trimmed prefix is compared as
                    // stored. A prefix of " shop_ " looks for "shop_orders", and a prefix that
                    // contains capitals never matches.
                    if (myData[0].ToString().ToLower() == dbPrefix.Trim() + "orders")
                    {
                        status = true;
                        break;
                    }
                    else { status = false; }
                }
                myData.Close();
                myCommand.Dispose();
                myConnection.Close();
                return status;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Runs the same listing as CheckOrderV2, but searches for the fixed name osc_orders
        /// without the dbPrefix field. That matches the osc_ tables that GetShippingDetails and
        /// GetTotal query for any version other than 2.
        /// </summary>
        public bool CheckOrderV3(string oscServer, string userName, string password, string databaseName, string port)
        {
            try
            {
                MySqlConnection myConnection = new MySqlConnection();
                string oscConnectionString = string.Empty;
                if (port == string.Empty || port == "3306")
                {
                    oscConnectionString = "Server=" + oscServer + ";Database=" + databaseName + ";User Id=" + userName + ";Pwd=" + password + ";";
                }
                else
                { oscConnectionString = "Server=" + oscServer + ";Port=" + port + ";Database=" + databaseName + ";User Id=" + userName + ";Pwd=" + password
 + ";"; }
                try
                {
                    myConnection.ConnectionString = oscConnectionString;
                }
                catch (Exception sqlex)
                {
                    CommonUtilities.WriteErrorLog(sqlex.Message);
                    return false;
                }
                MySqlCommand myCommand = new MySqlCommand();
                myCommand.Connection = myConnection;
                osCommerceConnectionString = oscConnectionString;
                myCommand.CommandText = "SHOW TABLES IN `" + databaseName.Replace("`", "``") + "`"; //SHOW TABLES IN "database_name"
                myConnection.Open();
                MySqlDataReader myData = myCommand.ExecuteReader();
                // As in CheckOrderV2, an empty table list leaves status true.
                bool status = true;

                while (myData.Read())
                {
                    if (myData[0].ToString().ToLower() == "osc_orders")
                    {
                        status = true;
                        break;
                    }
                    else { status = false; }
                }
                myData.Close();
                myCommand.Dispose();
                myConnection.Close();
                return status;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Reads the ot_shipping line of an order's totals and returns its title and value as a
        /// two-element array. An invalid connection string yields the preallocated array with both
        /// entries null, and no matching row yields null. Open and fill failures are not caught
        /// here and reach the caller.
        /// </summary>
        public string[] GetShippingDetails(string connectionString, int version, string orderID)
        {
            string[] shippingDetails = new string[2];
            MySqlConnection myConnection = new MySqlConnection();
            try
            {
                myConnection.ConnectionString = connectionString;
            }
            catch (Exception sqlex)
            {
                CommonUtilities.WriteErrorLog(sqlex.Message);
                return shippingDetails;
            }

            MySqlCommand myCommand = new MySqlCommand();
            myCommand.Connection = myConnection;

            string sql = string.Empty;

            // Only the value 2 picks the unprefixed orders_total table; 1, 3 or 0 all take the
            // osc_orders_total branch.
            if (version == 2)
            {
                sql = "SELECT title,value FROM orders_total WHERE orders_id =@orderID AND class='ot_shipping'";
            }
            else
            {
                sql = "SELECT title,value FROM osc_orders_total WHERE orders_id =@orderID AND class='ot_shipping'";
            }

            myCommand.CommandText = sql;
            // The order ID is bound as a parameter rather than concatenated, so its text never
            // becomes part of the SQL.
            myCommand.Parameters.AddWithValue("@orderID", orderID);
            myConnection.Open();
            // The adapter runs the command when Fill is called. The connection is already open, so
            // Fill leaves it open and the Close below ends it.
            MySqlDataAdapter myAdapter = new MySqlDataAdapter(myCommand);
            DataSet myDS = new DataSet();

            myAdapter.Fill(myDS);
            myCommand.Dispose();
            myConnection.Close();

            if (myDS == null)
            {
                return null;
            }
            else
            {
                // No shipping line for the order gives null, unlike the connection-string failure
                // above, which returns the array with null entries.
                if (myDS.Tables[0].Rows.Count == 0)
                {
                    return null;
                }
            }


            // Column 0 is title and column 1 is value, in the SELECT order. Only the first row is
            // used when the order has several shipping lines.
            shippingDetails[0] = myDS.Tables[0].Rows[0][0].ToString();
            shippingDetails[1] = myDS.Tables[0].Rows[0][1].ToString();
            return shippingDetails;
        }

        /// <summary>
        /// Reads the ot_total value for an order from the same pair of tables as
        /// GetShippingDetails, chosen by version in the same way. It returns the value as text, or
        /// an empty string when the connection string is rejected or no total row exists. Open and
        /// fill failures propagate to the caller.
        /// </summary>
        public string GetTotal(string connectionString, int version, string orderID)
        {
            string total = string.Empty;
            MySqlConnection myConnection = new MySqlConnection();
            try
            {
                myConnection.ConnectionString = connectionString;
            }
            catch (Exception sqlex)
            {
                CommonUtilities.WriteErrorLog(sqlex.Message);
                return total;
            }

            MySqlCommand myCommand = new MySqlCommand();
            myCommand.Connection = myConnection;

            string sql = string.Empty;

            if (version == 2)
            {
                sql = "SELECT value FROM orders_total WHERE orders_id =@orderID AND class='ot_total'";
            }
            else
            {
                sql = "SELECT value FROM osc_orders_total WHERE orders_id =@orderID AND class='ot_total'";
            }

            myCommand.CommandText = sql;
            myCommand.Parameters.AddWithValue("@orderID", orderID);
            myConnection.Open();
            MySqlDataAdapter myAdapter = new MySqlDataAdapter(myCommand);
            DataSet myDS = new DataSet();

            myAdapter.Fill(myDS);
            myCommand.Dispose();
            myConnection.Close();

            if (myDS == null)
            {
                return string.Empty;
            }
            else
            {
                if (myDS.Tables[0].Rows.Count == 0)
                {
                    return string.Empty;
                }
            }


            // Only the first ot_total row is read, and it is converted to text with ToString.
            total = myDS.Tables[0].Rows[0][0].ToString();
            return total;
        }


        /// <summary>
        /// Stores a response body as a message with an attachment over ODBC. The steps run in
        /// order: look up the trading partner's ID by name, insert a message_schema row, take the
        /// highest MessageID as that row's ID, insert the body as a mail_attachment under it, then
        /// stamp the partner's LastUpdatedDate. Failures after the lookup are logged and swallowed,
        /// so steps finished before the failure stay written.
        /// </summary>
        private void Save(StringBuilder respData, string orderId, string tradingPartnerName)
        {
            OdbcConnection myConnection = new OdbcConnection();
            try
            {
                // The connection string comes from TransactionImporter's stored settings. If
                // assigning it throws, the method logs and returns before touching any table.
                myConnection.ConnectionString = TransactionImporter.TransactionImporter.GetConnectionValueFromReg("MySQLConnectionString");
            }
            catch (Exception connex)
            {
                CommonUtilities.WriteErrorLog(connex.Message);
                return;
            }

            OdbcCommand myCommand = new OdbcCommand();
            myCommand.Connection = myConnection;

            // The name is bound to an ODBC positional ? parameter, with null replaced by an empty
            // string. If several partners share the name, the loop keeps the ID from the last row
            // read. If none matches, tradingPartnerID stays empty and is still used in the
            // statements below.
            myCommand.CommandText = "SELECT TradingPartnerID FROM trading_partner_schema WHERE TPName=?";
            myCommand.Parameters.AddWithValue("TPName", tradingPartnerName ?? string.Empty);

            myConnection.Open();
            OdbcDataReader myReaderTradingPartner = myCommand.ExecuteReader();
            string tradingPartnerID = string.Empty;
            while (myReaderTradingPartner.Read())
            {
                tradingPartnerID = myReaderTradingPartner[0].ToString();
            }
            myReaderTradingPartner.Close();
            myCommand.Dispose();
            myConnection.Close();

            MemoryStream myMemoryStream = null;
            // The attachment name is "OSCommerce", two spaces, the partner name, a space and the
            // order ID; partner X with order 1042 gives "OSCommerce  X 1042".
            string attachmentName = "OSCommerce" + "  " + tradingPartnerName + " " + orderId;

            try
            {
                // The connection closed after the lookup is reopened here, and each block below
                // opens it, runs one command and closes it again.
                myConnection.Open();
                string sXML = respData.ToString();
                // The text is encoded as ASCII, so any character outside that range is stored as a
                // question mark. The stream and BinaryReader only pass the same bytes on to the
                // parameter.
                byte[] byteArray = Encoding.ASCII.GetBytes(sXML);
                myMemoryStream = new MemoryStream(byteArray);
                BinaryReader br = new BinaryReader(myMemoryStream);
                // One local timestamp, formatted yyyy-MM-dd HH:mm:ss, is used both as the message
                // date and as the partner's LastUpdatedDate, so the two match.
                string date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                OdbcParameter odbcParamBinary = new OdbcParameter("parameterName", br.ReadBytes((int)myMemoryStream.Length));
                //Adding the the response to the mail_box_table
                string mailBoxInsertSql = "INSERT INTO message_schema (MessageDate,Status,FromAddress,Subject,ReadFlag,TradingPartnerID,MailProtocolID) VALUES (?,'10',?,?,0,?,'5')";
                myCommand.Connection = myConnection;
                myCommand.CommandText = mailBoxInsertSql;
                // The lookup's TPName parameter is cleared first because ODBC binds ? placeholders
                // by position, and a leftover entry would shift the four values below.
                myCommand.Parameters.Clear();
                myCommand.Parameters.AddWithValue("MessageDate", date);
                myCommand.Parameters.AddWithValue("FromAddress", tradingPartnerName ?? string.Empty);
                myCommand.Parameters.AddWithValue("Subject", "Order " + orderId);
                myCommand.Parameters.AddWithValue("TradingPartnerID", tradingPartnerID);
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
                myConnection.Close();

                OdbcCommand myCommandMessageID = new OdbcCommand();
                myConnection.Open();
                myCommandMessageID.Connection = myConnection;
                // The new message's ID is taken as the largest MessageID in the table, read on a
                // fresh command right after the insert.
                myCommandMessageID.CommandText = "SELECT MAX(MessageID) FROM message_schema";
                Object returnValue = myCommandMessageID.ExecuteScalar();
                myCommandMessageID.Dispose();
                myConnection.Close();

                string mailAttachmentInsertSql = string.Empty;

                if (returnValue != null)
                {
                    // The message ID is concatenated into the statement text, while the attachment
                    // name and bytes fill the two ? placeholders in that order.
                    mailAttachmentInsertSql = "INSERT INTO mail_attachment (MessageID,AttachName,AttachFile,Status) VALUES (" + returnValue.ToString() + ",?,?,'10')";
                }

                OdbcCommand myCommandAttachment = new OdbcCommand();
                myConnection.Open();
                myCommandAttachment.Connection = myConnection;
                myCommandAttachment.CommandText = mailAttachmentInsertSql;
                myCommandAttachment.Parameters.AddWithValue("AttachName", attachmentName);
                // The binary parameter built earlier from the response bytes fills the second ?,
                // the AttachFile column.
                myCommandAttachment.Parameters.Add(odbcParamBinary);
                myCommandAttachment.ExecuteNonQuery();
                myConnection.Close();

                br.Close();
                myMemoryStream.Close();

                // Marks the partner as updated with the same timestamp given to the message.
                string sqlTradingPartner = " UPDATE trading_partner_schema SET LastUpdatedDate = ? WHERE TradingPartnerID = ?";

                OdbcCommand myCommandUpdate = new OdbcCommand();
                myCommandUpdate.Connection = myConnection;
                myConnection.Open();
                myCommandUpdate.CommandText = sqlTradingPartner;
                myCommandUpdate.Parameters.AddWithValue("LastUpdatedDate", date);
                myCommandUpdate.Parameters.AddWithValue("TradingPartnerID", tradingPartnerID);
                myCommandUpdate.ExecuteNonQuery();
                myCommandUpdate.Dispose();
                myConnection.Close();
            }
            catch (Exception ex)
            {
                // Exceptions from any step after the lookup are only logged here; Save returns
                // nothing, so the caller is not told.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }

        }
        /// <summary>
        /// Updating the order status as 'Shipped' - 3
        /// </summary>
        public bool UpdateStatus(string orderID, string tradingPartnerID, DateTime ShippedTime,string consignmentNote)
        {
            // The instance may be shared, so these resets are needed. Without clearing
            // sshHostName, a partner with no SSH settings would take the tunnel path with the
            // previous partner's host. Without clearing session, the final disconnect could act on
            // a session left from an earlier call.
            session = null;
            bool status = false;
            sshHostName = String.Empty;
            // The caller's note is wrapped in a fixed sentence; a note "AB123" becomes text ending
            // in "Consignment note AB123.", and the helpers escape and store that whole sentence.
            consignmentNote = "Shipped via Allied Express Consignment note " + consignmentNote + ".";
            // The partner ID is formatted into the TPWithOSCommerce query, and only the first row
            // of the first table is read below.
            DataSet oscDetails = DBConnection.MySqlDataAcess.ExecuteDataset(string.Format(SQLQueries.Queries.TPWithOSCommerce, tradingPartnerID));
            if (oscDetails != null)
            {
                // These columns fill the shared fields the helpers read: host, database user,
                // password, table prefix and then port.
                dbHostName = oscDetails.Tables[0].Rows[0]["OSCWebStoreUrl"].ToString();
                dbUserName = oscDetails.Tables[0].Rows[0]["UserName"].ToString();
                dbPassword = oscDetails.Tables[0].Rows[0]["Password"].ToString();
                dbPrefix = oscDetails.Tables[0].Rows[0]["XSDLocation"].ToString();
                // A password containing a semicolon is wrapped in single quotes so the
                // connection-string parser keeps it as one value; ab;cd becomes 'ab;cd'.
                if (dbPassword.Contains(";"))
                {
                    dbPassword = "'" + dbPassword + "'";
                }
                // This value becomes dbPort, used as the MySQL port for a direct connection and as
                // the local forwarding port when SSH is configured.
                dbPort = oscDetails.Tables[0].Rows[0]["eBayAuthToken"].ToString();

                // SSH counts as configured only when this host column is non-empty. The following
                // columns then give the remote database port (held in sshPortNo), the SSH user and
                // password, and the database name. Otherwise the SSH fields keep older values but
                // are ignored, because sshHostName stays empty.
                if (!string.IsNullOrEmpty(oscDetails.Tables[0].Rows[0]["eBayItemMapping"].ToString()))
                {
                    sshHostName = oscDetails.Tables[0].Rows[0]["eBayItemMapping"].ToString();
                    sshPortNo = oscDetails.Tables[0].Rows[0]["eBayDevId"].ToString();
                    sshUserName = oscDetails.Tables[0].Rows[0]["eBayCertID"].ToString();
                    sshPassword = oscDetails.Tables[0].Rows[0]["eBayAppId"].ToString();
                    if (sshPassword.Contains(";"))
                    {
                        sshPassword = "'" + sshPassword + "'";
                    }
                    dbName = oscDetails.Tables[0].Rows[0]["OSCDatabase"].ToString();

                }

                // Check whether it is osCommerce.
                if (oscDetails.Tables[0].Rows[0][2].ToString() == "5")
                {
                    // GetMaxStatusID receives the already quoted dbPassword. When SSH is
                    // configured it also opens the session the update helpers need. It returns 0
                    // on any failure, and 0 leads to the insert branch below.
                    int currentStatusID = GetMaxStatusID(orderID, oscDetails.Tables[0].Rows[0]["OSCWebStoreUrl"].ToString(), oscDetails.Tables[0].Rows[0]["OSCDatabase"].ToString(), oscDetails.Tables[0].Rows[0]["UserName"].ToString(), dbPassword, dbPort);
                    // Check that whether it is shipped
                    if (currentStatusID == 3) // Shipped
                    {
                        // The helpers receive the raw Password column and quote it themselves when
                        // it contains a semicolon, so it is not wrapped twice.
                        status = UpdateOSCommerceStatus(orderID, currentStatusID, ShippedTime, consignmentNote, oscDetails.Tables[0].Rows[0]["OSCWebStoreUrl"].ToString(), oscDetails.Tables[0].Rows[0]["OSCDatabase"].ToString(), oscDetails.Tables[0].Rows[0]["UserName"].ToString(), oscDetails.Tables[0].Rows[0]["Password"].ToString(), dbPort);
                    }
                    else
                    {
                        // Any other status, including 0 from a failed lookup, adds a history entry
                        // instead of updating.
                        status = InsertOrderStatusHistory(orderID, currentStatusID, ShippedTime, consignmentNote, oscDetails.Tables[0].Rows[0]["OSCWebStoreUrl"].ToString(), oscDetails.Tables[0].Rows[0]["OSCDatabase"].ToString(), oscDetails.Tables[0].Rows[0]["UserName"].ToString(), oscDetails.Tables[0].Rows[0]["Password"].ToString(), dbPort);

                    }
                }
            }
            // Closes the tunnel opened by GetMaxStatusID. The session stays null when SSH was not
            // used.
            if (session != null)
            {
                session.disconnect();
            }
            return status;
        }

        /// <summary>
        /// Updating the order status as 'Pending'
        /// </summary>
        public bool UpdatePendingStatus(string orderID, string tradingPartnerID)
        {
            session = null;
            sshHostName = String.Empty;
            bool status = false;
            DataSet oscDetails = DBConnection.MySqlDataAcess.ExecuteDataset(string.Format(SQLQueries.Queries.TPWithOSCommerce, tradingPartnerID));
            if (oscDetails != null)
            {
                dbHostName = oscDetails.Tables[0].Rows[0]["OSCWebStoreUrl"].ToString();
                dbUserName = oscDetails.Tables[0].Rows[0]["UserName"].ToString();
                dbPassword = oscDetails.Tables[0].Rows[0]["Password"].ToString();
                dbPrefix = oscDetails.Tables[0].Rows[0]["XSDLocation"].ToString();
                if (dbPassword.Contains(";"))
                {
                    dbPassword = "'" + dbPassword + "'";
                }
                dbPort = oscDetails.Tables[0].Rows[0]["eBayAuthToken"].ToString();

                if (!string.IsNullOrEmpty(oscDetails.Tables[0].Rows[0]["eBayItemMapping"].ToString()))
                {
                    sshHostName = oscDetails.Tables[0].Rows[0]["eBayItemMapping"].ToString();
                    sshPortNo = oscDetails.Tables[0].Rows[0]["eBayDevId"].ToString();
                    sshUserName = oscDetails.Tables[0].Rows[0]["eBayCertID"].ToString();
                    sshPassword = oscDetails.Tables[0].Rows[0]["eBayAppId"].ToString();
                    if (sshPassword.Contains(";"))
                    {
                        sshPassword = "'" + sshPassword + "'";
                    }
                    dbName = oscDetails.Tables[0].Rows[0]["OSCDatabase"].ToString();

                }

                // Check whether it is osCommerce.
                if (oscDetails.Tables[0].Rows[0][2].ToString() == "5")
                {
                    // GetStatusID is not given the order ID; it reads a status ID for the whole
                    // store. A 0 from it, meaning no row or a failure, is passed to the update
                    // unchanged.
                    int statusID = GetStatusID(oscDetails.Tables[0].Rows[0]["OSCWebStoreUrl"].ToString(), oscDetails.Tables[0].Rows[0]["OSCDatabase"].ToString(), oscDetails.Tables[0].Rows[0]["UserName"].ToString(), dbPassword, dbPort);

                    status = UpdateOSCommercePendingStatus(orderID, statusID, oscDetails.Tables[0].Rows[0]["OSCWebStoreUrl"].ToString(), oscDetails.Tables[0].Rows[0]["OSCDatabase"].ToString(), oscDetails.Tables[0].Rows[0]["UserName"].ToString(), oscDetails.Tables[0].Rows[0]["Password"].ToString(), dbPort);

                }
            }
            // The disconnect here matches UpdateStatus, so the tunnel does not outlive this call.
            if (session != null)
            {
                session.disconnect();
            }
            return status;
        }


        /// <summary>
        /// Check the order status using order id
        /// </summary>
        private int GetMaxStatusID(string orderID, string oscommerceServer, string dbName, string userName, string password, string newport)
        {
            try
            {
                int orderStatus = 0;
                // check whether SSH has been configured
                if (!string.IsNullOrEmpty(sshHostName))
                {
                    // Port number is mostly 22
                    int SSHportNo = 22;
                    // Sets up the SSH connection
                    session = jsch.getSession(sshUserName, sshHostName, SSHportNo);
                    // Set the host name as a string
                    session.setHost(sshHostName);
                    // Set the password as a string.
                    session.setPassword(sshPassword);
                    TradingPartnerDetails.MyUserInfo ui = new TradingPartnerDetails.MyUserInfo();

                    session.setUserInfo(ui);
                    // Connect...
                    session.connect();
                    // Forwards local port dbPort to dbHostName on port sshPortNo through the
                    // tunnel. With dbPort 3307 and sshPortNo 3306, localhost:3307 reaches the
                    // database host's 3306. A non-numeric value in either field throws and is
                    // caught below, returning 0.
                    session.setPortForwardingL(Convert.ToInt32(dbPort), dbHostName, Convert.ToInt32(sshPortNo));

                    // If the session did not connect, nothing is queried and 0 is returned.
                    if (session.isConnected())
                    {
                        MySqlConnection myConnection = new MySqlConnection();
                        MySqlCommand myCommand = new MySqlCommand();
                        
                        string oscConnectionString = string.Empty;
                        // Through the tunnel, the user and password come from the shared fields
                        // rather than the userName and password arguments. The database name is
                        // the dbName argument, which hides the field of the same name.
                        oscConnectionString = "Server=localhost;Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                        myConnection.ConnectionString = oscConnectionString;
                        myConnection.Open();
                        myCommand = new MySqlCommand();
                        myCommand.Connection = myConnection;
                        myCommand.CommandText = string.Format(SQLQueries.Queries.OSCommerceMaxStatusID, dbPrefix.Trim(), orderID);
                        // Convert.ToInt32 turns a null scalar, as when no row comes back, into 0.
                        // A database NULL raises an exception, and the general catch turns that
                        // into 0.
                        orderStatus = Convert.ToInt32(myCommand.ExecuteScalar());
                        myConnection.Close();
                    }

                    return orderStatus;
                }
                else
                {
                    MySqlConnection myConnection = new MySqlConnection();
                    try
                    {
                        string oscConnectionString = string.Empty;
                        // This follows the same port rule as CheckConnection: the Port key is
                        // added only for a non-default value.
                        if (newport == string.Empty || newport == "3306")
                        {
                            oscConnectionString = "Server=" + oscommerceServer + ";Database=" + dbName + ";User Id=" + userName + ";Pwd=" + password + ";";
                        }
                        else
                        { oscConnectionString = "Server=" + oscommerceServer + ";Port=" + newport + ";Database=" + dbName + ";User Id=" + userName + ";Pwd=" + password + ";"; }
                        myConnection.ConnectionString = oscConnectionString;
                        osCommerceConnectionString = myConnection.ConnectionString;
                    }
                    catch (Exception sqlex)
                    {
                        CommonUtilities.WriteErrorLog(sqlex.Message);
                        return orderStatus;
                    }
                    MySqlCommand myCommand = new MySqlCommand();
                    myCommand.Connection = myConnection;
                    // The trimmed prefix and the order ID become format arguments 0 and 1 of the
                    // query template.
                    myCommand.CommandText = string.Format(SQLQueries.Queries.OSCommerceMaxStatusID, dbPrefix.Trim(), orderID);
                    myConnection.Open();
                    orderStatus = Convert.ToInt32(myCommand.ExecuteScalar());
                    myCommand.Dispose();
                    myConnection.Close();
                    return orderStatus;
                }
            }
            catch (System.Net.Sockets.SocketException socketEx)
            {
                // Socket failures are logged and also disconnect the shared session before 0 is
                // returned.
                CommonUtilities.WriteErrorLog(socketEx.Message);
                CommonUtilities.WriteErrorLog(socketEx.StackTrace);
                session.disconnect();
                return 0;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return 0;
            }

        }

        /// <summary>
        /// Reads a status ID through the SelectPendingStatus template, formatted with the table
        /// prefix only, using the same SSH-or-direct connection choice as GetMaxStatusID. With
        /// several rows the last one read wins, and no rows leave 0. Failures are logged and return
        /// 0.
        /// </summary>
        private int GetStatusID(string oscommerceServer, string dbName, string userName, string password, string newport)
        {
            try
            {
                int orderStatus = 0;
                // check whether SSH has been configured
                if (!string.IsNullOrEmpty(sshHostName))
                {
                    // Port number is mostly 22
                    int SSHportNo = 22;
                    // Sets up the SSH connection
                    session = jsch.getSession(sshUserName, sshHostName, SSHportNo);
                    // Set the host name as a string
                    session.setHost(sshHostName);
                    // Set the password as a string.
                    session.setPassword(sshPassword);
                    TradingPartnerDetails.MyUserInfo ui = new TradingPartnerDetails.MyUserInfo();

                    session.setUserInfo(ui);
                    // Connect...
                    session.connect();
                    // Sets up the same local forward as GetMaxStatusID; the session stays in the
                    // shared field for UpdateOSCommercePendingStatus to reuse.
                    session.setPortForwardingL(Convert.ToInt32(dbPort), dbHostName, Convert.ToInt32(sshPortNo));

                    if (session.isConnected())
                    {
                        MySqlConnection myConnection = new MySqlConnection();
                        MySqlCommand myCommand = new MySqlCommand();
                        
                        string oscConnectionString = string.Empty;
                        oscConnectionString = "Server=localhost;Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                        myConnection.ConnectionString = oscConnectionString;
                        myConnection.Open();
                        myCommand = new MySqlCommand();
                        myCommand.Connection = myConnection;
                        myCommand.CommandText = string.Format(SQLQueries.Queries.SelectPendingStatus, dbPrefix.Trim());
                        MySqlDataReader myData = myCommand.ExecuteReader();

                        while (myData.Read())
                        {
                            // Each row overwrites orderStatus. The value is parsed from text, so a
                            // non-numeric value throws and the catch returns 0.
                            orderStatus = Convert.ToInt32(myData[0].ToString());
                        }
                        myData.Close();
                        myConnection.Close();
                    }

                    return orderStatus;
                }
                else
                {
                    MySqlConnection myConnection = new MySqlConnection();
                    try
                    {
                        string oscConnectionString = string.Empty;
                        if (newport == string.Empty || newport == "3306")
                        {
                            oscConnectionString = "Server=" + oscommerceServer + ";Database=" + dbName + ";User Id=" + userName + ";Pwd=" + password + ";";
                        }
                        else
                        { oscConnectionString = "Server=" + oscommerceServer + ";Port=" + newport + ";Database=" + dbName + ";User Id=" + userName + ";Pwd=" + password + ";"; }
                        myConnection.ConnectionString = oscConnectionString;
                        osCommerceConnectionString = myConnection.ConnectionString;
                    }
                    catch (Exception sqlex)
                    {
                        CommonUtilities.WriteErrorLog(sqlex.Message);
                        return orderStatus;
                    }
                    MySqlCommand myCommand = new MySqlCommand();
                    myCommand.Connection = myConnection;
                    myCommand.CommandText = string.Format(SQLQueries.Queries.SelectPendingStatus, dbPrefix.Trim());
                    myConnection.Open();
                    MySqlDataReader myData = myCommand.ExecuteReader();

                    while (myData.Read())
                    {
                        orderStatus = Convert.ToInt32(myData[0].ToString());
                    }
                    myData.Close();
                    myCommand.Dispose();
                    myConnection.Close();
                    return orderStatus;
                }


            }
            catch (System.Net.Sockets.SocketException socketEx)
            {
                CommonUtilities.WriteErrorLog(socketEx.Message);
                CommonUtilities.WriteErrorLog(socketEx.StackTrace);
                session.disconnect();
                return 0;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return 0;
            }
        }

        /// <summary>
        ///  update the status as shipped in OScommerce
        /// </summary>
        private bool UpdateOSCommerceStatus(string orderID, int orderstatusID, DateTime ShippedTime, string consignmentNote, string oscommerceServer, string dbName, string userName, string password, string port)
        {
            try
            {

                if (!string.IsNullOrEmpty(sshHostName))
                {
                    // This reuses the session opened by GetMaxStatusID earlier in the same
                    // UpdateStatus call.
                    if (session.isConnected())
                    {
                        MySqlConnection myConnection = new MySqlConnection();
                        MySqlCommand myCommand = new MySqlCommand();
                        
                        if (password.Contains(";"))
                        {
                            password = "'" + password + "'";
                        }
                        
                        string oscConnectionString = string.Empty;
                        // The tunnel connection uses dbUserName and dbPassword from the shared
                        // fields, which UpdateStatus set and quoted, together with the dbName
                        // argument.
                        oscConnectionString = "Server=localhost;Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                        myConnection.ConnectionString = oscConnectionString;
                        myConnection.Open();
                        myCommand = new MySqlCommand();
                        myCommand.Connection = myConnection;
                        // The time is formatted yyyy-MM-dd HH:mm:ss, and the note passes through
                        // MySqlHelper.EscapeString, which escapes quotes and backslashes. Both are
                        // needed because the values are placed into the SQL text by string.Format
                        // rather than bound as parameters.
                        myCommand.CommandText = string.Format(SQLQueries.Queries.UpdateStatus, dbPrefix.Trim(), ShippedTime.ToString("yyyy-MM-dd HH:mm:ss"),MySqlHelper.EscapeString(consignmentNote), orderID, "3");
                        myCommand.ExecuteNonQuery();
                        myConnection.Close();
                        myCommand.Dispose();
                        return true;
                    }
                    return false;
                }
                else
                {
                    MySqlConnection myConnection = new MySqlConnection();
                    try
                    {


                        // The raw Password column arrives here, so a password containing a
                        // semicolon is quoted now, as UpdateStatus did for dbPassword.
                        if (password.Contains(";"))
                        {
                            password = "'" + password + "'";
                        }
                        string oscConnectionString = string.Empty;
                        if (port == string.Empty || port == "3306")
                        {
                            oscConnectionString = "Server=" + oscommerceServer + ";Database=" + dbName + ";User Id=" + userName + ";Pwd=" + password + ";";
                        }
                        else
                        { oscConnectionString = "Server=" + oscommerceServer + ";Port=" + port + ";Database=" + dbName + ";User Id=" + userName + ";Pwd=" + password + ";"; }
                        myConnection.ConnectionString = oscConnectionString;
                        osCommerceConnectionString = myConnection.ConnectionString;
                    }
                    catch (Exception sqlex)
                    {
                        CommonUtilities.WriteErrorLog(sqlex.Message);
                        return false;
                    }
                    MySqlCommand myCommand = new MySqlCommand();
                    myCommand.Connection = myConnection;
                    myCommand.CommandText = string.Format(SQLQueries.Queries.UpdateStatus, dbPrefix.Trim(), ShippedTime.ToString("yyyy-MM-dd HH:mm:ss"),MySqlHelper.EscapeString(consignmentNote), orderID, "3");
                    myConnection.Open();
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                    myConnection.Close();
                    return true;
                }
            }
            catch (System.Net.Sockets.SocketException socketEx)
            {
                CommonUtilities.WriteErrorLog(socketEx.Message);
                CommonUtilities.WriteErrorLog(socketEx.StackTrace);
                session.disconnect();
                return false;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Writes orderstatusID onto the order through the UpdatePendingStatus template, with
        /// prefix, order ID and status ID as format arguments 0, 1 and 2. Connection handling
        /// matches UpdateOSCommerceStatus: the SSH branch needs the session left by GetStatusID,
        /// and the direct branch builds its own string. True means the statement ran, not that a
        /// row changed.
        /// </summary>
        private bool UpdateOSCommercePendingStatus(string orderID, int orderstatusID, string oscommerceServer, string dbName, string userName, string password, string port)
        {
            try
            {

                if (!string.IsNullOrEmpty(sshHostName))
                {
                    // Without a connected session from GetStatusID, the method returns false and
                    // writes nothing.
                    if (session.isConnected())
                    {
                        MySqlConnection myConnection = new MySqlConnection();
                        MySqlCommand myCommand = new MySqlCommand();
                        
                        if (password.Contains(";"))
                        {
                            password = "'" + password + "'";
                        }
                        
                        string oscConnectionString = string.Empty;
                        oscConnectionString = "Server=localhost;Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                        myConnection.ConnectionString = oscConnectionString;
                        myConnection.Open();
                        myCommand = new MySqlCommand();
                        myCommand.Connection = myConnection;
                        myCommand.CommandText = string.Format(SQLQueries.Queries.UpdatePendingStatus, dbPrefix.Trim(), orderID, orderstatusID.ToString());
                        myCommand.ExecuteNonQuery();
                        myConnection.Close();
                        myCommand.Dispose();
                        return true;
                    }
                    return false;
                }
                else
                {
                    MySqlConnection myConnection = new MySqlConnection();
                    try
                    {
                        if (password.Contains(";"))
                        {
                            password = "'" + password + "'";
                        }
                        string oscConnectionString = string.Empty;
                        if (port == string.Empty || port == "3306")
                        {
                            oscConnectionString = "Server=" + oscommerceServer + ";Database=" + dbName + ";User Id=" + userName + ";Pwd=" + password + ";";
                        }
                        else
                        { oscConnectionString = "Server=" + oscommerceServer + ";Port=" + port + ";Database=" + dbName + ";User Id=" + userName + ";Pwd=" + password + ";"; }
                        myConnection.ConnectionString = oscConnectionString;
                        osCommerceConnectionString = myConnection.ConnectionString;
                    }
                    catch (Exception sqlex)
                    {
                        CommonUtilities.WriteErrorLog(sqlex.Message);
                        return false;
                    }
                    MySqlCommand myCommand = new MySqlCommand();
                    myCommand.Connection = myConnection;
                    myCommand.CommandText = string.Format(SQLQueries.Queries.UpdatePendingStatus, dbPrefix.Trim(), orderID, orderstatusID.ToString());
                    myConnection.Open();
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                    myConnection.Close();
                    return true;
                }
            }
            catch (System.Net.Sockets.SocketException socketEx)
            {
                CommonUtilities.WriteErrorLog(socketEx.Message);
                CommonUtilities.WriteErrorLog(socketEx.StackTrace);
                session.disconnect();
                return false;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return false;
            }
        }
        /// <summary>
        ///  insert the order history and update the original orders table
        /// </summary>
        private bool InsertOrderStatusHistory(string orderID, int orderstatusID, DateTime ShippedTime, string consignmentNote, string oscommerceServer, string dbName, string userName, string password, string port)
        {
            try
            {

                if (!string.IsNullOrEmpty(sshHostName))
                {
                    if (session.isConnected())
                    {
                        MySqlConnection myConnection = new MySqlConnection();
                        MySqlCommand myCommand = new MySqlCommand();
                        
                        if (password.Contains(";"))
                        {
                            password = "'" + password + "'";
                        }
                        
                        string oscConnectionString = string.Empty;
                        oscConnectionString = "Server=localhost;Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                        myConnection.ConnectionString = oscConnectionString;
                        myConnection.Open();
                        myCommand = new MySqlCommand();
                        myCommand.Connection = myConnection;
                        // The argument order differs from the UpdateStatus template: here the
                        // order ID and status come before the time and note.
                        myCommand.CommandText = string.Format(SQLQueries.Queries.InsertStatus, dbPrefix.Trim(), orderID, "3", ShippedTime.ToString("yyyy-MM-dd HH:mm:ss"),MySqlHelper.EscapeString(consignmentNote));
                        myCommand.ExecuteNonQuery();
                        myConnection.Close();
                        myCommand.Dispose();
                        return true;
                    }
                    return false;
                }
                else
                {
                    MySqlConnection myConnection = new MySqlConnection();
                    try
                    {

                        // As in UpdateOSCommerceStatus, the raw password from UpdateStatus is
                        // quoted here when it contains a semicolon.
                        if (password.Contains(";"))
                        {
                            password = "'" + password + "'";
                        }

                        string oscConnectionString = string.Empty;
                        if (port == string.Empty || port == "3306")
                        {
                            oscConnectionString = "Server=" + oscommerceServer + ";Database=" + dbName + ";User Id=" + userName + ";Pwd=" + password + ";";
                        }
                        else
                        { oscConnectionString = "Server=" + oscommerceServer + ";Port=" + port + ";Database=" + dbName + ";User Id=" + userName + ";Pwd=" + password + ";"; }
                        myConnection.ConnectionString = oscConnectionString;
                        osCommerceConnectionString = myConnection.ConnectionString;
                    }
                    catch (Exception sqlex)
                    {
                        CommonUtilities.WriteErrorLog(sqlex.Message);
                        return false;
                    }
                    MySqlCommand myCommand = new MySqlCommand();
                    myCommand.Connection = myConnection;
                    myCommand.CommandText = string.Format(SQLQueries.Queries.InsertStatus, dbPrefix.Trim(), orderID, "3", ShippedTime.ToString("yyyy-MM-dd HH:mm:ss"),MySqlHelper.EscapeString(consignmentNote));
                    myConnection.Open();
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                    myConnection.Close();
                    return true;
                }


            }
            catch (System.Net.Sockets.SocketException socketEx)
            {
                CommonUtilities.WriteErrorLog(socketEx.Message);
                CommonUtilities.WriteErrorLog(socketEx.StackTrace);
                session.disconnect();
                return false;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return false;
            }
        }


        /// <summary>
        /// Tests store settings entered by a user and reports whether the table named by the
        /// dbPrefix argument plus "orders" exists, showing message boxes on some failures. With an
        /// SSH host it connects the SSH session and then opens MySQL at OscHostName; without one it
        /// applies the usual default-port rule to OscPort. The dbPrefix argument hides the field,
        /// so the match uses the value passed in.
        /// </summary>
        public bool CheckOrderV2Test(string db_Port, string OscHostName, string OscUserName, string OscPassword, string OscDatabaseName
            , string OscPort, string SSHHostname, string SSHPassword, string SSHPortNo, string SSHUsername, string dbPrefix)
        {
            try
            {
                MySqlConnection myConnection = new MySqlConnection();
                MySqlCommand myCommand = new MySqlCommand();
                // check whether SSH has been configured
                if (!string.IsNullOrEmpty(SSHHostname))
                {
                    // Port number is mostly 22
                    int SSHportNo = 22;
                    try
                    {
                        // Sets up the SSH connection
                        session = jsch.getSession(SSHUsername, SSHHostname, SSHportNo);
                        // Set the host name as a string
                        session.setHost(SSHHostname);
                        // Set the password as a string.
                        session.setPassword(SSHPassword);
                        TradingPartnerDetails.MyUserInfo ui = new TradingPartnerDetails.MyUserInfo();

                        session.setUserInfo(ui);
                        // Connect...
                        session.connect();

                        if (session.isConnected())
                        {
                            try
                            {
                                myConnection = new MySqlConnection();
                                myCommand = new MySqlCommand();
                                // No Port key is written in this branch, so the driver's default
                                // port is used against OscHostName.
                                myConnection.ConnectionString = "Server=" + OscHostName + ";User id=" + OscUserName + ";Pwd=" + OscPassword + ";Database=" + OscDatabaseName + ";Connection Timeout = 30;";

                                if (myConnection.State != ConnectionState.Open)
                                {
                                    myConnection.Open();
                                }
                                myCommand = new MySqlCommand();
                                myCommand.Connection = myConnection;
                                osCommerceConnectionString = myConnection.ConnectionString;
                                myCommand.CommandText = "SHOW TABLES IN `" + OscDatabaseName.Replace("`", "``") + "`"; //SHOW TABLES IN "database_name"
                                MySqlDataReader myData = myCommand.ExecuteReader();
                                bool status = true;
                                // Matching works as in CheckOrderV2, lowercasing only the table
                                // name, and an empty listing also returns true here.
                                while (myData.Read())
                                {
                                    if (myData[0].ToString().ToLower() == dbPrefix.Trim() + "orders")
                                    {
                                        status = true;
                                        break;
                                    }
                                    else { status = false; }
                                }
                                myData.Close();
                                myCommand.Dispose();
                                if (myConnection.State != ConnectionState.Closed)
                                {
                                    myConnection.Close();
                                }
                                return status;
                            }
                            catch (System.Net.Sockets.SocketException)
                            {
                                // A socket failure while querying shows a timeout warning and
                                // disconnects the session. Any other exception in this block is
                                // swallowed by the bare catch without logging, and control moves
                                // to the disconnect after the SSH block.
                                MessageBox.Show("Connection timeout for the OSCommerce.Please try again.", "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                session.disconnect();
                                return false;
                            }
                            catch
                            { }
                        }
                    }
                    catch (System.Net.Sockets.SocketException socketEx)
                    {
                        // Failures to set up or connect the SSH session are logged with message
                        // and stack trace in one entry, then shown to the user before the session
                        // is disconnected.
                        BriveVel.CommonUtilities.WriteErrorLog(socketEx.Message + socketEx.StackTrace);
                        MessageBox.Show("Test Connection Failed.Please enter the correct details & try again.", "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        session.disconnect();
                        return false;
                    }
                    catch (Exception ex)
                    {
                        BriveVel.CommonUtilities.WriteErrorLog(ex.Message + ex.StackTrace);
                        MessageBox.Show("Test Connection Failed.Please enter the correct details & try again.", "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        session.disconnect();
                        return false;
                    }
                    // Reached when the session did not connect or the inner bare catch swallowed
                    // an error; the method then returns false at its end.
                    session.disconnect();
                }

                else
                {
                    myConnection = new MySqlConnection();
                    string oscConnectionString = string.Empty;
                    // The direct branch uses the same default-port rule and 30-second timeout as
                    // CheckConnection.
                    if (OscPort == string.Empty || OscPort == "3306")
                    {
                        oscConnectionString = "Server=" + OscHostName + ";User id=" + OscUserName + ";Pwd=" + OscPassword + ";Database=" + OscDatabaseName + ";Connection Timeout = 30;";
                    }
                    else
                    { oscConnectionString = "Server=" + OscHostName + ";Port=" + OscPort + ";User id=" + OscUserName + ";Pwd=" + OscPassword + ";Database=" + OscDatabaseName + ";Connection Timeout = 30;"; }
                    myConnection.ConnectionString = oscConnectionString;

                    myCommand = new MySqlCommand();
                    myCommand.Connection = myConnection;


                    osCommerceConnectionString = oscConnectionString;
                    myCommand.CommandText = "SHOW TABLES IN `" + OscDatabaseName.Replace("`", "``") + "`"; //SHOW TABLES IN "database_name"
                    myConnection.Open();
                    MySqlDataReader myData = myCommand.ExecuteReader();
                    bool status = true;

                    while (myData.Read())
                    {
                        if (myData[0].ToString().ToLower() == dbPrefix.Trim() + "orders")
                        {
                            status = true;
                            break;
                        }
                        else { status = false; }
                    }
                    myData.Close();
                    myCommand.Dispose();
                    myConnection.Close();
                    return status;
                }

            }
            catch (Exception ex)
            {
                // Exceptions from the direct branch, such as a failed Open, are logged here
                // without any message box.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return false;
            }
            // Only the SSH branch reaches this line, after no table listing produced a result.
            return false;
        }
    }
}

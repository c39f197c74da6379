/*
 * Sets an order's status in a Zen Cart MySQL store database for a trading partner, and separately
 * tests whether a set of MySQL credentials can connect. UpdatePendingStatus reads the partner's
 * store settings, and optional SSH settings, from the application's own database into instance
 * fields. GetStatusID then looks up a status id, and UpdateZencartPendingStatus writes it onto the
 * order. When an SSH host is configured, GetStatusID opens a JSch session with a local port
 * forward, the update connects through it on localhost, and UpdatePendingStatus disconnects it at
 * the end. The helpers read those fields and the session, so they only work after
 * UpdatePendingStatus has filled them in the same call.
 */
using System;
using BriveVel;
using Tamir.SharpSsh;
using Tamir.SharpSsh.jsch;

using System.Data;


using System.Data.Common;
using System.Data.OleDb;
using MySql.Data.MySqlClient;


namespace FinancialEntities
{
    /// <summary>
    /// Keeps per-call connection settings in instance fields, so one object carries state across
    /// the lookup and update steps.
    /// </summary>
    public class ZenCart : General
    {
        #region private members
        private string zencartWebUrl;
        private string zencartPort;
        private string zencartUsername;
        private string zencartPassword;
        private string zencartDatabaseName;

        /// <summary>
        /// Shared instance created lazily by GetInstance.
        /// </summary>
        private static ZenCart m_Zencart;

        private string zenConnectionString;

        /// <summary>
        /// Filled by UpdatePendingStatus from the partner row and read by both private helpers; the
        /// empty defaults are overwritten on each call that returns a dataset.
        /// </summary>
        private string dbHostName = String.Empty;
        private string dbPort = String.Empty;
        private string dbUserName = String.Empty;
        private string dbPassword = String.Empty;
        private string dbPrefix = String.Empty;
        private string dbName = String.Empty;
        /// <summary>
        /// A non-empty sshHostName switches both helpers to tunnel mode; UpdatePendingStatus clears
        /// it first so a previous partner's SSH setting does not carry over.
        /// </summary>
        private string sshHostName = String.Empty;
        private string sshPortNo = String.Empty;
        private string sshUserName = String.Empty;
        private string sshPassword = String.Empty;
        /// <summary>
        /// Created by GetStatusID in SSH mode, checked by the update, and disconnected by
        /// UpdatePendingStatus or by a socket-error handler.
        /// </summary>
        Session session;
        JSch jsch = new JSch();

        #endregion

        #region getter setter methods

        public string WebUrl
        {
            set { zencartWebUrl = value; }
            get { return zencartWebUrl; }
        }

        public string Port
        {
            set { zencartPort = value; }
            get { return zencartPort; }
        }

        public string Username
        {
            set { zencartUsername = value; }
            get { return zencartUsername; }
        }
        public string Password
        {
            set { zencartPassword = value; }
            get { return zencartPassword; }
        }
        public string DatabaseName
        {
            set { zencartDatabaseName = value; }
            get { return zencartDatabaseName; }
        }
        #endregion

        /// <summary>
        /// The first call creates the instance and later calls return that same object, along with
        /// whatever field values earlier calls left in it.
        /// </summary>
        public static ZenCart GetInstance()
        {
            if (m_Zencart == null)
            {
                m_Zencart = new ZenCart();
            }
            return m_Zencart;
        }

        #region helping methods for Account entity

        /*Check the validity of the Account DB*/
        public bool CheckConnection(string zenServer, string userName, string password, string databaseName, string port)
        {
            MySqlConnection conn = new MySqlConnection();

            try
            {
                // The Port key is left out when the port is empty or "3306", which is MySQL's
                // default; for example, port "3307" yields "Server=host;Port=3307;...".
                if (port == string.Empty || port == "3306")
                {
                    conn.ConnectionString = "Server=" + zenServer + ";User id=" + userName
                    + ";Pwd=" + password + ";Database=" + databaseName + ";Connection Timeout = 30;";
                }
                else
                {
                    conn.ConnectionString = "Server=" + zenServer + ";Port=" + port + ";User id=" + userName
                   + ";Pwd=" + password + ";Database=" + databaseName + ";Connection Timeout = 30;";
                }

            }
            catch (ArgumentException ex)
            {
                // Setting ConnectionString throws ArgumentException for a malformed key or value,
                // which is reported as a failed check.
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                return false;
            }
            try
            {
                // Opening the connection is the actual test; host, login and database errors all
                // land here, and both the message and the stack trace are logged.
                conn.Open();

            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                return false;
            }
            // Reached only after a successful open.
            conn.Close();

            return true;
        }

        public bool UpdatePendingStatus(string orderID, string tradingPartnerID)
        {
            session = null;
            sshHostName = String.Empty;
            bool Status = false;

            string commandString = string.Empty;
            // The query is formatted with the partner id, and only the first row of the first
            // table is used.
            DataSet ds = DBConnection.MySqlDataAcess.ExecuteDataset(string.Format(SQLQueries.Queries.TPWithOSCommerce, tradingPartnerID));

            if (ds != null)
            {
                dbHostName = ds.Tables[0].Rows[0]["OSCWebStoreUrl"].ToString();
                dbUserName = ds.Tables[0].Rows[0]["UserName"].ToString();
                dbPassword = ds.Tables[0].Rows[0]["Password"].ToString();
                dbPrefix = ds.Tables[0].Rows[0]["XSDLocation"].ToString();
                // A password containing ";" is wrapped in single quotes so the semicolon is not
                // read as a separator between connection string keys; for example, ab;c becomes
                // 'ab;c'.
                if (dbPassword.Contains(";"))
                {
                    dbPassword = "'" + dbPassword + "'";
                }
                // The store's port and SSH settings are read from columns named eBayAuthToken,
                // eBayItemMapping, eBayDevId, eBayCertID and eBayAppId.
                dbPort = ds.Tables[0].Rows[0]["eBayAuthToken"].ToString();
                // SSH settings, and dbName, are read only when the eBayItemMapping column is
                // non-empty.
                if (!String.IsNullOrEmpty(ds.Tables[0].Rows[0]["eBayItemMapping"].ToString()))
                {
                    sshHostName = ds.Tables[0].Rows[0]["eBayItemMapping"].ToString();
                    sshPortNo = ds.Tables[0].Rows[0]["eBayDevId"].ToString();
                    sshUserName = ds.Tables[0].Rows[0]["eBayCertID"].ToString();
                    sshPassword = ds.Tables[0].Rows[0]["eBayAppId"].ToString();
                    if (sshPassword.Contains(";"))
                    {
                        sshPassword = "'" + sshPassword + "'";
                    }
                    dbName = ds.Tables[0].Rows[0]["OSCDatabase"].ToString();
                }
                // The lookup and update run only when the row's third column reads "8"; otherwise
                // Status stays false.
                if (ds.Tables[0].Rows[0][2].ToString() == "8")
                {
                    // This must run before the update because in SSH mode it opens the session and
                    // the port forward that the update connects through.
                    int orderstatusID = GetStatusID(ds.Tables[0].Rows[0]["OSCWebStoreUrl"].ToString(), ds.Tables[0].Rows[0]["OSCDatabase"].ToString(), ds.Tables[0].Rows[0]["UserName"].ToString(), dbPassword, dbPort);

                    // This passes the raw Password column, which the update quotes itself; in SSH
                    // mode the update uses the dbUserName and dbPassword fields instead.
                    Status = UpdateZencartPendingStatus(orderID, orderstatusID, ds.Tables[0].Rows[0]["OSCWebStoreUrl"].ToString(), ds.Tables[0].Rows[0]["OSCDatabase"].ToString(), ds.Tables[0].Rows[0]["UserName"].ToString(), ds.Tables[0].Rows[0]["Password"].ToString(), dbPort);
                }
            }
            // Disconnecting the session also ends the port forward.
            if (session != null)
            {
                session.disconnect();
            }
            return Status;
        }

        private bool UpdateZencartPendingStatus(string orderID, int orderstatusID, string oscommerceServer, string dbName, string userName, string password, string port)
        {
            try
            {
                // The same sshHostName test as in GetStatusID picks between the tunnel and a
                // direct connection.
                if (!String.IsNullOrEmpty(sshHostName))
                {
                    // If the tunnel is not up, it returns false without touching the database.
                    if (session.isConnected())
                    {
                        MySqlConnection conn = new MySqlConnection();
                        MySqlCommand cmd = new MySqlCommand();
                        if (password.Contains(";"))
                        {
                            password = "'" + password + "'";
                        }
                        string serverString1 = string.Empty;
                        // It connects to localhost on dbPort, the local end of the forward, using
                        // the field credentials and the dbName parameter.
                        serverString1 = "Server=localhost;Port=" + dbPort + ";User id=" + dbUserName
                           + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                        conn.ConnectionString = serverString1;
                        conn.Open();
                        cmd = new MySqlCommand();
                        cmd.Connection = conn;
                        // The update text is built from the trimmed table prefix, the order id and
                        // the status id.
                        cmd.CommandText = string.Format(SQLQueries.Queries.UpdatePendingStatus, dbPrefix.Trim(), orderID, orderstatusID.ToString());
                        cmd.ExecuteNonQuery();
                        conn.Close();
                        cmd.Dispose();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    MySqlConnection conn = new MySqlConnection();
                    try
                    {
                        if (password.Contains(";"))
                        {
                            password = "'" + password + "'";
                        }
                        string serverString = string.Empty;
                        // The same default-port rule as in CheckConnection applies.
                        if (port == string.Empty || port == "3306")
                        {
                            serverString = "Server=" + oscommerceServer + ";Database=" + dbName
                            + ";User Id=" + userName + ";Pwd=" + password + ";";
                        }
                        else
                        {
                            serverString = "Server=" + oscommerceServer + ";Port=" + port + ";Database=" + dbName
                          + ";User Id=" + userName + ";Pwd=" + password + ";";
                        }

                        conn.ConnectionString = serverString;

                        // The built connection string is kept in a field.
                        zenConnectionString = conn.ConnectionString;
                    }
                    catch (Exception ex)
                    {
                        BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                        return false;
                    }
                    MySqlCommand cmd = new MySqlCommand();
                    cmd.Connection = conn;
                    cmd.CommandText = string.Format(SQLQueries.Queries.UpdatePendingStatus, dbPrefix.Trim(), orderID, orderstatusID.ToString());
                    conn.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    conn.Close();
                    return true;
                }
            }
            catch (System.Net.Sockets.SocketException e)
            {
                // On socket failure the session is disconnected so a broken tunnel does not stay
                // open; UpdatePendingStatus disconnects the same session again afterwards.
                BriveVel.CommonUtilities.WriteErrorLog(e.Message);
                BriveVel.CommonUtilities.WriteErrorLog(e.StackTrace);
                if (session != null)
                    session.disconnect();
                return false;
            }
            catch (Exception e)
            {
                // Any other failure is logged and reported as false.
                BriveVel.CommonUtilities.WriteErrorLog(e.Message);
                BriveVel.CommonUtilities.WriteErrorLog(e.StackTrace);
                return false;
            }
        }

        private int GetStatusID(string oscommerceServer, string dbName, string userName, string password, string newport)
        {
            try
            {
                int orderstatusID = 0;
                // With SSH the store is reached through the tunnel from localhost:dbPort, which stays open for the update.
                if (!String.IsNullOrEmpty(sshHostName))
                {
                    // The SSH connection always uses port 22; the sshPortNo setting is used as the
                    // remote database port, not the SSH port.
                    session = jsch.getSession(sshUserName, sshHostName, 22);
                    session.setPassword(sshPassword);
                    session.setUserInfo(new TradingPartnerDetails.MyUserInfo());
                    session.connect();
                    // This forwards local port dbPort to dbHostName on port sshPortNo as seen from
                    // the SSH host; for example, dbPort "3307" and sshPortNo "3306" map
                    // localhost:3307 to dbHostName:3306.
                    session.setPortForwardingL(Convert.ToInt32(dbPort), dbHostName, Convert.ToInt32(sshPortNo));
                    oscommerceServer = "localhost";
                }
                MySqlConnection conn = new MySqlConnection();
                try
                {
                    string serverString = string.Empty;
                    // newport carries dbPort, so in SSH mode it is the local forward port; "3306"
                    // or empty omits the Port key.
                    if (newport == string.Empty || newport == "3306")
                    {
                        serverString = "Server=" + oscommerceServer + ";Database=" + dbName
                        + ";User Id=" + userName + ";Pwd=" + password + ";";
                    }
                    else
                    {
                        serverString = "Server=" + oscommerceServer + ";Port=" + newport + ";Database=" + dbName
                      + ";User Id=" + userName + ";Pwd=" + password + ";";
                    }

                    conn.ConnectionString = serverString;

                    zenConnectionString = conn.ConnectionString;
                }
                catch (Exception ex)
                {
                    BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                    return orderstatusID;
                }
                MySqlCommand cmd = new MySqlCommand();
                cmd.Connection = conn;
                // The select text is formatted with the trimmed table prefix only.
                cmd.CommandText = string.Format(SQLQueries.Queries.SelectPendingStatus, dbPrefix.Trim());
                conn.Open();
                MySqlDataReader reader = cmd.ExecuteReader();
                // Each row overwrites the value, so the first column of the last row wins; no rows
                // leaves 0.
                while (reader.Read())
                {
                    orderstatusID = Convert.ToInt32(reader[0].ToString());
                }
                reader.Close();
                cmd.Dispose();
                conn.Close();
                return orderstatusID;
            }
            catch (System.Net.Sockets.SocketException e)
            {
                // A socket failure tears down the session and yields 0.
                BriveVel.CommonUtilities.WriteErrorLog(e.Message);
                BriveVel.CommonUtilities.WriteErrorLog(e.StackTrace);
                if (session != null)
                    session.disconnect();
                return 0;
            }
            catch (Exception e)
            {
                // Any other failure also yields 0, the same value returned when no row is found.
                BriveVel.CommonUtilities.WriteErrorLog(e.Message);
                BriveVel.CommonUtilities.WriteErrorLog(e.StackTrace);
                return 0;
            }
        }
        #endregion
    }
}

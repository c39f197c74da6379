/*
 * Runs as a Windows service that polls for store orders and copies them into an ODBC message
 * store, talking to the store's MySQL database either directly or through an SSH local port
 * forward. A one-shot timer calls DoWork, which reads the trading partner's LastUpdatedDate and
 * hands it on, then re-arms itself two seconds after each run so runs never overlap. The MySQL
 * helpers share the session field: CheckOrderV2 and UpdatePendingStatus open a fresh SSH tunnel,
 * while CheckOrderV3, GetShippingDetails and GetTotal only reuse one that is still connected.
 * SaveOrder writes a message row and an attachment, stamps LastUpdatedDate, then marks the order
 * 'Processing' through UpdatePendingStatus.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Web.Services.Protocols;
using System.CodeDom;
using System.Data.Odbc;
using System.IO;
using System.Diagnostics;
using MySql.Data;
using MySql.Data.MySqlClient;
using Tamir.SharpSsh.jsch;
using System.Net.Security;
using System.Net.Sockets;

namespace Monitor
{
    public partial class OSCommerce : System.ServiceProcess.ServiceBase
    {

        /// <summary>
        /// One-shot timer shared by OnStart and DoWork; it is created with an infinite period and
        /// re-armed by DoWork's finally block, so the next run is scheduled only after the current
        /// one ends.
        /// </summary>
        static System.Threading.Timer monitorTimer;

        /// <summary>
        /// SSH session shared by every MySQL helper; while it is connected, localhost:dbPort
        /// forwards to dbHostName:sshPortNo, and the helpers test isConnected() before using the
        /// tunnel.
        /// </summary>
        Session session;

        /// <summary>
        /// ODBC connection string for the message store that holds trading_partner_schema,
        /// message_schema and mail_attachment, used by DoWork and SaveOrder.
        /// </summary>
        string connectionString = String.Empty;
        /// <summary>
        /// Trading partner id that selects the row whose LastUpdatedDate is read and updated and
        /// that tags each stored message; a null value is sent as an empty string.
        /// </summary>
        string tpID = String.Empty;
        /// <summary>
        /// Value written to message_schema.MailProtocolId for each saved order.
        /// </summary>
        string mailID = String.Empty;
        /// <summary>
        /// MySQL host; in SSH mode it is the target the tunnel forwards to, seen from the SSH
        /// server, rather than a host this process connects to.
        /// </summary>
        string dbHostName = String.Empty;
        /// <summary>
        /// MySQL port text; in SSH mode it is the local port the tunnel listens on and MySQL
        /// connects to on localhost, otherwise it is added to the connection string only when it is
        /// neither empty nor "3306".
        /// </summary>
        string dbPort = String.Empty;
        string dbUserName = String.Empty;
        string dbPassword = String.Empty;
        string dbName = String.Empty;
        string sshHostName = String.Empty;
        /// <summary>
        /// In SSH mode this is the remote port on dbHostName that the tunnel forwards to; the SSH
        /// connection itself always uses port 22.
        /// </summary>
        string sshPortNo = String.Empty;
        string sshUserName = String.Empty;
        string sshPassword = String.Empty;
        /// <summary>
        /// Table-name prefix put before orders, orders_total and order_status; it is trimmed when
        /// building queries, but the table-existence checks compare it untrimmed.
        /// </summary>
        string dbPrefix = String.Empty;

        /// <summary>
        /// Single JSch instance from which CheckOrderV2 and UpdatePendingStatus create each new
        /// session.
        /// </summary>
        JSch jsch = new JSch();
        /// <summary>
        /// Sets the ServiceBase flags; with AutoLog true the base class writes start, stop, pause
        /// and continue entries to the Application event log.
        /// </summary>
        public OSCommerce()
        {
            ServiceName = String.Empty;
            CanStop = true;
            CanPauseAndContinue = true;
            AutoLog = true;
        }

        /// <summary>
        /// When implemented in a derived class, executes when a Start command is sent to the service by the Service Control Manager (SCM) or when the operating system starts (for a service that starts automatically). Specifies actions to take when the service starts.
        /// </summary>
        /// <param name="args">Data passed by the start command.</param>
        protected override void OnStart(string[] args)
        {

            try
            {
                System.Threading.TimerCallback timerDelegate = new System.Threading.TimerCallback(DoWork);

                // Due time 1000 ms with period Infinite fires DoWork once; later runs depend on
                // DoWork calling Change in its finally block.
                monitorTimer = new System.Threading.Timer(timerDelegate, null, 1000, System.Threading.Timeout.Infinite);

            }
            catch (Exception Ex)
            {

                // Appends the exception text, stack trace and a timestamp at the end of the log
                // stream, keeping earlier entries.
                FileStream fs = new FileStream(@"", FileMode.OpenOrCreate, FileAccess.Write);

                StreamWriter errorWr = new StreamWriter(fs);

                errorWr.BaseStream.Seek(0, SeekOrigin.End);

                errorWr.WriteLine(Ex.Message + "\n\n" + Ex.StackTrace);
                errorWr.WriteLine("Log Date :" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
                errorWr.WriteLine("\n------------------------------------------------------------\n");
                errorWr.Close();
            }
        }

        /// <summary>
        /// Timer callback that reads this partner's LastUpdatedDate from the ODBC store, passes the
        /// parsed date to GetOrderByTradingPartner, and logs any exception instead of letting it
        /// reach the timer thread.
        /// </summary>
        private void DoWork(object state)
        {

            try
            {


                OdbcConnection conn = new OdbcConnection();

                conn.ConnectionString = connectionString;
                OdbcCommand odbcCmd = new OdbcCommand();

                odbcCmd.Connection = conn;
                // ODBC uses positional ? markers, so the "@tpID" name is ignored and only the
                // order in which parameters are added matters.
                odbcCmd.CommandText = "SELECT LastUpdatedDate FROM trading_partner_schema" +
                                         " WHERE TradingPartnerID=?";
                odbcCmd.Parameters.AddWithValue("@tpID", tpID ?? string.Empty);

                conn.Open();

                OdbcDataReader tpReader = odbcCmd.ExecuteReader();
                // If no row matches tpID, the current time is used instead, so a partner with no
                // record starts from now.
                string lastUpdatedDate = DateTime.Now.ToString();
                // Each row read overwrites the value, so when several rows match, the last one
                // returned wins.
                while (tpReader.Read())
                {
                    lastUpdatedDate = tpReader[0].ToString();

                }
                tpReader.Close();
                odbcCmd.Dispose();
                conn.Close();
                // Convert.ToDateTime parses with the current culture; a NULL column gives an empty
                // string that fails to parse, and the resulting FormatException is logged by the
                // catch below.
                GetOrderByTradingPartner(Convert.ToDateTime(lastUpdatedDate));



            }
            catch (Exception ex)
            {
                FileStream fs = new FileStream(@"", FileMode.OpenOrCreate, FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs);

                sw.BaseStream.Seek(0, SeekOrigin.End);
                sw.WriteLine(ex.Message);
                sw.WriteLine(ex.StackTrace);
                sw.WriteLine(ex.TargetSite.ToString());

                sw.WriteLine("Log Date :" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
                sw.WriteLine("\n------------------------------------------------------------\n");
                sw.Close();
            }
            finally
            {
                // Re-arms the timer for one more run 2000 ms from now whether DoWork succeeded or
                // failed; the null check covers a callback arriving before OnStart has stored the
                // timer.
                if (monitorTimer != null)
                    monitorTimer.Change(2000, System.Threading.Timeout.Infinite);
            }
        }
        /// <summary>
        /// Checks whether the osCommerce orders table exists, opening an SSH session first when an SSH host is set.
        /// </summary>
        public bool CheckOrderV2()
        {

            // Both branches run SHOW TABLES and look for dbPrefix + "orders"; in SSH mode the
            // tunnel opened here stays connected after a successful check, so the helpers that
            // only reuse the session work only after this has run.
            try
            {
                MySqlConnection osCommerceConnection = new MySqlConnection();
                MySqlCommand myCmd = new MySqlCommand();

                // A non-empty SSH host switches to tunnel mode: MySQL is reached on
                // localhost:dbPort and every failure in this branch returns false rather than
                // falling through to the direct connection.
                if (!string.IsNullOrEmpty(sshHostName))
                {
                    // The SSH server is always contacted on port 22; sshPortNo is used only as the
                    // forward's remote port.
                    int port = 22;
                    try
                    {

                        // SSH create-session and connect 
                        if (session != null && session.isConnected())
                            session.disconnect();
                        // Any connected earlier session is dropped first so that only one tunnel
                        // holds the local port dbPort at a time.
                        session = jsch.getSession(sshUserName, sshHostName, port);
                        session.setHost(sshHostName);
                        session.setPassword(sshPassword);
                        // MyUserInfo answers yes to every prompt, so host-key questions raised
                        // during connect() are accepted without user input.
                        UserInfo ui = new MyUserInfo();
                        session.setUserInfo(ui);
                        session.connect();
                        // Local forward: connections to localhost on dbPort are carried through
                        // SSH to dbHostName on sshPortNo; both strings must parse as integers or
                        // Convert throws and the outer catch returns false.
                        session.setPortForwardingL(Convert.ToInt32(dbPort), dbHostName, Convert.ToInt32(sshPortNo));
                        if (session.isConnected())
                        {
                            try
                            {

                                osCommerceConnection = new MySqlConnection();
                                myCmd = new MySqlCommand();
                                //Set Connection String

                                osCommerceConnection.ConnectionString = "Server=localhost;Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";

                                //Open Connection
                                osCommerceConnection.Open();

                                //Create Command
                                myCmd = new MySqlCommand();
                                myCmd.Connection = osCommerceConnection;
                                // The database name is inserted straight into the statement text,
                                // since SHOW TABLES takes an identifier and not a bound parameter.
                                myCmd.CommandText = "SHOW TABLES IN " + dbName;

                                //Create a data reader and execute the SqlCommand
                                MySqlDataReader tableReader = myCmd.ExecuteReader();
                                // The flag is cleared on every non-matching name and set with a
                                // break on a match, so any non-empty list gives true only when the
                                // orders table is present; for example tables customers, orders
                                // with an empty prefix give false then true, while an empty result
                                // leaves it true.
                                bool flag = true;
                                while (tableReader.Read())
                                {
                                    // Only the table name is lowercased, so the match succeeds
                                    // only when dbPrefix is already lowercase; for example prefix
                                    // "shop_" matches a table named SHOP_ORDERS, but prefix
                                    // "Shop_" never matches.
                                    if (tableReader[0].ToString().ToLower() == dbPrefix + "orders")
                                    {
                                        flag = true;
                                        break;
                                    }
                                    else
                                    {
                                        flag = false;
                                    }
                                }
                                tableReader.Close();


                                myCmd.Dispose();
                                osCommerceConnection.Close();
                                // The SSH session is not disconnected on this path, which leaves
                                // the tunnel up for CheckOrderV3, GetShippingDetails and GetTotal.
                                return flag;
                            }
                            catch (SocketException socketEx)
                            {
                                // On a socket error the tunnel is torn down and a short message is
                                // written to the log stream; the method then returns false, so
                                // callers cannot tell this failure from a missing table.
                                session.disconnect();
                                FileStream fs = new FileStream(@"", FileMode.OpenOrCreate, FileAccess.Write);
                                StreamWriter sw = new StreamWriter(fs);
                                sw.WriteLine(socketEx.Message + "\n Socket Exception.Please try again.");
                                sw.Close();
                                fs.Close();
                                return false;

                            }
                            catch (Exception ex)
                            {
                                session.disconnect();
                                FileStream fs = new FileStream(@"", FileMode.OpenOrCreate, FileAccess.Write);
                                StreamWriter sw = new StreamWriter(fs);
                                sw.WriteLine(ex.Message);
                                sw.Close();
                                fs.Close();
                                return false;
                            }
                        }

                        else
                        {
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches failures while creating or connecting the session or setting up
                        // the forward, disconnects and returns false.
                        session.disconnect();
                        FileStream fs = new FileStream(@"", FileMode.OpenOrCreate, FileAccess.Write);
                        StreamWriter sw = new StreamWriter(fs);
                        sw.WriteLine(ex.Message);
                        sw.Close();
                        fs.Close();
                        return false;
                    }
                }

                osCommerceConnection = new MySqlConnection();
                string connectionString = string.Empty;
                // An empty port or "3306", the MySQL default, leaves Port out of the connection
                // string; any other value is passed through as written.
                if (dbPort == string.Empty || dbPort == "3306")
                {
                    connectionString = "Server=" + dbHostName + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                }
                else
                {
                    connectionString = "Server=" + dbHostName + ";Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                }
                osCommerceConnection.ConnectionString = connectionString;

                myCmd = new MySqlCommand();
                myCmd.Connection = osCommerceConnection;
                myCmd.CommandText = "SHOW TABLES IN " + dbName;

                //Open Connection
                osCommerceConnection.Open();

                MySqlDataReader tableReader1 = myCmd.ExecuteReader();
                bool flag1 = true;
                while (tableReader1.Read())
                {
                    if (tableReader1[0].ToString().ToLower() == dbPrefix + "orders")
                    {
                        flag1 = true;
                        break;
                    }
                    else
                    {
                        flag1 = false;
                    }
                }
                tableReader1.Close();


                myCmd.Dispose();
                osCommerceConnection.Close();
                return flag1;
            }
            catch (Exception ex)
            {
                // Failures on the direct path, such as an unreachable server or a bad login, are
                // logged with a timestamp and reported as false.
                FileStream fs = new FileStream(@"", FileMode.OpenOrCreate, FileAccess.Write);

                StreamWriter errorWr = new StreamWriter(fs);

                errorWr.BaseStream.Seek(0, SeekOrigin.End);

                errorWr.WriteLine(ex.Message + "\n\n" + ex.StackTrace);
                errorWr.WriteLine("Log Date :" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
                errorWr.WriteLine("\n------------------------------------------------------------\n");
                errorWr.Close();
                return false;
            }

        }
        /// <summary>
        /// Checks whether the osCommerce orders table exists, reusing the existing SSH session when an SSH host is set.
        /// </summary>
        public bool CheckOrderV3()
        {
            // Same table check as CheckOrderV2, but in SSH mode it only reuses the current session
            // and never opens one, so it depends on an earlier call having left the tunnel
            // connected.
            try
            {
                MySqlCommand myOscommand = new MySqlCommand();
                MySqlConnection myConn = new MySqlConnection();
                if (!string.IsNullOrEmpty(sshHostName))
                {
                    myConn = new MySqlConnection();
                    myOscommand = new MySqlCommand();
                    // A session that is not connected skips the check and falls through to the
                    // final return false; a null session throws here and the outer catch logs it
                    // and returns false.
                    if (session.isConnected())
                    {
                        try
                        {
                            myConn.ConnectionString = "Server=localhost;Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";

                            //Open Connection
                            myConn.Open();

                            myOscommand = new MySqlCommand();
                            myOscommand.Connection = myConn;
                            myOscommand.CommandText = "SHOW TABLES IN " + dbName;

                            //Create a data reader and execute the SqlCommand
                            MySqlDataReader myReader = myOscommand.ExecuteReader();
                            bool flag = true;
                            while (myReader.Read())
                            {
                                if (myReader[0].ToString().ToLower() == dbPrefix + "orders")
                                {
                                    flag = true;
                                    break;
                                }
                                else
                                {
                                    flag = false;
                                }
                            }
                            myReader.Close();


                            myOscommand.Dispose();
                            myConn.Close();
                            return flag;
                        }
                        catch (SocketException socketEx)
                        {
                            // Only SocketException is handled here, and it also drops the tunnel;
                            // any other error skips this block and reaches the outer catch, which
                            // logs it but leaves the session connected.
                            session.disconnect();
                            FileStream fs = new FileStream(@"", FileMode.OpenOrCreate, FileAccess.Write);
                            StreamWriter sw = new StreamWriter(fs);
                            sw.WriteLine(socketEx.Message + "\n Socket Exception.Please try again.");
                            sw.Close();
                            fs.Close();
                            return false;

                        }
                    }
                }
                else
                {
                    myConn = new MySqlConnection();
                    string connString = string.Empty;
                    // The direct connection string follows the same port rule as CheckOrderV2:
                    // Port is written only for values other than empty and "3306".
                    if (dbPort == string.Empty || dbPort == "3306")
                    {
                        connString = "Server=" + dbHostName + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                    }
                    else
                    {
                        connString = "Server=" + dbHostName + ";Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                    }
                    myConn.ConnectionString = connString;

                    myOscommand = new MySqlCommand();
                    myOscommand.Connection = myConn;
                    myOscommand.CommandText = "SHOW TABLES IN " + dbName;

                    //Open Connection
                    myConn.Open();
                    //Create a data reader and execute the SqlCommand
                    MySqlDataReader myReader = myOscommand.ExecuteReader();

                    bool flag = true;
                    while (myReader.Read())
                    {
                        if (myReader[0].ToString().ToLower() == dbPrefix + "orders")
                        {
                            flag = true;
                            break;
                        }
                        else
                        {
                            flag = false;
                        }
                    }
                    myReader.Close();


                    myOscommand.Dispose();
                    myConn.Close();
                    return flag;
                }
            }
            catch (Exception ex)
            {
                FileStream fs = new FileStream(@"", FileMode.OpenOrCreate, FileAccess.Write);

                StreamWriter errorWr = new StreamWriter(fs);

                errorWr.BaseStream.Seek(0, SeekOrigin.End);

                errorWr.WriteLine(ex.Message + "\n\n" + ex.StackTrace);
                errorWr.WriteLine("Log Date :" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
                errorWr.WriteLine("\n------------------------------------------------------------\n");
                errorWr.Close();
                return false;
            }
            // Reached only in SSH mode when the session is not connected, since every other path
            // returns from inside the branches.
            return false;
        }
        /// <summary>
        /// Get shipping amount and shipping method from Osommerice
        /// </summary>
        public string[] GetShippingDetails(int version, string orderID)
        {
            // Result slots: index 0 gets the title and index 1 the value of the order's
            // ot_shipping row; both stay null if the SSH path fails or the session is down.
            string[] arrString = new string[2];


            if (!string.IsNullOrEmpty(sshHostName))
            {
                try
                {

                    // Only an already connected session is used; otherwise the method returns the
                    // array with both slots null rather than null itself.
                    if (session.isConnected())
                    {
                        // Databases connection and the Query execution.

                        try
                        {
                            // In SSH mode, exceptions other than SocketException are swallowed by
                            // the empty catch blocks below, so callers get the partly filled array
                            // instead of an error.
                            MySqlConnection osCommerceConnection = new MySqlConnection();
                            MySqlCommand myCmd = new MySqlCommand();
                            osCommerceConnection.ConnectionString = "Server=localhost;Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                            osCommerceConnection.Open();
                            myCmd = new MySqlCommand();
                            myCmd.Connection = osCommerceConnection;

                            // The table name is built from the trimmed prefix while the order id
                            // is bound as @orderID, which the MySQL provider accepts as a named
                            // parameter.
                            myCmd.CommandText = "SELECT title,value FROM " + dbPrefix.Trim() + "orders_total WHERE orders_id =@orderID AND class='ot_shipping'";
                            myCmd.Parameters.AddWithValue("@orderID", orderID);

                            MySqlDataAdapter myAdap = new MySqlDataAdapter(myCmd);

                            DataSet myds = new DataSet();

                            myAdap.Fill(myds);

                            if (myds == null)
                            {
                                return null;
                            }
                            // No shipping row for the order gives null, which callers must tell
                            // apart from an array whose slots are null.
                            if (myds.Tables[0].Rows.Count == 0)
                            {
                                return null;
                            }
                            // Only the first returned row is used when an order has more than one
                            // ot_shipping line.
                            arrString[0] = myds.Tables[0].Rows[0][0].ToString();
                            arrString[1] = myds.Tables[0].Rows[0][1].ToString();
                            myCmd.Dispose();
                            osCommerceConnection.Close();
                        }
                        catch (SocketException socketEx)
                        {
                            // On a socket error the tunnel is dropped and logged; the array is
                            // returned with whatever slots were filled, which here is none.
                            session.disconnect();
                            FileStream fs = new FileStream(@"", FileMode.OpenOrCreate, FileAccess.Write);
                            StreamWriter sw = new StreamWriter(fs);
                            sw.WriteLine(socketEx.Message + "\n Socket Exception.Please try again.");
                            sw.Close();
                            fs.Close();

                        }
                        catch
                        {
                        }
                    }

                }
                catch
                {
                }
            }
            else
            {
                // Direct mode has no try block, so connection and query errors propagate to the
                // caller instead of being logged.
                MySqlConnection osCommerceConnection = new MySqlConnection();

                string connString = string.Empty;
                if (dbPort == string.Empty || dbPort == "3306")
                {
                    connString = "Server=" + dbHostName + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                }
                else
                {
                    connString = "Server=" + dbHostName + ";Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                }
                osCommerceConnection.ConnectionString = connString;
                MySqlCommand myCmd = new MySqlCommand();
                myCmd.Connection = osCommerceConnection;

                myCmd.CommandText = "SELECT title,value FROM " + dbPrefix.Trim() + "orders_total WHERE orders_id =@orderID AND class='ot_shipping'";
                myCmd.Parameters.AddWithValue("@orderID", orderID);
                osCommerceConnection.Open();
                MySqlDataAdapter myAdap = new MySqlDataAdapter(myCmd);

                DataSet myds = new DataSet();

                myAdap.Fill(myds);

                myCmd.Dispose();
                osCommerceConnection.Close();


                if (myds == null)
                {
                    return null;
                }
                if (myds.Tables[0].Rows.Count == 0)
                {
                    return null;
                }
                arrString[0] = myds.Tables[0].Rows[0][0].ToString();
                arrString[1] = myds.Tables[0].Rows[0][1].ToString();

            }
            // Reached with both slots set on success, or with nulls when the SSH path did not
            // complete.
            return arrString;
        }
        /// <summary>
        /// Get Total after including shipping,tax and all modules from Oscommerice
        /// </summary>
        public string GetTotal(int version, string orderID)
        {
            // Returns the value of the order's ot_total row as text; the empty string is returned
            // whenever no value was read and the null early return does not apply.
            string total = string.Empty;
            if (!string.IsNullOrEmpty(sshHostName))
            {
                try
                {

                    // A session that is not connected skips the query and the method returns the
                    // empty string.
                    if (session.isConnected())
                    {
                        // Databases connection and the Query execution.
                        try
                        {
                            MySqlConnection osCommerceConnection = new MySqlConnection();
                            MySqlCommand myCmd = new MySqlCommand();
                            osCommerceConnection.ConnectionString = "Server=localhost;Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                            osCommerceConnection.Open();
                            myCmd = new MySqlCommand();
                            myCmd.Connection = osCommerceConnection;

                            myCmd.CommandText = "SELECT value FROM " + dbPrefix.Trim() + "orders_total WHERE orders_id =@orderID AND class='ot_total'";
                            myCmd.Parameters.AddWithValue("@orderID", orderID);

                            MySqlDataAdapter myAdap = new MySqlDataAdapter(myCmd);
                            DataSet myds = new DataSet();

                            myAdap.Fill(myds);

                            if (myds == null)
                            {
                                return null;
                            }
                            // In SSH mode a missing ot_total row returns null, while direct mode
                            // below returns the empty string for the same case, so callers should
                            // handle both.
                            if (myds.Tables[0].Rows.Count == 0)
                            {
                                return null;
                            }
                            total = myds.Tables[0].Rows[0][0].ToString();
                            myCmd.Dispose();
                            osCommerceConnection.Close();
                        }
                        catch (SocketException socketEx)
                        {
                            session.disconnect();
                            FileStream fs = new FileStream(@"", FileMode.OpenOrCreate, FileAccess.Write);
                            StreamWriter sw = new StreamWriter(fs);
                            sw.WriteLine(socketEx.Message + "\n Socket Exception.Please try again.");
                            sw.Close();
                            fs.Close();

                        }
                        catch
                        {
                            // Unlike GetShippingDetails, non-socket errors are rethrown here and
                            // again by the outer handler, so they reach the caller.
                            throw;
                        }
                    }

                }
                catch
                {
                    throw;
                }
            }
            else
            {
                // Direct mode has no handler, so errors propagate; the connection is closed before
                // the row count is checked.
                MySqlConnection osCommerceConnection = new MySqlConnection();

                string connString = string.Empty;
                if (dbPort == string.Empty || dbPort == "3306")
                {
                    connString = "Server=" + dbHostName + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                }
                else
                {
                    connString = "Server=" + dbHostName + ";Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                }
                osCommerceConnection.ConnectionString = connString;
                MySqlCommand myCmd = new MySqlCommand();
                myCmd.Connection = osCommerceConnection;

                myCmd.CommandText = "SELECT value FROM " + dbPrefix.Trim() + "orders_total WHERE orders_id =@orderID AND class='ot_total'";
                myCmd.Parameters.AddWithValue("@orderID", orderID);
                osCommerceConnection.Open();
                MySqlDataAdapter myAdap = new MySqlDataAdapter(myCmd);
                DataSet myds = new DataSet();

                myAdap.Fill(myds);

                myCmd.Dispose();
                osCommerceConnection.Close();

                if (myds == null)
                {
                    return string.Empty;
                }
                // No ot_total row gives the empty string here.
                if (myds.Tables[0].Rows.Count == 0)
                {
                    return string.Empty;
                }
                total = myds.Tables[0].Rows[0][0].ToString();

            }
            return total;
        }

        /// <summary>
        /// Stores one order in the message store: a message_schema row, then the order text as a
        /// mail_attachment linked by MessageID, then the partner's new LastUpdatedDate, then the
        /// order's status change in the shop database; each step opens and closes the same ODBC
        /// connection.
        /// </summary>
        private void SaveOrder(StringBuilder sb, string orderId, string tradingPartnerName)
        {
            OdbcConnection conn = new OdbcConnection();

            conn.ConnectionString = connectionString;

            OdbcCommand odbcCmd = new OdbcCommand();

            odbcCmd.Connection = conn;
            // The connection is opened before the try block, so a failure to open propagates to
            // the caller instead of being logged.
            conn.Open();


            MemoryStream memStream = null;

            // Attachment name: a fixed prefix, then the partner name and order id separated by
            // spaces.
            string fileName = "eBay  " + tradingPartnerName + " " + orderId;

            try
            {
                string str = sb.ToString();

                // ASCII encoding replaces every character outside 0–127 with '?', so the stored
                // attachment keeps only ASCII text.
                byte[] byteArray = System.Text.Encoding.ASCII.GetBytes(str);

                memStream = new MemoryStream(byteArray);
                BinaryReader reader = new BinaryReader(memStream);

                string date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                // The BinaryReader reads back the whole stream, giving the same bytes as
                // byteArray, which become the value of the binary attachment parameter.
                OdbcParameter fileAttachment = new OdbcParameter("parameterName",
                   reader.ReadBytes((int)memStream.Length));

                var query = string.Empty;

                //Insert into Message Schema

                query = "INSERT INTO message_schema (MessageDate,Status,FromAddress,Subject,ReadFlag,TradingPartnerID,MailProtocolId) ";
                // New messages get Status '10' and ReadFlag 0; the five ? markers take
                // MessageDate, FromAddress, Subject, TradingPartnerID and MailProtocolId in that
                // order.
                query += "VALUES (?,'10',?,?,0,?,?)";

                odbcCmd.CommandText = query;
                // Parameters are bound by position, so these five must be added in the order of
                // the ? markers in the VALUES list.
                odbcCmd.Parameters.AddWithValue("@messageDate", date);
                odbcCmd.Parameters.AddWithValue("@fromAddress", tradingPartnerName ?? string.Empty);
                odbcCmd.Parameters.AddWithValue("@subject", "Order " + orderId);
                odbcCmd.Parameters.AddWithValue("@tpID", tpID ?? string.Empty);
                odbcCmd.Parameters.AddWithValue("@mailID", mailID ?? string.Empty);
                odbcCmd.ExecuteNonQuery();
                odbcCmd.Dispose();
                conn.Close();

                conn.Open();
                OdbcCommand messageIdCmd = new OdbcCommand();
                messageIdCmd.Connection = conn;
                // The insert returns no id, so the new MessageID is found by matching the same
                // timestamp, subject and partner and taking the largest; two saves of one order in
                // the same second match the same rows and both get the higher id.
                messageIdCmd.CommandText = "SELECT MAX(MessageID) FROM message_schema WHERE MessageDate=? AND Subject=? AND TradingPartnerID=?";
                messageIdCmd.Parameters.AddWithValue("@messageDate", date);
                messageIdCmd.Parameters.AddWithValue("@subject", "Order " + orderId);
                messageIdCmd.Parameters.AddWithValue("@tpID", tpID ?? string.Empty);

                object obj = messageIdCmd.ExecuteScalar();

                messageIdCmd.Dispose();
                conn.Close();

                string attachQuery = string.Empty;

                if (obj != null)
                {
                    // The MessageID is written into the statement text, while the name and file
                    // bytes are bound to the two ? markers.
                    attachQuery = "INSERT INTO mail_attachment (MessageID,AttachName,AttachFile,Status) VALUES ("
                        + obj.ToString() + ",?,?,'10')";
                }
                OdbcCommand attachOdbcCmd = new OdbcCommand();
                conn.Open();
                attachOdbcCmd.Connection = conn;
                attachOdbcCmd.CommandText = attachQuery;

                // The attachment name must be added before the file parameter to line up with the
                // AttachName and AttachFile markers.
                attachOdbcCmd.Parameters.AddWithValue("@attachName", fileName);
                attachOdbcCmd.Parameters.Add(fileAttachment);

                attachOdbcCmd.ExecuteNonQuery();

                conn.Close();

                reader.Close();
                memStream.Close();

                //Last Updated Date
                string updatedate = " UPDATE trading_partner_schema SET LastUpdatedDate = ?" +
                                                  " WHERE TradingPartnerID =?";

                // LastUpdatedDate is set to the message timestamp in 24-hour "yyyy-MM-dd HH:mm:ss"
                // form, which DoWork reads back and parses on its next run.
                OdbcCommand updateOdbcCmd = new OdbcCommand();
                conn.Open();
                updateOdbcCmd.Connection = conn;
                updateOdbcCmd.CommandText = updatedate;
                updateOdbcCmd.Parameters.AddWithValue("@lastUpdatedDate", date);
                updateOdbcCmd.Parameters.AddWithValue("@tpID", tpID ?? string.Empty);
                updateOdbcCmd.ExecuteNonQuery();
                updateOdbcCmd.Dispose();
                conn.Close();
                // Runs only after the store writes succeed; its false result is not checked, so a
                // failed status change leaves the order saved but not updated.
                UpdatePendingStatus(orderId);
            }
            catch (Exception ex)
            {
                // Any failure after the connection opened is logged with a timestamp, and the
                // steps already committed stay in place.
                FileStream fs = new FileStream(@"", FileMode.OpenOrCreate, FileAccess.Write);

                StreamWriter errorWr = new StreamWriter(fs);

                errorWr.BaseStream.Seek(0, SeekOrigin.End);

                errorWr.WriteLine(ex.Message + "\n\n" + ex.StackTrace);
                errorWr.WriteLine("Log Date :" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
                errorWr.WriteLine("\n------------------------------------------------------------\n");
                errorWr.Close();
            }

        }
        /// <summary>
        /// Sets the order's status to the id of the 'Processing' status in the shop database, using
        /// a fresh SSH tunnel in SSH mode; returns true on success and false after logging on
        /// failure.
        /// </summary>
        public bool UpdatePendingStatus(string orderID)
        {
            try
            {
                MySqlConnection osCommerceConnection = new MySqlConnection();
                MySqlCommand myCmd = new MySqlCommand();

                if (!string.IsNullOrEmpty(sshHostName))
                {
                    int port = 22;
                    try
                    {

                        // SSH create-session and connect 
                        if (session != null && session.isConnected())
                            session.disconnect();
                        // Always builds a new session, dropping any tunnel CheckOrderV2 left open,
                        // and disconnects it before returning, so calls that need the tunnel must
                        // come before this or reopen it with CheckOrderV2.
                        session = jsch.getSession(sshUserName, sshHostName, port);
                        session.setHost(sshHostName);
                        session.setPassword(sshPassword);
                        UserInfo ui = new MyUserInfo();
                        session.setUserInfo(ui);
                        session.connect();
                        session.setPortForwardingL(Convert.ToInt32(dbPort), dbHostName, Convert.ToInt32(sshPortNo));
                        if (session.isConnected())
                        {
                            try
                            {

                                osCommerceConnection = new MySqlConnection();
                                myCmd = new MySqlCommand();
                                //Set Connection String

                                osCommerceConnection.ConnectionString = "Server=localhost;Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";

                                //Open Connection
                                osCommerceConnection.Open();

                                //Create Command
                                myCmd = new MySqlCommand();
                                myCmd.Connection = osCommerceConnection;
                                // Looks up the id of the status named 'Processing' under the
                                // prefixed order_status table.
                                myCmd.CommandText = " SELECT order_status_id FROM " + dbPrefix.Trim() + "order_status WHERE order_status_name = 'Processing'";

                                //Create a data reader and execute the SqlCommand
                                MySqlDataReader myReader = myCmd.ExecuteReader();
                                int orderStatus = 0;
                                while (myReader.Read())
                                {
                                    // The last matching row wins; with no matching row orderStatus
                                    // stays 0 and the update below writes 0.
                                    orderStatus = Convert.ToInt32(myReader[0].ToString());

                                }
                                myReader.Close();


                                myCmd.Dispose();
                                osCommerceConnection.Close();

                                osCommerceConnection = new MySqlConnection();
                                myCmd = new MySqlCommand();
                                osCommerceConnection.ConnectionString = "Server=localhost;Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                                osCommerceConnection.Open();
                                myCmd = new MySqlCommand();
                                myCmd.Connection = osCommerceConnection;

                                // The status id is an int joined into the text, while the order id
                                // is bound as @orderID; for example id 2 with prefix "shop_" gives
                                // UPDATE shop_orders SET orders_status = 2 WHERE orders_id =
                                // @orderID.
                                myCmd.CommandText = "UPDATE " + dbPrefix.Trim() + "orders SET orders_status = " + orderStatus + " WHERE orders_id = @orderID";
                                myCmd.Parameters.AddWithValue("@orderID", orderID);
                                myCmd.ExecuteNonQuery();
                                myCmd.Dispose();
                                osCommerceConnection.Close();
                                // The tunnel is closed on success too, so the shared session is
                                // disconnected after every SSH-mode call.
                                session.disconnect();
                                return true;
                            }
                            catch (SocketException socketEx)
                            {
                                session.disconnect();
                                FileStream fs = new FileStream(@"", FileMode.OpenOrCreate, FileAccess.Write);
                                StreamWriter sw = new StreamWriter(fs);
                                sw.WriteLine(socketEx.Message + "\n Socket Exception.Please try again.");
                                sw.Close();
                                fs.Close();
                                return false;

                            }
                            catch (Exception ex)
                            {
                                session.disconnect();
                                FileStream fs = new FileStream(@"", FileMode.OpenOrCreate, FileAccess.Write);
                                StreamWriter sw = new StreamWriter(fs);
                                sw.WriteLine(ex.Message);
                                sw.Close();
                                fs.Close();
                                return false;
                            }
                        }

                        else
                        {
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        session.disconnect();
                        FileStream fs = new FileStream(@"", FileMode.OpenOrCreate, FileAccess.Write);
                        StreamWriter sw = new StreamWriter(fs);
                        sw.WriteLine(ex.Message);
                        sw.Close();
                        fs.Close();
                        return false;
                    }
                }

                osCommerceConnection = new MySqlConnection();
                string connectionString = string.Empty;
                // Direct mode uses the same port rule as the other helpers and then runs the same
                // status lookup and update on separate connections.
                if (dbPort == string.Empty || dbPort == "3306")
                {
                    connectionString = "Server=" + dbHostName + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                }
                else
                {
                    connectionString = "Server=" + dbHostName + ";Port=" + dbPort + ";User id=" + dbUserName + ";Pwd=" + dbPassword + ";Database=" + dbName + ";Connection Timeout = 30;";
                }
                osCommerceConnection.ConnectionString = connectionString;

                myCmd = new MySqlCommand();
                myCmd.Connection = osCommerceConnection;

                //Open Connection
                osCommerceConnection.Open();

                // With no row named 'Processing', orderStatus1 stays 0 and the update sets
                // orders_status to 0.
                myCmd.CommandText = "SELECT order_status_id FROM " + dbPrefix.Trim() + "order_status WHERE order_status_name = 'Processing'";
                //Create a data reader and execute the SqlCommand
                MySqlDataReader myReader1 = myCmd.ExecuteReader();
                int orderStatus1 = 0;
                while (myReader1.Read())
                {
                    orderStatus1 = Convert.ToInt32(myReader1[0].ToString());

                }
                myReader1.Close();


                myCmd.Dispose();
                osCommerceConnection.Close();

                osCommerceConnection = new MySqlConnection();
                myCmd = new MySqlCommand();
                osCommerceConnection.ConnectionString = connectionString;
                osCommerceConnection.Open();
                myCmd = new MySqlCommand();
                myCmd.Connection = osCommerceConnection;

                // Same statement as the SSH path; connectionString here is the local variable
                // built above, not the ODBC field of the same name.
                myCmd.CommandText = "UPDATE " + dbPrefix.Trim() + "orders SET orders_status = " + orderStatus1 + " WHERE orders_id = @orderID";
                myCmd.Parameters.AddWithValue("@orderID", orderID);
                myCmd.ExecuteNonQuery();
                myCmd.Dispose();
                osCommerceConnection.Close();
                return true;

            }
            catch (Exception ex)
            {
                // Errors on the direct path, including a non-numeric status id, are logged with a
                // timestamp and reported as false.
                FileStream fs = new FileStream(@"", FileMode.OpenOrCreate, FileAccess.Write);

                StreamWriter errorWr = new StreamWriter(fs);

                errorWr.BaseStream.Seek(0, SeekOrigin.End);

                errorWr.WriteLine(ex.Message + "\n\n" + ex.StackTrace);
                errorWr.WriteLine("Log Date :" + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
                errorWr.WriteLine("\n------------------------------------------------------------\n");
                errorWr.Close();

                return false;
            }
        }
        /// <summary>
        /// Callback object JSch consults during authentication and host-key checks; each prompt
        /// gets a fixed answer, so a session can connect without any user.
        /// </summary>
        public class MyUserInfo : UserInfo
        {
            private string passwd;

            public string getPassword()
            {
                // Returns the field passwd, which nothing in this class assigns, so it yields
                // null; the password is supplied through session.setPassword.
                return passwd;
            }

            public Boolean promptYesNo(string str)
            {
                // Returning true answers yes to every yes/no question JSch asks, including whether
                // to accept an unknown host key.
                return true;
            }

            public string getPassphrase()
            {
                // No key passphrase is provided.
                return null;
            }

            public Boolean promptPassphrase(string message)
            {
                // Returns true without supplying a passphrase.
                return true;
            }

            public Boolean promptPassword(string message)
            {
                // Returns true; the password itself comes from setPassword.
                return true;
            }

            /// <summary>
            /// Messages from JSch are discarded.
            /// </summary>
            public void showMessage(string message)
            {
            }
        }
    }
}

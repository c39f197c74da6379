/*
 * Runs as a Windows service that polls an ODBC database for one trading partner and stores
 * incoming orders as messages. A timer tick reads the partner's LastUpdatedDate and hands it to
 * GetOrderByTradingPartner. SaveOrder writes an order's text as a message row plus an attachment
 * row, then moves LastUpdatedDate to the save time, so the next poll starts from there. The
 * connection string and the tpID and mailID fields are shared by every step, and the static
 * polling flag keeps ticks from overlapping.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Text;
using System.Threading;
namespace Monitor
{
    public partial class eBay : ServiceBase
    {
        private static System.Threading.Timer monitorTimer;
        /// <summary>
        /// 0 when idle and 1 while a poll runs; changed only through Interlocked, so pool threads
        /// see one value.
        /// </summary>
        private static int polling = 0;
        string connectionString = String.Empty;
        string tpID = String.Empty;
        string mailID = String.Empty;
        string eBayType = String.Empty;
        /// <summary>
        /// AutoLog records start, stop, pause and continue in the Application event log.
        /// </summary>
        public eBay()
        {
            this.ServiceName = String.Empty;
            CanStop = true;
            CanPauseAndContinue = true;
            AutoLog = true;
        }
        protected override void OnStart(string[] args)
        {
            try
            {
                TimerCallback callback = new TimerCallback(DoWork);
                // Polls every two seconds after a one-second delay. The static field keeps the
                // timer referenced while the service runs. Callbacks run on pool threads; a tick
                // that arrives while a poll is still running is skipped.
                monitorTimer = new System.Threading.Timer(callback, null, 1000, 2000);

            }
            catch (Exception ex)
            {
                // Opens the log in OpenOrCreate mode and seeks to its end, so each error is
                // appended after earlier entries instead of overwriting them.
                System.IO.FileStream fs = new System.IO.FileStream(string.Empty, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                System.IO.StreamWriter m_streamWriter = new System.IO.StreamWriter(fs);
                m_streamWriter.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                m_streamWriter.WriteLine(ex.Message + "\n\n" + ex.StackTrace);
                m_streamWriter.WriteLine("Log Date :" + System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
                m_streamWriter.WriteLine("\n------------------------------------------------------------\n");

                //close the stream
                m_streamWriter.Close();
            }
        }
        private void DoWork(Object state)
        {
            // Sets polling from 0 to 1 in one atomic step; if it was already 1, another poll owns
            // the work and this tick does nothing.
            if (Interlocked.CompareExchange(ref polling, 1, 0) != 0)
                return;
            try
            {
                OdbcConnection con;
                con = new OdbcConnection();
                con.ConnectionString = connectionString;
                OdbcCommand cmd = new OdbcCommand();
                cmd.Connection = con;
                cmd.CommandText = "SELECT LastUpdatedDate FROM trading_partner_schema WHERE TradingPartnerID=?";
                cmd.Parameters.AddWithValue("TradingPartnerID", tpID);
                con.Open();
                OdbcDataReader reader = cmd.ExecuteReader();
                // Fallback when the partner has no row: poll from five minutes before now. With
                // several rows, the last one read wins.
                string lastDate = System.DateTime.Now.AddMinutes(-5).ToString();
                while (reader.Read())
                {
                    // The value makes a round trip through text, so Convert.ToDateTime parses it
                    // with the current culture. A NULL column reads as an empty string, which
                    // fails to parse and ends the tick in the log below.
                    lastDate = reader[0].ToString();
                }
                reader.Close();
                con.Close();
                GetOrderByTradingPartner(Convert.ToDateTime(lastDate));
            }
            catch (Exception ex)
            {
                System.IO.FileStream fs = new System.IO.FileStream(string.Empty, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                System.IO.StreamWriter m_streamWriter = new System.IO.StreamWriter(fs);
                m_streamWriter.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                m_streamWriter.WriteLine(ex.Message);
                m_streamWriter.WriteLine("Log Date :" + System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
                m_streamWriter.WriteLine("\n------------------------------------------------------------\n");
                //close the stream
                m_streamWriter.Close();
            }
            finally
            {
                // Clears the flag even after a failure, so the next tick can poll again.
                Interlocked.Exchange(ref polling, 0);
            }
        }
        private void SaveOrder(StringBuilder sb, string orderId, string tradingPartnerName)
        {
            OdbcConnection con = new OdbcConnection();
            con.ConnectionString = connectionString;
            OdbcCommand cmd = new OdbcCommand();
            cmd.Connection = con;
            con.Open();
            System.IO.MemoryStream m_stream = null;
            // With partner P and order 42 this gives "eBay  P 42", with two spaces after eBay.
            string attachName = "eBay  " + tradingPartnerName + " " + orderId;
            try
            {
                string attachFile = sb.ToString();
                // ASCII encoding turns any non-ASCII character into '?', so the stored attachment
                // is one byte per character.
                byte[] attachFileByte = Encoding.ASCII.GetBytes(attachFile);
                m_stream = new System.IO.MemoryStream(attachFileByte);
                // Reading the whole stream back yields the same bytes, which become the attachment
                // parameter.
                System.IO.BinaryReader reader = new System.IO.BinaryReader(m_stream);
                string date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                OdbcParameter attachFileParameter = new OdbcParameter("parameterName",
                                                                 reader.ReadBytes((int)(m_stream.Length)));

                // The ODBC provider binds ? markers by position, not by name, so the AddWithValue
                // calls below must follow the column order of the statement.
                cmd.CommandText = @"INSERT INTO message_schema (MessageDate,Status,FromAddress,Subject,ReadFlag,TradingPartnerID,MailProtocolId) VALUES
                                (?,'10',?,?,0,?,?)";
                // The same date text is reused in the ID lookup and the LastUpdatedDate update, so
                // all three statements agree to the second.
                cmd.Parameters.AddWithValue("MessageDate", date);
                cmd.Parameters.AddWithValue("FromAddress", tradingPartnerName);
                cmd.Parameters.AddWithValue("Subject", "Order " + orderId);
                cmd.Parameters.AddWithValue("TradingPartnerID", tpID);
                cmd.Parameters.AddWithValue("MailProtocolId", mailID);
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                con.Close();
                con.Open();
                OdbcCommand cmd1 = new OdbcCommand();
                cmd1.Connection = con;
                // The highest MessageID with this row's date, subject and partner is taken as the
                // ID of the row just inserted, so a message that another program inserts between
                // the two statements is not picked.
                cmd1.CommandText = "SELECT MAX(MessageID) FROM message_schema WHERE MessageDate=? AND Subject=? AND TradingPartnerID=?";
                cmd1.Parameters.AddWithValue("MessageDate", date);
                cmd1.Parameters.AddWithValue("Subject", "Order " + orderId);
                cmd1.Parameters.AddWithValue("TradingPartnerID", tpID);
                object obj = cmd1.ExecuteScalar();
                cmd1.Dispose();
                con.Close();
                string sql1 = string.Empty;
                if (obj != null)
                {
                    sql1 = @"INSERT INTO mail_attachment (MessageID,AttachName,AttachFile,Status) VALUES (?,?,?,'10')";
                }
                OdbcCommand cmd2 = new OdbcCommand();
                con.Open();
                cmd2.Connection = con;
                cmd2.CommandText = sql1;

                // The message ID is passed as text, and the attachment parameter built earlier is
                // bound last to match the third ? marker.
                cmd2.Parameters.AddWithValue("MessageID", Convert.ToString(obj));
                cmd2.Parameters.AddWithValue("AttachName", attachName);
                cmd2.Parameters.Add(attachFileParameter);
                cmd2.ExecuteNonQuery();
                //Close the database connection
                con.Close();

                reader.Close();
                m_stream.Close();
                //To Update LastUpdatedDate
                string sql2 = @" UPDATE trading_partner_schema SET LastUpdatedDate = ? WHERE TradingPartnerID =?";

                // Moving LastUpdatedDate to the save time makes the next DoWork tick read this
                // moment as its starting point.
                OdbcCommand cmd3 = new OdbcCommand();
                con.Open();
                cmd3.Connection = con;
                cmd3.CommandText = sql2;
                cmd3.Parameters.AddWithValue("LastUpdatedDate", date);
                cmd3.Parameters.AddWithValue("TradingPartnerID", tpID);
                cmd3.ExecuteNonQuery();
                cmd3.Dispose();
                con.Close();
            }
            catch (Exception ex)
            {
                // Logs the message and stack trace the same way OnStart does; statements that ran
                // before the failure are not undone here.
                System.IO.FileStream fs = new System.IO.FileStream(string.Empty, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                System.IO.StreamWriter m_streamWriter = new System.IO.StreamWriter(fs);
                m_streamWriter.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                m_streamWriter.WriteLine(ex.Message + "\n\n" + ex.StackTrace);
                m_streamWriter.WriteLine("Log Date :" + System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
                m_streamWriter.WriteLine("\n------------------------------------------------------------\n");
                //close the stream
                m_streamWriter.Close();
            }
        }
    }
}

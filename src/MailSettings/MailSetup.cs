/*
 * Holds one mail account's settings and saves them to MySQL; static methods read back the saved
 * setup, new mail, attachments and unread messages. The constructor turns the text protocol and
 * port inputs into numbers. SaveMailSetupDetails runs a fixed delete query and then a query built
 * with String.Format from the fields. The password is included only when IsPasswordRemembered is
 * true, so set that property before saving. Each database method catches exceptions, logs them and
 * returns false or null instead of throwing.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;

namespace MailSettings
{
    public class MailSetup
    {
        private int m_MailProtcolID, m_InPort, m_OutPort;
        private string m_IncommingServer, m_OutgoingServer, m_UserName, m_Email, m_Password;
        private bool m_IsPasswordRemembered, m_IsSSL;
        private bool m_IsAuto, m_IsSend, m_IsRecieve;
        private int m_scheduleInMin;

        public MailSetup(string mProtocol, string inServer, string outServer, string inPort, string outPort, bool isSSL, string userName, string email, string Pass,
            bool isAuto, bool isSend, bool isReceive, int inMin
            )
        {
            m_MailProtcolID = TradingPartner.GetProtocolId(mProtocol);
            // Convert.ToInt16 returns 0 for a null string and throws for non-numeric text or
            // values above 32767, for example "70000". Nothing in the constructor catches these
            // exceptions.
            m_InPort = Convert.ToInt16(inPort);
            m_OutPort = Convert.ToInt16(outPort);
            m_IsSSL = isSSL;
            m_IncommingServer = inServer;
            m_OutgoingServer = outServer;
            m_UserName = userName;
            m_Email = email;
            m_Password = Pass;
            m_IsAuto = isAuto;
            m_IsSend = isSend;
            m_IsRecieve = isReceive;
            m_scheduleInMin = inMin;
        }

        /// <summary>
        /// Leaves every field at its default: zero ports, null strings and false flags.
        /// </summary>
        public MailSetup()
        {

        }
        public bool IsPasswordRemembered
        {
            get { return m_IsPasswordRemembered; }
            set { m_IsPasswordRemembered = value; }
        }

        /// <summary>
        /// Escapes text before it is placed inside a SQL literal. Null stays null, which
        /// String.Format then writes as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : MySqlHelper.EscapeString(value);
        }

        public bool SaveMailSetupDetails()
        {
            String deletequery = SQLQueries.Queries.SQ008;
            String query = String.Empty;
            // SQ006 takes the password. SQ007 has no password argument, so every placeholder after
            // the email is one index lower than in SQ006.
            if (IsPasswordRemembered)
                query = String.Format(SQLQueries.Queries.SQ006, m_MailProtcolID, m_InPort, m_OutPort, m_IsSSL, EscapeSql(m_IncommingServer), EscapeSql(m_OutgoingServer), EscapeSql(m_UserName), EscapeSql(m_Email), EscapeSql(m_Password), m_IsAuto, m_IsSend, m_IsRecieve, m_scheduleInMin);
            else
                query = String.Format(SQLQueries.Queries.SQ007, m_MailProtcolID, m_InPort, m_OutPort, m_IsSSL, EscapeSql(m_IncommingServer), EscapeSql(m_OutgoingServer), EscapeSql(m_UserName), EscapeSql(m_Email), m_IsAuto, m_IsSend, m_IsRecieve, m_scheduleInMin);

            Int32 successQuery = 0;
            try
            {
                // The result of the delete is ignored. Success depends only on the row count of
                // the second query.
                DBConnection.MySqlDataAcess.ExecuteNonQuery(deletequery);
                successQuery = DBConnection.MySqlDataAcess.ExecuteNonQuery(query);
                // A count of zero is treated as failure even when no exception was thrown.
                if (successQuery > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                // Logs the message first and then the stack trace, and reports the failure as
                // false.
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                return false;
            }
        }


        public static DataSet GetMailSetupDetails()
        {
            String query = SQLQueries.Queries.SQ015;
            try
            {
                // Callers must check for null, which means the query failed.
                return DBConnection.MySqlDataAcess.ExecuteDataset(query);
            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                return null;
            }
        }

        public static DataSet GetNewMail()
        {
            String query = SQLQueries.Queries.SQ048;
            try
            {
                return DBConnection.MySqlDataAcess.ExecuteDataset(query);
            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                return null;
            }
        }

        public static DataSet GetAttchmentById(Int32 Id)
        {
            // Id is an Int32 and is written straight into the query text, so it needs no escaping.
            String query = String.Format(SQLQueries.Queries.SQ049, Id);
            try
            {
                return DBConnection.MySqlDataAcess.ExecuteDataset(query);
            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                return null;
            }
        }

        public static DataSet GetUnReadMail()
        {
            String query = SQLQueries.Queries.SQLGetMsg;
            try
            {
                return DBConnection.MySqlDataAcess.ExecuteDataset(query);
            }
            catch (Exception ex)
            {
                // Unlike the other readers, this one logs only the message and not the stack
                // trace.
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                return null;
            }
        }
    }
}

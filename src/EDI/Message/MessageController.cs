/*
 * Stores and reads mail messages and their attachments in a MySQL database by formatting SQL
 * templates with escaped string values. Most methods catch and log exceptions and return false,
 * null, 0 or nothing instead; ShowMessages has no catch. SaveMessage writes the new row's id back
 * onto the Message, while SaveAttachment reads each attachment's own MessageID, so those ids must
 * be set before attachments are saved. Dates are written to the minute as yyyy-MM-dd HH:mm.
 */
using System;
using System.Data;
using System.Net.Mail;
using BriveVel;
using System.Data.SqlClient;
using System.Data.Odbc;
using EDI.Constant;
using System.IO;
using DBConnection;

namespace EDI.Message
{
    public class MessageController
    {
        /// <summary>
        /// Escapes quotes and similar characters for MySQL; null passes through and is then
        /// formatted as an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : MySql.Data.MySqlClient.MySqlHelper.EscapeString(value);
        }

        public bool SaveMessage(Message message)
        {
            try
            {
                // Ten values fill SQ021: both dates, the escaped addresses, the reference id,
                // subject and body, the raw status and read flag, and the escaped Cc.
                string strQuery = string.Format(SQLQueries.Queries.SQ021, message.MessageDate.ToString("yyyy-MM-dd HH:mm"), message.ArchiveDate.ToString("yyyy-MM-dd HH:mm"), EscapeSql(message.FromAddress), EscapeSql(message.ToAddress), EscapeSql(message.RefMessageId), EscapeSql(message.Subject), EscapeSql(message.Body), message.Status, message.ReadFlag, EscapeSql(message.Cc));
                // The message takes this insert's own Id, whatever other messages are stored
                // meanwhile.
                message.MessageID = Convert.ToInt32(DBConnection.MySqlDataAcess.ExecuteInsert(strQuery));
                return true;
            }
            catch (Exception ex)
            {

                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return false;
            }
        }

        public bool SaveAttachment(Message message)
        {
            try
            {
                // Each file is read whole into a binary parameter bound to the "?" in SQ028,
                // stored, and then deleted. An error on one attachment stops the loop, so earlier
                // files stay stored and deleted, and later ones are untouched.
                for (int i = 0; i < message.MailAttachment.Count; i++)
                {
                    string filePath = message.MailAttachment[i].AttachFile;
                    FileInfo myFile = new FileInfo(filePath);
                    FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read);//get the file as a stream
                    BinaryReader reader = new BinaryReader(file);
                    OdbcParameter parameter = new OdbcParameter("parameterName", reader.ReadBytes((int)file.Length));
                    string strQuery = string.Format(SQLQueries.Queries.SQ028, message.MailAttachment[i].MessageID, EscapeSql(message.MailAttachment[i].AttachName), "?", message.MailAttachment[i].Status);
                    MySqlDataAcess.InsertISMFile(strQuery, parameter);
                    reader.Close();
                    file.Close();
                    // The delete comes after the reader and stream are closed, because a file held
                    // open for reading cannot be deleted.
                    File.Delete(filePath);
                }
                return true;
            }
            catch (Exception ex)
            {

                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return false;
            }
        }

        public bool UpdateMessage(Message message)
        {
            try
            {
                // Unlike SaveMessage, this does not write the read flag, and MessageID is passed
                // last. True comes back whatever number of rows changed.
                string strQuery = string.Format(SQLQueries.Queries.SQ024, message.MessageDate.ToString("yyyy-MM-dd HH:mm"), message.ArchiveDate.ToString("yyyy-MM-dd HH:mm"), EscapeSql(message.FromAddress), EscapeSql(message.ToAddress), EscapeSql(message.RefMessageId), EscapeSql(message.Subject), EscapeSql(message.Body), message.Status, EscapeSql(message.Cc), message.MessageID);
                DBConnection.MySqlDataAcess.ExecuteNonQuery(strQuery);
                return true;
            }
            catch (Exception ex)
            {

                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return false;
            }
        }

        public bool UpdateMessageStatus(int MessageId,string Stat)
        {
            try
            {
                // Only the status text needs escaping; the id is an int.
                string strQuery = string.Format(SQLQueries.Queries.SQ053, EscapeSql(Stat), MessageId);
                DBConnection.MySqlDataAcess.ExecuteNonQuery(strQuery);
                return true;
            }
            catch (Exception ex)
            {

                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return false;
            }
        }

        public bool DeleteSelectedRow(int MessageId)
        {
            try
            {
                // Returns true even when no row had this id.
                string strQuery = string.Format(SQLQueries.Queries.SQLDeleteMail, MessageId);
                DBConnection.MySqlDataAcess.ExecuteNonQuery(strQuery);
                return true;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return false;
            }
        }

        public bool DeleteAttachment(int MessageId)
        {
            try
            {
                // Returns true even when no attachment row had this id.
                string strQuery = string.Format(SQLQueries.Queries.SQLDeleteAttachment, MessageId);
                DBConnection.MySqlDataAcess.ExecuteNonQuery(strQuery);
                return true;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return false;
            }
        }

        //update message in database while editing message
        public bool UpdateMessage(int messageID, System.Net.Mail.MailMessage message)
        {
            try
            {
                // The date comes from the clock rather than the message, and status 1 is written.
                // To and CC are written as the collections' comma-separated strings, and a null
                // From throws, which ends in false.
                string strQuery = string.Format(SQLQueries.Queries.SQ034, DateTime.Now.ToString("yyyy-MM-dd HH:mm"), EscapeSql(message.From.Address), EscapeSql(message.To.ToString()), EscapeSql(message.Subject), EscapeSql(message.Body), 1, EscapeSql(message.CC.ToString()), messageID);
                DBConnection.MySqlDataAcess.ExecuteNonQuery(strQuery);
                return true;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return false;
            }
        }

        public bool UpdateAttachment(int messageID, MailAttachment attachment)
        {
            try
            {
                // Only the attachment's Status is used; the row id comes from messageID.
                string strQuery = string.Format(SQLQueries.Queries.SQ051, attachment.Status, messageID);
                DBConnection.MySqlDataAcess.ExecuteNonQuery(strQuery);
                return true;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return false;
            }
        }

        public DataSet ShowMessages(int messageStatus1, int messageStatus2,int messageStatus3,int messageStatus4)
        {
            // Has no try/catch, so query failures reach the caller.
            string strQuery = string.Format(SQLQueries.Queries.SQ014, messageStatus1.ToString(), messageStatus2.ToString(), messageStatus3.ToString(),messageStatus4.ToString());
            return MySqlDataAcess.ExecuteDataset(strQuery);
        }
        public DataSet GetMessage(int messageId,int messageStatus1,int messageStatus2,int messageStatus3,int messageStatus4)
        {
            try
            {
                // Null on failure, so callers must check before reading tables.
                string strQuery = string.Format(SQLQueries.Queries.SQ023, messageId,messageStatus1.ToString(),messageStatus2.ToString(),messageStatus3.ToString(),messageStatus4.ToString());
                return MySqlDataAcess.ExecuteDataset(strQuery);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return null;
            }
        }

        public int GetMaxMessageId()
        {
            try
            {
                string strQuery = SQLQueries.Queries.SQ027;
                object result = MySqlDataAcess.ExecuteScaler(strQuery);
                // A DBNull result becomes an empty string here, which fails to parse and yields 0,
                // the same value as any error.
                return Convert.ToInt32(result.ToString());
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return 0;
            }
        }

        internal DataSet GetAttachmentNames(int messageId, int messageStatus1, int messageStatus2, int messageStatus3,int messageStatus4)
        {
            try
            {
                string strQuery = string.Format(SQLQueries.Queries.SQ029, messageId,messageStatus1.ToString(),messageStatus2.ToString(),messageStatus3.ToString(),messageStatus4.ToString());
                return MySqlDataAcess.ExecuteDataset(strQuery);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return null;
            }
        }

        internal DataSet GetAttachmentFiles(int messageId, int messageStatus1, int messageStatus2, int messageStatus3)
        {
            try
            {
                // Takes one status value fewer than GetAttachmentNames.
                string strQuery = string.Format(SQLQueries.Queries.SQ030, messageId,messageStatus1.ToString(),messageStatus2.ToString(), messageStatus3.ToString());
                return MySqlDataAcess.ExecuteDataset(strQuery);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return null;
            }
        }

        internal object GetAttachmentFile(int messageId, string fileName, int messageStatus1, int messageStatus2, int messageStatus3,int messageStatus4)
        {
            try
            {
                string strQuery = string.Format(SQLQueries.Queries.SQ031, messageId,messageStatus1.ToString(),EscapeSql(fileName),messageStatus2.ToString(),messageStatus3.ToString(),messageStatus4.ToString());
                // Returns the raw scalar, or null after a logged error.
                return MySqlDataAcess.ExecuteScaler(strQuery);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return null;
            }
        }

        internal void ChangeMessageStatus(int messageId, int Status)
        {
            try
            {
                // Void: failures are only logged, so callers cannot tell them from success.
                string strQuery = string.Format(SQLQueries.Queries.SQ032, messageId, Status.ToString());
                MySqlDataAcess.ExecuteNonQuery(strQuery);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }

        internal void ChangeAttachmentStatus(int messageId, int Status)
        {
            try
            {
                string strQuery = string.Format(SQLQueries.Queries.SQ033, messageId, Status.ToString());
                MySqlDataAcess.ExecuteNonQuery(strQuery);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }

        internal DataSet GetDraftMails()
        {
            try
            {
                // Passes 1, the same status that UpdateMessage with a MailMessage writes.
                string strQuery = string.Format(SQLQueries.Queries.SQ035, 1.ToString());
                return MySqlDataAcess.ExecuteDataset(strQuery);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return null;
            }
        }

        internal void UpdateReadFlag(int messageId)
        {
            try
            {
                string strQuery = string.Format(SQLQueries.Queries.SQ036,messageId);
                MySqlDataAcess.ExecuteNonQuery(strQuery);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }

        internal int GetDraftMessageCount()
        {
            try
            {
                string strQuery = string.Format(SQLQueries.Queries.SQ037, 1.ToString());
                // A null scalar converts to 0, and errors also give 0.
                return Convert.ToInt32(MySqlDataAcess.ExecuteScaler(strQuery));
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return 0;
            }
        }
    }
}

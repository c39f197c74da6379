/*
 * Moves one file on disk into the message store. It inserts a message row, stores the file's bytes
 * as an attachment of that message, and then deletes the file. It returns false if the file is
 * missing or if any step before the delete throws.
 */
using System;
using System.IO;
using System.Data.Odbc;
using EDI.Constant;
using DBConnection;

namespace EDI.Exports
{
    public class Exports
    {
        public Exports()
        {
        }

        private static string EscapeSql(string value)
        {
            return value == null ? null : MySql.Data.MySqlClient.MySqlHelper.EscapeString(value);
        }

        public static bool ExportISMtoOutBox(string Filepath, string RefMessageID, string subjectLine)
        {
            try
            {
                if (File.Exists(Filepath))
                {
                    FileInfo myFile = new System.IO.FileInfo(Filepath);
                    FileStream file = new FileStream(Filepath, FileMode.Open, FileAccess.Read);//get the file as a stream
                    BinaryReader reader = new BinaryReader(file);
                    string fileName = myFile.Name;
                    // One timestamp, taken to the minute, fills both date arguments of the message
                    // row.
                    string sentDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                    // The whole file is read into memory and becomes the binary parameter bound to
                    // the "?" placeholder of SQ028.
                    OdbcParameter parameter = new OdbcParameter("parameterName", reader.ReadBytes((int)file.Length));
                    string strQuery = string.Format(SQLQueries.Queries.SQ001, sentDate, sentDate, string.Empty, string.Empty, EscapeSql(RefMessageID), EscapeSql(subjectLine), string.Empty, "1", 0);
                    // The new message Id is this insert's own, so a message inserted meanwhile
                    // cannot get the attachment.
                    Object objMessageId = MySqlDataAcess.ExecuteInsert(strQuery);

                    string strAttachmentQuery = string.Empty;

                    // When the insert yields no id, the attachment query stays empty and is still
                    // passed to InsertISMFile.
                    if (objMessageId != null)
                    {
                        strAttachmentQuery = string.Format(SQLQueries.Queries.SQ028, objMessageId.ToString(), EscapeSql(fileName), "?", 1.ToString());
                    }

                    MySqlDataAcess.InsertISMFile(strAttachmentQuery, parameter);

                    reader.Close();
                    file.Close();
                    try
                    {
                        // A failed delete is ignored, so the method still returns true and the
                        // file stays on disk.
                        File.Delete(Filepath);
                    }
                    catch (Exception ex)
                    {
                    }
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
    }
}

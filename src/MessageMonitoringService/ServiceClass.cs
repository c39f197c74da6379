/*
 * A Windows service that polls a folder on a timer and stores each .txt, .csv, .xls or .xlsx file
 * in it through ODBC, as a message row plus an attachment row that holds the file's bytes. OnStart
 * creates the static timer, and each tick calls DoWork. DoWork runs only when the static polling
 * flag is free. Each spreadsheet is first turned into a CSV beside it, and that CSV is what gets
 * stored. After a file is stored, the original is copied elsewhere and deleted. Each error is
 * written to a text log as its message, stack trace and timestamp.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Timers;
using System.Web;
using System.Web.Services;
using System.Diagnostics;
using System.Data.OleDb;
using MySql.Data.MySqlClient;
using System.Data.Odbc;

namespace MessageMonitoringService
{
    /// <summary>
    /// ServiceBase calls OnStart and OnStop. All of the polling work runs on timer threads started
    /// from OnStart.
    /// </summary>
    public class ServiceClass : ServiceBase
    {
        
        //Declare the Timer object required for service.
        static System.Threading.Timer monitorTimer;
        /// <summary>
        /// Is 0 when no pass is running and 1 while a DoWork pass holds it. It is static, so every
        /// timer callback sees the same value, and it is only read or written through Interlocked.
        /// </summary>
        static int polling = 0;

        /// <summary>
        /// Setting AutoLog to true makes ServiceBase write start and stop entries to the Windows
        /// event log on its own.
        /// </summary>
        public ServiceClass()
        {
            //Define each of the basic properties.		
            this.ServiceName = String.Empty;
            this.CanStop = true;
            this.CanPauseAndContinue = true;
            this.AutoLog = true;
        }
        /// <summary>
        /// Returns as soon as the timer exists, so the service start is not held up. If creating
        /// the timer throws, the exception is logged and swallowed, and the service still starts.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            //Start the timer
            try
            {
                TimerCallback tc = new TimerCallback(DoWork);
                // The first callback comes after 1000 ms and then every 2000 ms on a thread-pool
                // thread. A tick that comes while a pass is still running is skipped. The static
                // field keeps the timer referenced while the service runs.
                monitorTimer = new System.Threading.Timer(tc, null, 1000, 2000);
            }
            catch (Exception ex)
            {
                // OpenOrCreate opens the stream at position 0, so the Seek to the end is what
                // makes the new entry append; without it, each entry would overwrite the start of
                // the earlier log text.
                FileStream objFileStreamTemp = new FileStream(String.Empty, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                StreamWriter objStreamWriterTemp = new StreamWriter(objFileStreamTemp);
                objStreamWriterTemp.BaseStream.Seek(0, SeekOrigin.End);
                objStreamWriterTemp.WriteLine(ex.Message + "\n\n" + ex.StackTrace); objStreamWriterTemp.WriteLine("Log Date :" + System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
                objStreamWriterTemp.WriteLine("\n------------------------------------------------------------\n");
                objStreamWriterTemp.Close();
            }
        }
        /// <summary>
        /// One pass over the folder. Each file either is stored and moved, is logged as not
        /// handled, or stays in place for a later tick.
        /// </summary>
        private void DoWork(object state)
        {
            // CompareExchange sets polling to 1 only if it is 0, and it returns the old value. A
            // non-zero result means another thread holds the flag, so this call returns without
            // touching it.
            if (Interlocked.CompareExchange(ref polling, 1, 0) != 0)
                return;
            try
            {
                string sourcePath = String.Empty;
                // Lists files in the top directory only. It throws if the folder is missing, and
                // the outer catch logs that and ends the pass.
                string[] filenames = System.IO.Directory.GetFiles(sourcePath);
                if (filenames != null)
                {
                    foreach (var file in filenames)
                    {
                        FileInfo fileDetails = new FileInfo(file);
                        // The Extension value includes the dot and is lowercased first, so a file
                        // such as REPORT.CSV matches too.
                        if (fileDetails.Extension.ToLower() == ".txt" || fileDetails.Extension.ToLower() == ".csv" || fileDetails.Extension.ToLower() == ".xls" || fileDetails.Extension.ToLower() == ".xlsx")
                        {
                            // Set only for spreadsheets. It later names the converted file that is
                            // read and stored in place of the spreadsheet.
                            string csvPath = String.Empty;
                            if (fileDetails.Extension.ToLower() == ".xls" || fileDetails.Extension.ToLower() == ".xlsx")
                            {
                                string strConnStr = String.Empty;
                                string tableName = String.Empty;
                                // .xls files go through the Jet 4.0 provider and .xlsx files
                                // through ACE 12.0. IMEX=1 makes the driver read mixed-type
                                // columns as text.
                                if (fileDetails.Extension.ToLower() == ".xls")
                                {
                                    strConnStr = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + file + "; Extended Properties='Excel 8.0; IMEX=1; HDR=1'";
                                }
                                if (fileDetails.Extension.ToLower() == ".xlsx")
                                {
                                    strConnStr = "Provider=Microsoft.ACE.OLEDB.12.0; Data Source=" + file + "; Extended Properties='Excel 12.0 Xml; IMEX=1; HDR=1'";
                                }

                                try
                                {
                                    OleDbConnection oleConnection = new OleDbConnection(strConnStr);

                                    // This first connection is used only to read the schema, to
                                    // get a sheet name for the query below.
                                    oleConnection.Open();
                                    DataTable dtExcelSchema;
                                    //Open Schema to read information about the table.
                                    dtExcelSchema = oleConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                                    if (dtExcelSchema != null)
                                    {
                                        //Get the First Sheet name from Excel Document
                                        tableName = dtExcelSchema.Rows[0]["TABLE_NAME"].ToString().Replace("'", String.Empty).Replace("$", String.Empty);
                                        oleConnection.Close();
                                        dtExcelSchema = null;
                                    }

                                    // Data Stuff
                                    OleDbConnection oleDb = null;
                                    StreamWriter streamWrite = null;
                                    OleDbCommand oleCmd = null;
                                    OleDbDataAdapter oleDA = null;

                                    try
                                    {
                                        oleDb = new OleDbConnection(strConnStr);

                                        oleDb.Open();

                                        // A bracketed name ending in $ addresses the whole
                                        // worksheet as a table.
                                        oleCmd = new OleDbCommand("SELECT * FROM [" + tableName + "$]", oleDb);
                                        oleCmd.CommandType = CommandType.Text;

                                        // .xlsx is replaced before .xls. In the other order,
                                        // data.xlsx would become data.csvx. The Replace also acts
                                        // on any matching text elsewhere in the full path.
                                        csvPath = file.Replace(".xlsx", ".csv").Replace(".xls", ".csv");
                                        // Creates the CSV, or overwrites one left by an earlier
                                        // pass.
                                        streamWrite = new StreamWriter(csvPath);
                                        oleDA = new OleDbDataAdapter(oleCmd);
                                        DataTable myTable = new DataTable();
                                        oleDA.Fill(myTable);

                                        // Builds the header line: commas inside a column name
                                        // become spaces, and the trailing comma is cut after the
                                        // last column. For example, columns A, B and "C,D" give
                                        // A,B,C D.
                                        for (int colNum = 0; colNum < myTable.Columns.Count; colNum++)
                                        {
                                            string columnvalue = "";
                                            columnvalue = columnvalue + "" +
                                                          myTable.Columns[colNum].ToString().Replace(",", " ") + ",";
                                            if (colNum == myTable.Columns.Count - 1)
                                            {
                                                columnvalue = columnvalue.Remove(columnvalue.Length - 1, 1);
                                            }
                                            streamWrite.Write(columnvalue);
                                        }

                                        // The header ends with a bare \n, while data rows use
                                        // WriteLine and so end with Environment.NewLine.
                                        streamWrite.Write("\n");

                                        for (int rowNum = 0; rowNum < myTable.Rows.Count; rowNum++)
                                        {
                                            string value = "";
                                            for (int colNum = 0; colNum < myTable.Columns.Count; colNum++)
                                            {
                                                // Commas inside a cell are dropped rather than
                                                // replaced, so a value stays one field; 1,200 is
                                                // written as 1200.
                                                value = value + "" +
                                                  myTable.Rows[rowNum][colNum].ToString().Replace(",", String.Empty) + ",";
                                                if (colNum == myTable.Columns.Count - 1)
                                                {
                                                    value = value.Remove(value.Length - 1, 1);
                                                }
                                            }
                                            streamWrite.WriteLine(value);
                                        }

                                    }
                                    catch
                                    {
                                        // A spreadsheet that can't be converted is passed over this pass
                                        // by the catch below, which logs it. Its partial CSV is removed
                                        // first, else the next pass would store it as a file of its own.
                                        if (streamWrite != null)
                                        {
                                            streamWrite.Close();
                                            File.Delete(csvPath);
                                        }
                                        throw;
                                    }
                                    finally
                                    {
                                        if (oleDb.State == ConnectionState.Open)
                                        {
                                            oleDb.Close();
                                        }

                                        oleDb.Dispose();
                                        oleCmd.Dispose();
                                        oleDA.Dispose();
                                        streamWrite.Close();
                                        streamWrite.Dispose();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Because of continue, no ODBC insert happens for this
                                    // spreadsheet. The source file stays in the folder, so the
                                    // next tick tries it again.
                                    FileStream objNewFileStreamTemp = new FileStream(String.Empty, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                                    StreamWriter objStreamWriterTemp = new StreamWriter(objNewFileStreamTemp);
                                    objStreamWriterTemp.BaseStream.Seek(0, SeekOrigin.End);
                                    objStreamWriterTemp.WriteLine(ex.Message + "\n\n" + ex.StackTrace); objStreamWriterTemp.WriteLine("Log Date :" + System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
                                    objStreamWriterTemp.WriteLine("\n------------------------------------------------------------\n");
                                    objStreamWriterTemp.Close();
                                    continue;
                                }

                            }
                            // The using declaration closes the connection when this file's block is
                            // left, also when an insert below throws.
                            using var odbcConnection = new OdbcConnection();
                            odbcConnection.ConnectionString = String.Empty;
                            var sqlCommand = new OdbcCommand();
                            sqlCommand.Connection = odbcConnection;
                            // A new connection is opened for each file, before its content is
                            // read.
                            odbcConnection.Open();

                            FileStream objFileStreamTemp = null;
                            // Defaults to the source file name. For a spreadsheet it is replaced
                            // by the CSV's name, so the stored subject and attachment name end in
                            // .csv.
                            string name = fileDetails.Name;
                            FileInfo fileZedAxisInbound = null;
                            try
                            {
                                if (fileDetails.Extension.ToLower() == ".xls" || fileDetails.Extension.ToLower() == ".xlsx")
                                {
                                    // FileMode.Open throws if the CSV does not exist. The catch
                                    // below logs that and leaves objFileStreamTemp null.
                                    objFileStreamTemp = new FileStream(csvPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                                    fileZedAxisInbound = new FileInfo(csvPath);
                                    name = fileZedAxisInbound.Name;
                                }
                                else if (fileDetails.Extension.ToLower() == ".txt" || fileDetails.Extension.ToLower() == ".csv")
                                {
                                    objFileStreamTemp = new FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                                }
                            }
                            catch (Exception ex)
                            {
                                FileStream objNewFileStreamTemp = new FileStream(String.Empty, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                                StreamWriter objStreamWriterTemp = new StreamWriter(objNewFileStreamTemp);
                                objStreamWriterTemp.BaseStream.Seek(0, SeekOrigin.End);
                                objStreamWriterTemp.WriteLine(ex.Message + "\n\n" + ex.StackTrace); objStreamWriterTemp.WriteLine("Log Date :" + System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
                                objStreamWriterTemp.WriteLine("\n------------------------------------------------------------\n");
                                objStreamWriterTemp.Close();
                            }
                            // A file that could not be opened is passed over, so the pass goes on
                            // with the next file; leaving the block closes the connection.
                            if (objFileStreamTemp == null)
                            {
                                continue;
                            }
                            BinaryReader binAttachFile = new BinaryReader(objFileStreamTemp);

                            // MessageDate uses the 24-hour HH pattern, unlike the hh used in the
                            // log lines.
                            String strMsgcurrent = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                            // The whole file is read into one byte array, and the int cast needs
                            // the length to fit in an int. ODBC binds parameters by their order
                            // against the ? markers, so the name given here is not used.
                            OdbcParameter boundBlobImageParam = new OdbcParameter("parameterName", binAttachFile.ReadBytes((int)objFileStreamTemp.Length));

                            String strFromAddress = String.Empty;
                            String strSubject = name;
                            // The three parameters added below fill the ? markers in order:
                            // MessageDate, FromAddress, Subject. The Status and ReadFlag values
                            // are written as fixed literals.
                            String strQuery =
                                       "INSERT INTO message_schema (MessageDate,Status,FromAddress,Subject,ReadFlag) VALUES (?,'3',?,?,0)";
                            sqlCommand.CommandText = strQuery;
                            sqlCommand.Parameters.AddWithValue("MessageDate", strMsgcurrent);
                            sqlCommand.Parameters.AddWithValue("FromAddress", strFromAddress);
                            sqlCommand.Parameters.AddWithValue("Subject", strSubject);
                            sqlCommand.ExecuteNonQuery();
                            sqlCommand.Dispose();
                            OdbcCommand odCmd = new OdbcCommand();
                            odCmd.Connection = odbcConnection;
                            // LAST_INSERT_ID() gives the MessageID of the row just inserted on this
                            // same open connection, whatever other programs insert meanwhile.
                            odCmd.CommandText = "SELECT LAST_INSERT_ID()";
                            // ExecuteScalar returns the id as an object. It is passed on unchanged
                            // as the MessageID parameter.
                            object outmsgID = odCmd.ExecuteScalar();

                            odCmd.Dispose();

                            string attachQry = String.Empty;
                            if (outmsgID != null)
                            {
                                attachQry = "INSERT INTO mail_attachment (MessageID,AttachName,AttachFile,Status) VALUES (?,?,?,'3')";
                            }

                            // The parameters are listed in the order of the ? markers: MessageID,
                            // AttachName, then the file bytes.
                            OdbcCommand objCmd = new OdbcCommand
                             {
                                 Connection = odbcConnection,
                                 CommandText = attachQry,
                                 Parameters =
                                 {
                                     new OdbcParameter("MessageID", outmsgID),
                                     new OdbcParameter("AttachName", name),
                                     boundBlobImageParam
                                 }
                             };
                            // An exception here reaches the outer catch, which logs it and ends
                            // the whole pass. The message row inserted above is not removed, and
                            // the remaining files wait for the next tick.
                            objCmd.ExecuteNonQuery();
                            odbcConnection.Close();
                            // The reader and stream are closed before the copy and delete below. A
                            // FileStream opened this way lets others read the file but not delete
                            // it.
                            binAttachFile.Close();
                            objFileStreamTemp.Close();
                            try
                            {
                                // Each step runs only if the one before it succeeded, and the
                                // empty catch swallows any failure. A file that is not deleted
                                // stays in the folder for the next tick.
                                fileDetails.CopyTo(String.Empty, true);
                                fileDetails.Delete();
                                fileZedAxisInbound.CopyTo(String.Empty, true);
                                fileZedAxisInbound.Delete();
                            }
                            catch
                            {
                            }
                            // The success entry has its own try, so a logging failure cannot reach
                            // the outer catch and end the pass.
                            try
                            {
                                FileStream objFileStreamTemp1 = new FileStream(String.Empty, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                                StreamWriter objStreamWriterTemp1 = new StreamWriter(objFileStreamTemp1);
                                objStreamWriterTemp1.BaseStream.Seek(0, SeekOrigin.End);
                                objStreamWriterTemp1.WriteLine("This file (" + name + ") is copied successfully \n from " + sourcePath + "  to Zed Axis EDI Inbox."); objStreamWriterTemp1.WriteLine("Transaction Date : " + System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
                                objStreamWriterTemp1.WriteLine("\n------------------------------------------------------------\n");
                                objStreamWriterTemp1.Close();
                            }
                            catch
                            {
                            }
                            // Moves on to the next file, which skips the "no files" entry below.
                            continue;

                        }
                        // Reached only for files whose extension is none of the four handled ones.
                        // One entry is written for each such file.
                        FileStream objFileStreamTemp2 = new FileStream(String.Empty, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                        StreamWriter objStreamWriterTemp2 = new StreamWriter(objFileStreamTemp2);
                        objStreamWriterTemp2.BaseStream.Seek(0, SeekOrigin.End);
                        objStreamWriterTemp2.WriteLine("There are no files exists"); objStreamWriterTemp2.WriteLine("Log Date :" + System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
                        objStreamWriterTemp2.WriteLine("\n------------------------------------------------------------\n");
                        objStreamWriterTemp2.Close();
                    }
                }
                else
                {
                    FileStream objFileStream1Temp = new FileStream(String.Empty, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                    StreamWriter objStreamWriter1Temp = new StreamWriter(objFileStream1Temp);
                    objStreamWriter1Temp.BaseStream.Seek(0, SeekOrigin.End);
                    objStreamWriter1Temp.WriteLine("There are no files exists"); objStreamWriter1Temp.WriteLine("Log Date :" + System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
                    objStreamWriter1Temp.WriteLine("\n------------------------------------------------------------\n");
                    objStreamWriter1Temp.Close();
                }
            }
            catch (Exception ex)
            {
                // Any exception not handled above ends this pass. The files still in the folder
                // are picked up on a later tick.
                FileStream objFileStreamTemp = new FileStream(String.Empty, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                StreamWriter objStreamWriterTemp = new StreamWriter(objFileStreamTemp);
                objStreamWriterTemp.BaseStream.Seek(0, SeekOrigin.End);
                objStreamWriterTemp.WriteLine(ex.Message + "\n\n" + ex.StackTrace); objStreamWriterTemp.WriteLine("Log Date :" + System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
                objStreamWriterTemp.WriteLine("\n------------------------------------------------------------\n");
                objStreamWriterTemp.Close();
            }
            finally
            {
                // Frees the flag on every exit path. Without this, one exception would leave
                // polling at 1 and every later tick would return at once.
                Interlocked.Exchange(ref polling, 0);
            }
        }

        /// <summary>
        /// This method is to stop the service
        /// </summary>

        protected override void OnStop()
        {
        }
    }
}

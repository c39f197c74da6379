/*
 * Loads spreadsheet and delimited text files into DataTables, either through OLE DB or by parsing
 * the text by hand, and writes DataSets back out as Excel workbooks through Excel interop. The
 * connection string is picked from the file extension: Jet 4.0 for .xls and text files, ACE 12.0
 * for .xlsx. When OLE DB cannot open or read a workbook, several reading methods do a conversion
 * and query the result. They copy the file, resave the copy through a hidden Excel instance in the
 * classic .xls format, and kill that Excel process. The reading methods share instance state.
 * Callers set FilePath, HDR and FMT first, and the methods themselves may replace the file path,
 * CurrentSheetName, DataNumber and the static strXlsSheet, which later calls then see. OLE DB and
 * other failures are written to the error log and rethrown as TIException keyed ER001, ER003,
 * ER004 or MSG037.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Excel;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml;
using System.Configuration;
using DataTable = System.Data.DataTable;
using Application = System.Windows.Forms.Application;

namespace BriveVel
{
    public class ExcellUtility
    {
        /// <summary>
        /// Jet 4.0 connection string for the classic .xls format. {0} takes the file path and {1}
        /// takes YES or NO from HDR. HDR=YES makes the provider treat the first row as column
        /// names. IMEX=1 makes it read columns of mixed type as text. Each reader starts from this
        /// string and swaps in the .xlsx or text form only when the extension calls for it.
        /// </summary>
        private const string connectionStringFormat
            = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0}; Extended Properties='Excel 8.0; IMEX=1; HDR={1}'";
        /// <summary>
        /// ACE 12.0 form of the same string, used for .xlsx files, with the same {0} path and {1}
        /// HDR placeholders. When this provider is missing, opening fails with the message held in
        /// ERROR_STRING, which the catch blocks turn into ER004.
        /// </summary>
        private const string connectionStringFormatXLSX
            = "Provider=Microsoft.ACE.OLEDB.12.0; Data Source={0}; Extended Properties='Excel 12.0 Xml; IMEX=1; HDR={1}'";
        private const string connectionStringXLS
            = "Provider=Microsoft.ACE.OLEDB.12.0; Data Source={0}; Extended Properties='Excel 12.0; IMEX=1; HDR={1}'";
        /// <summary>
        /// Text driver form, used for .csv, .txt and .iif files. {0} must be the folder, not the
        /// file, because the text driver treats each file in that folder as a table. {1} is the HDR
        /// flag and {2} receives FMT, for example Fixed or TabDelimited.
        /// </summary>
        private const string connectionStringCSV
            = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0};Extended Properties=\"text;HDR={1};FMT={2};\"";
        private const string tableNames = "TABLE_NAME";
        /// <summary>
        /// Worksheet query. The $ inside the brackets addresses a whole sheet, so a sheet name of
        /// Sheet1 becomes SELECT * FROM [Sheet1$]. The mapping reader later replaces the * with a
        /// mapped column list.
        /// </summary>
        private const string SELECTQUERY = "SELECT * FROM [{0}$]";
        /// <summary>
        /// Text tables are named after the file itself, because the text connection points at the
        /// folder; a file data.csv is read with SELECT * FROM [data.csv].
        /// </summary>
        private const string SELECTFILEQUERY = "SELECT * FROM [{0}]";
        /// <summary>
        /// Fetches a single row, because GetColumnNames needs only the column names of a .csv or
        /// .xlsx source, not its data.
        /// </summary>
        private const string SELECTCOLUMNQUERY = "SELECT TOP 1 * FROM [{0}]";
        private const string COLUMNNAME= "COLUMN_NAME";
        /// <summary>
        /// Without HDR the providers name columns F1, F2 and so on. The column listings replace
        /// every F in such a name with this word, so F3 is shown as Column3, and the mapping reader
        /// swaps Column back to F before it queries.
        /// </summary>
        private const string DEFUALTCOLNAME = "Column";
        /// <summary>
        /// Opening text of the message raised when another process holds the file.
        /// GetDataBySheetName looks for it to set Err and to raise MSG037 with the file path
        /// instead of the generic ER001.
        /// </summary>
        private const string DefaultError = "The process cannot access the file";
        /// <summary>
        /// Looked for inside OLE DB error messages so that a missing ACE provider, needed for
        /// .xlsx, is reported as ER004.
        /// </summary>
        private const string ERROR_STRING = "The 'Microsoft.ACE.OLEDB.12.0' provider is not registered on the local machine";
        /// <summary>
        /// Shared instance handed out by GetInstance and replaced by each CreateInstance call.
        /// </summary>
        private static ExcellUtility m_ExcellUtility;
        /// <summary>
        /// Prefix carried between recursive getXmlElements calls. While a nested element is walked
        /// it holds the name of the enclosing element, and it is reset to empty after each leaf.
        /// </summary>
        string ParentTag = string.Empty;
        /// <summary>
        /// List that getXmlElements appends to and returns. Because it is a field, GetColumnNames
        /// empties it before each top-level XML node; otherwise names from earlier nodes would be
        /// returned again.
        /// </summary>
        List<string> xmllist = new List<string>();
        private string m_filePath;
        private string m_CurrentSheetname;
        private bool m_HDR;
        /// <summary>
        /// When 1, the mapping reader selects every column instead of the mapped list.
        /// GetDataForSelectedMapping sets it back to 0 at the end of its OLE DB route, and sets it
        /// to 1 when the in-memory text route has no mapping to apply.
        /// </summary>
        private int m_Datanumber;
        /// <summary>
        /// Text layout chosen by the caller. Fixed sends text files through the OLE DB text driver.
        /// TabDelimited, CSVDelimited and Delimited(|) choose the split character for the hand
        /// parsers. The value is also written into the FMT part of the text connection string.
        /// </summary>
        string m_FMT = string.Empty;
        /// <summary>
        /// Error marker that GetColumnNames reads. GetDataBySheetName sets it to DefaultError when
        /// the file is locked, and nothing in this class clears it. After one such failure, later
        /// generic failures in GetColumnNames are also reported as MSG037.
        /// </summary>
        public string Err = string.Empty;
        /// <summary>
        /// Table built by the hand parsers in GetDataBySheetName. It is reset to null and rebuilt
        /// on every call, so a table already returned to a caller is not modified by the next read.
        /// </summary>
        DataTable textDataFromSheet;

        /// <summary>
        /// Maps the Excel main window handle to the id of the process that owns it. This lets the
        /// Excel instance started for a conversion or export be killed after Quit.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId", SetLastError = true)]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        /// <summary>
        /// Gets or sets input file path.

        /// </summary>
        public string FilePath
        {
            get
            {
                return m_filePath;
            }
            set
            {
                // Assigning a path redirects every later read on this instance. The conversion
                // paths assign the resaved workbook here, so after a conversion the original file
                // is no longer used.
                m_filePath = value;
            }
        }

        /// <summary>
        /// Gets or sets Err

        /// </summary>
        public string ERR
        {
            get
            {
                // ERR and the public Err field are the same storage, so a value set through either
                // name is seen through both.
                return Err;
            }
            set
            {
                Err = value;
            }
        }

        /// <summary>
        /// Gets or sets HDR

        /// </summary>
        public bool HDR
        {
            get
            {
                return m_HDR;
            }
            set
            {
                // Turned into YES or NO for every connection string. It also decides whether the
                // hand parsers take the first line as column names or load it as an ordinary row.
                m_HDR = value;
            }
        }

        /// <summary>
        /// Gets or sets Format

        /// </summary>
        public string FMT
        {
            get
            {
                return m_FMT;
            }
            set
            {
                m_FMT = value;
            }
        }

        /// <summary>
        /// Gets or sets Current sheet name.

        /// </summary>
        public string CurrentSheetName
        {
            set
            {
                m_CurrentSheetname = value;
            }
            get
            {
                return m_CurrentSheetname;
            }
        }
        /// <summary>
        /// Shared by all instances. GetDataForSelectedMapping sets it to the sheet of the workbook
        /// it exports text into, and uses it as the sheet name when a later .xls mapping read is
        /// given an empty one.
        /// </summary>
        public static string strXlsSheet;
        public int DataNumber
        {
            get{
                return m_Datanumber;
            }
            set{
                m_Datanumber=value;
            }
        }
        /// <summary>
        /// Leaves the path null. FilePath must be set before any reading method is called, because
        /// each of them branches on the path's extension.
        /// </summary>
        public ExcellUtility()
        {

        }
        /// <summary>
        /// Creates the shared instance on the first call and returns that same object afterwards,
        /// so path, HDR and FMT settings made by one caller are seen by the next.
        /// </summary>
        public static ExcellUtility GetInstance()
        {
            if (m_ExcellUtility == null)
            {
                m_ExcellUtility = new ExcellUtility();
            }
            return m_ExcellUtility;
        }

        /// <summary>
        /// Replaces the shared instance with a fresh one. References taken earlier from GetInstance
        /// keep pointing at the old object and its settings.
        /// </summary>
        public static ExcellUtility CreateInstance()
        {
            m_ExcellUtility = new ExcellUtility();
            return m_ExcellUtility;
        }

        /// <summary>
        /// Same as CreateInstance, except that the new shared instance starts with the given path.
        /// </summary>
        public static ExcellUtility CreateInstance(string filePath)
        {
            m_ExcellUtility = new ExcellUtility(filePath);
            return m_ExcellUtility;
        }
               
        /// <summary>
        /// Constructor method
        /// </summary>
        /// <param name="filePath"></param>
        public ExcellUtility(string filePath)
        {
            m_filePath = filePath;
        }


        /// <summary>
        /// Method to retrieve sheetnames from the excel file 
        /// </summary>
        /// <returns></returns>

        public Collection<string> GetExcelSheetNames()
        {
            // Files with the extensions .iif, .txt, .xml, .qif, .qfx, .ofx and .qbo skip straight
            // to the end, and the method returns null. Only .csv, .xls, .xlsx and unlisted
            // extensions reach the OLE DB query.
            if (Path.GetExtension(m_filePath).ToLower() != ".iif" && Path.GetExtension(m_filePath).ToLower() != ".txt" && Path.GetExtension(m_filePath).ToLower() != ".xml"
                && Path.GetExtension(m_filePath).ToLower() != ".qif" && Path.GetExtension(m_filePath).ToLower() != ".qfx" && Path.GetExtension(m_filePath).ToLower() != ".ofx" && Path.GetExtension(m_filePath).ToLower() != ".qbo")
            {
                // An .xls file is first test-opened with Jet. If that fails, a resaved copy is
                // made and m_filePath is pointed at it before the sheet list is read.
                if (Path.GetExtension(m_filePath).ToLower() == ".xls")
                {
                    OleDbConnection connections = null;
                    string filePathchecking = string.Empty;
                    // The probe uses the same Jet string as the later query. Only whether Open
                    // throws matters, since the connection is closed straight away.
                    string connectionStringChecking = string.Format(connectionStringFormat, m_filePath, (m_HDR ? "YES" : "NO"));
                    connections = new OleDbConnection(connectionStringChecking);
                    try
                    {
                        connections.Open();
                        filePathchecking = string.Empty;
                        connections.Close();
                    }
                    catch (Exception)
                    {
                        // A flag value of "1" marks a failed open, and an exception of any type
                        // sets it.
                        filePathchecking = "1";
                    }
                    if (filePathchecking == "1")
                    {
                        #region "Create New Excel File"
                        // Place the copy file in Test folder
                        string logPath = Application.StartupPath + "\\Test";
                        // Check if Directory exists
                        if (!Directory.Exists(logPath))
                        {
                            Directory.CreateDirectory(logPath);
                        }
                        FileInfo objFileInfo = new FileInfo(m_filePath);
                        string sFile = objFileInfo.Name;
                        string destinationPath1 = logPath + "\\" + sFile;

                        Microsoft.Office.Interop.Excel.Application excelObj = null;
                        Workbook theWorkbook = null;
                           try
                        {
                            // Overwrites any copy of the same file name left by an earlier run.
                            File.Copy(m_filePath, destinationPath1, true);

                            excelObj = new Microsoft.Office.Interop.Excel.Application();
                            // The copy is opened for writing, but the following SaveAs stores it
                            // under another name, so the copied file itself is not rewritten.
                            theWorkbook = excelObj.Workbooks.Open(destinationPath1, Type.Missing, false, Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlPlatform.xlWindows, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                            // The target name is fixed, so each conversion replaces the previous
                            // one. A failed delete is ignored, and a SaveAs failure that follows
                            // from it is handled by the catch below.
                            string strFilePathCreation = logPath + "\\test1234" + ".xls";
                            try
                            {
                                if (File.Exists(strFilePathCreation))
                                {
                                    File.Delete(strFilePathCreation);
                                }
                            }
                            catch (Exception)
                            {
                            }
                            // xlWorkbookNormal writes the classic .xls workbook format, which the
                            // Jet 4.0 string can open. The file is saved in shared access mode.
                            theWorkbook.SaveAs(strFilePathCreation, XlFileFormat.xlWorkbookNormal,
                                            Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                            XlSaveAsAccessMode.xlShared, Type.Missing, Type.Missing,
                                            Type.Missing, Type.Missing, Type.Missing);

                            theWorkbook.Close(true, Type.Missing, Type.Missing);
                            // The process id is looked up from the window handle before Quit,
                            // while the window still exists. If the lookup throws, the id stays 0.
                            UInt32 nProcessId11 = 0;
                            try
                            {
                                GetWindowThreadProcessId(new IntPtr(excelObj.Hwnd), out nProcessId11);
                            }
                            catch { }
                            try
                            {
                                // The id is passed to WriteProcessIdToFile before the kill. An
                                // error there is ignored so the cleanup carries on.
                                CommonUtilities.GetInstance().WriteProcessIdToFile(nProcessId11.ToString());
                            }
                            catch { }
                            // Quit asks Excel to close, and the kill below ends the process if it
                            // is still running. WaitForExit blocks until the process is gone, and
                            // any failure in these steps, including an id of 0, is swallowed.
                            excelObj.Quit();
                            excelObj = null;
                            try
                            {
                                // Kill the Process
                                Process myproc = Process.GetProcessById(Convert.ToInt32(nProcessId11));
                                myproc.Kill();
                                myproc.WaitForExit();
                            }
                            catch { }
                            // Forces a collection and waits for finalizers, so the runtime
                            // wrappers of the Excel objects release their COM references.
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                            // Through the property this sets m_filePath, so the OLE DB query below
                            // reads the resaved test1234.xls rather than the original.
                            FilePath = strFilePathCreation;
                        }
                        catch
                        {
                            // Failure path. theWorkbook is still null if Open threw, and excelObj
                            // may be null if Excel never started; in that case the Hwnd lookup
                            // throws and is ignored. m_filePath is left unchanged, so the query
                            // below runs against the original file.
                            if (theWorkbook != null)
                            {
                                theWorkbook.Close(true, Type.Missing, Type.Missing);
                            }
                            UInt32 nProcessId1 = 0;
                            try
                            {
                                GetWindowThreadProcessId(new IntPtr(excelObj.Hwnd), out nProcessId1);
                            }
                            catch { }
                            try
                            {
                                CommonUtilities.GetInstance().WriteProcessIdToFile(nProcessId1.ToString());
                            }
                            catch { }
                            if (excelObj != null)
                            {
                                excelObj.Quit();
                            }
                            excelObj = null;
                            try
                            {
                                // Kill the Process
                                Process myproc = Process.GetProcessById(Convert.ToInt32(nProcessId1));
                                myproc.Kill();
                                myproc.WaitForExit();
                            }
                            catch { }
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                        }
                        #endregion
                    }
                }

                OleDbConnection excelConnection = null;
                DataTable spreadSheet = null;

                try
                {
                    // Starts from the Jet string. It swaps in the folder-based text string for
                    // .csv and the ACE string for .xlsx; any other extension that passed the first
                    // check keeps Jet.
                    string connectionString = string.Format(connectionStringFormat, m_filePath, (m_HDR ? "YES" : "NO"));


                    if (Path.GetExtension(m_filePath).ToLower() == ".csv")
                    {
                        connectionString = string.Format(connectionStringCSV, Path.GetDirectoryName(m_filePath), (m_HDR ? "YES" : "NO"), m_FMT);
                    }
                    if (Path.GetExtension(m_filePath).ToLower() == ".xlsx")
                    {
                        connectionString = string.Format(connectionStringFormatXLSX, m_filePath, (m_HDR ? "YES" : "NO"));
                    }
                    excelConnection = new OleDbConnection(connectionString);
                    excelConnection.Open();
                    // The Tables schema has one row per worksheet or named range, with names such
                    // as Sheet1$ or 'Sales Data$' in TABLE_NAME.
                    spreadSheet = excelConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);

                    if (spreadSheet == null)
                    {
                        // A null schema table gives a null result rather than an empty collection.
                        return null;
                    }
                    Collection<string> peopleOnSheet = new Collection<string>();
                    foreach (DataRow dataRow in spreadSheet.Rows)
                    {
                        // A row whose name contains # is skipped entirely.
                        if (!dataRow[tableNames].ToString().Contains("#"))
                        {
                            // Quotes and dollar signs are stripped before the duplicate check.
                            // 'Sales Data$' is listed as Sales Data, and two entries that differ
                            // only in those characters appear once.
                            if (!peopleOnSheet.Contains(dataRow[tableNames].ToString().Replace("'", string.Empty).Replace("$", string.Empty)))
                            {
                                peopleOnSheet.Add(dataRow[tableNames].ToString().Replace("'", string.Empty).Replace("$", string.Empty));
                            }
                        }
                    }
                    return peopleOnSheet;
                }
                catch (OleDbException oleDbException)
                {

                    // Provider errors are sorted by content. The ACE not-registered message gives
                    // ER004, ErrorCode -2147467259 gives ER003, and any other error gives ER001.
                    // The message and stack trace are logged first in every case.
                    if (oleDbException.Message.Contains(ERROR_STRING))
                    {
                        CommonUtilities.WriteErrorLog(oleDbException.Message);
                        CommonUtilities.WriteErrorLog(oleDbException.StackTrace);
                    throw new TIException("Zed Axis ER004");
                   }
                   else if (oleDbException.ErrorCode == -2147467259)
                   {
                       CommonUtilities.WriteErrorLog(oleDbException.Message);
                       CommonUtilities.WriteErrorLog(oleDbException.StackTrace);
                       throw new TIException("Zed Axis ER003");
                   }
                   else
                   {
                       CommonUtilities.WriteErrorLog(oleDbException.Message);
                       CommonUtilities.WriteErrorLog(oleDbException.StackTrace);
                       throw new TIException("Zed Axis ER001");
                   }
                }
                catch (Exception exception)
                {

                    CommonUtilities.WriteErrorLog(exception.Message);
                    CommonUtilities.WriteErrorLog(exception.StackTrace);
                    throw new TIException("Zed Axis ER001");
                }
                finally
                {
                    // The connection and schema table are released whether the list is returned or
                    // an error is raised.
                    if (excelConnection != null)
                    {
                        excelConnection.Close();
                        excelConnection.Dispose();
                    }
                    if (spreadSheet != null)
                    {
                        spreadSheet.Dispose();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Method to read values from the given sheet from the excel file 
        ///  This removes null rows from the DataTable retrieved.
        /// </summary>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        public DataTable GetDataBySheetName(string sheetName)
        {
            // Cleared first so each call builds its own table instead of adding to the previous
            // one.
            textDataFromSheet = null;
            OleDbConnection excelConnection = null;
            try
            {
                // Records the requested sheet, although the text routes ignore it. Callers such as
                // GetColumnNames pass an empty name for text files, which also empties
                // CurrentSheetName.
                m_CurrentSheetname = sheetName;
                string connectionString = string.Format(connectionStringFormat,
                                                         m_filePath, (m_HDR ? "YES" : "NO"));


                // For .iif files the text connection string is used only when FMT is Fixed. Every
                // other FMT goes through the hand parser below, which reads the line markers such
                // as !TRNS, TRNS, SPL, ENDTRNS and TIMEACT.
                if (Path.GetExtension(m_filePath).ToLower() == ".iif")
                {
                    connectionString = string.Format(connectionStringCSV, Path.GetDirectoryName(m_filePath), (m_HDR ? "YES" : "NO"), m_FMT);
                    if (m_FMT != "Fixed")
                    {
                        textDataFromSheet = new DataTable();
                        string[] record;
                        // The split character stays '\0' unless FMT is TabDelimited, in which case
                        // each line is split on tabs.
                        char[] delimiter=new char[1];
                        if (m_FMT == "TabDelimited")
                        {
                            delimiter[0] = '\t';
                        }
                        //Read the lines in the text file & store it in a string array
                        record = File.ReadAllLines(m_filePath);

                        //Declare and assign variables required for the process
                        List<string> transValue = new List<string>();  //Stores all the cell values in TRNS in a 1 dimensional array
                        List<string> splValue = new List<string>(); //Stores all the cell values in SPL in a 1 dimensional array
                        // transHead gathers column names from every header line in file order. SPL
                        // columns therefore follow TRNS columns, and TIMEACT columns come where
                        // their header line stands. The three value lists hold the cells of their
                        // line type one after another, each line beginning with its marker cell.
                        List<string> transHead = new List<string>();
                        List<string> timeactValue = new List<string>();
                        for (int i = 0; i < record.Length; i++)
                        {

                            // Blank and whitespace-only lines are skipped. An exception while
                            // handling one line is swallowed, and that line is dropped.
                            if (!string.IsNullOrEmpty(record[i].Trim()))
                            {
                                try
                                {
                                    // If the starting words in a line is TRNS, SPL or ENDTRNS then add it to header 
                                    if (record[i].StartsWith("!TRNS") || record[i].StartsWith("!SPL") || record[i].StartsWith("!ENDTRNS"))
                                    {
                                        string header = record[i].ToString();
                                        string[] headers = header.Split(delimiter);
                                        foreach (string head in headers)
                                        {
                                            // The marker cells !TRNS and !SPL are not columns, and
                                            // !ENDTRNS ends the header. A header line "!TRNS,
                                            // TRNSID, DATE" therefore adds the columns TRNSID and
                                            // DATE.
                                            if (head.Trim().ToLower() == "!trns" || head.Trim().ToLower() == "!spl")
                                            {
                                                continue;
                                            }
                                            if (head.Trim().ToLower() == "!endtrns")
                                            {
                                                break;
                                            }
                                            transHead.Add(head);
                                        }
                                    }
                                    else if (record[i].StartsWith("TRNS")) // Capture all the field values in TRNS line in diiferent row
                                    {
                                        // TRNS lines keep their leading TRNS cell in transValue.
                                        // That marker is what later splits the flat list back into
                                        // one string per transaction.
                                        string values = record[i].ToString();
                                        string[] value = values.Split(delimiter);
                                        foreach (string val in value)
                                        {
                                            transValue.Add(val);
                                        }
                                    }
                                    else if (record[i].StartsWith("SPL") || record[i].StartsWith("ENDTRNS")) // Capture all the field values in SPL line in diiferent row
                                    {
                                        // ENDTRNS lines go into the same list as SPL lines, so the
                                        // ENDTRNS marker shows where one transaction's split lines
                                        // stop.
                                        string values = record[i].ToString();
                                        string[] value = values.Split(delimiter);
                                        foreach (string val in value)
                                        {
                                            splValue.Add(val);
                                        }
                                    }
                                    else if (record[i].StartsWith("!TIMEACT"))
                                    {
                                        // TIMEACT header names are added to the same column list
                                        // after the marker cell is skipped. No end marker stops
                                        // them.
                                        string[] header = record[i].Split(delimiter);
                                        foreach (string head in header)
                                        {
                                            if (head.Trim().ToLower() == "!timeact")
                                            {
                                                continue;
                                            }
                                            transHead.Add(head);
                                        }
                                    }
                                    else if (record[i].StartsWith("TIMEACT"))
                                    {
                                        string[] value = record[i].Split(delimiter);
                                        foreach (string val in value)
                                        {
                                            timeactValue.Add(val);
                                        }
                                    }

                                }
                                catch { }
                            }

                        }
                        // Adding a duplicate name throws. A second AMOUNT column, for example an
                        // !SPL header repeating a !TRNS name, is therefore called AMOUNTLine, and
                        // a further copy gets a default name. The Line suffix is why the value
                        // rewrites below test both AMOUNT and AMOUNTLine.
                        foreach (string head in transHead) // To add header fields in textfile data in the given sheetName
                        {
                            try
                            {
                                textDataFromSheet.Columns.Add(head);
                            }
                            catch 
                            {
                                try
                                {
                                    textDataFromSheet.Columns.Add(head + "Line");
                                }
                                catch
                                {
                                    textDataFromSheet.Columns.Add();
                                }
                            }
                        }
                    
                        // A failure anywhere in the combining steps below is swallowed. The table
                        // is then returned with the rows loaded before the failure.
                        try
                        {
                        string val1 = string.Empty;
                        // To combine the values by alligning all the record header and detail header values to a single row
                        string val2 = string.Empty;
                        string val3 = string.Empty;
                        // Rebuilds the TRNS cells as one string. Each TRNS marker starts a new
                        // line, every cell is followed by ~, and double quotes are removed. Cells
                        // TRNS, 1, 03/07/21, TRNS, 2 give "\nTRNS~1~03/07/21~\nTRNS~2~".
                        foreach (string val in transValue)
                        {
                            //Checking TRNS end point and add 'ENTER' creates a new row
                            if (val.Equals("TRNS"))
                            {
                                val1 += "\n";
                            }
                            
                                val1 = val1 + val + "~";
                            val1 = val1.Replace("\"", string.Empty);
                        }
                        // Same encoding for split lines, except that both SPL and ENDTRNS start a
                        // new line. For example the result can be
                        // "\nSPL~a~b~\nSPL~c~d~\nENDTRNS~".
                        foreach (string val in splValue)
                        {
                            //Checking SPL end point and add 'ENTER' creates a new row
                            if (val.Equals("SPL") || val.Equals("ENDTRNS"))
                            {
                                val2 += "\n";
                            }
                            
                                val2 = val2 + val + "~";
                            val2 = val2.Replace("\"", string.Empty);
                        }
                        string str_Split = string.Empty;
                        string str_Sub = string.Empty;
                        string str_Endtrans = string.Empty;
                        string str_Right = string.Empty;
                        // Pairs each transaction with its split lines. The outer loops walk the
                        // TRNS string one transaction at a time. For each transaction, the inner
                        // loop walks the SPL lines up to the next ENDTRNS, and every split line
                        // becomes one row that starts with its transaction's cells. The loop
                        // bounds are lengths of strings that shrink as segments are consumed.
                        for (int index3 = 0; index3 < val2.Length; index3++)
                        {
                            int vj = val2.IndexOf("SPL");
                            for (int i = 0; i < val1.Length; i++)
                            {
                                // Cuts the TRNS string so it starts at its next transaction, then
                                // takes that transaction's text up to the line break. For
                                // "\nTRNS~1~x~\nTRNS~2~" the first pass gives "TRNS~1~x~". The
                                // last transaction has no line break after it and is taken whole.
                                int intTransIndex = val1.IndexOf("TRNS");
                                val1 = val1.Substring(intTransIndex);

                                if (val1.Contains("\n"))
                                {
                                    int intNextLine = val1.IndexOf("\n");
                                    if (intTransIndex >= 1)
                                        str_Sub = val1.Substring(intTransIndex - 1, intNextLine);
                                    else
                                        str_Sub = val1.Substring(intTransIndex, intNextLine);
                                }
                                else
                                {
                                    str_Sub = val1;
                                }

                                // Rows are built only while an ENDTRNS marker remains in the split
                                // text; otherwise nothing is added for this transaction.
                                if (val2.Contains("ENDTRNS"))
                                {
                                    int splCheck = val2.IndexOf("SPL");
                                    //Getting the Index of Endtrans
                                    if (vj < 0)
                                    {
                                        // When no SPL is left, the split text is only trimmed up
                                        // to its next line break.
                                        val2 = val2.Remove(0, val2.IndexOf("\n"));
                                    }
                                    else
                                    {
                                        // Drops everything before the first SPL and keeps the text
                                        // up to ENDTRNS. "\nSPL~a~b~\nSPL~c~d~\nENDTRNS~" gives
                                        // str_Endtrans "SPL~a~b~\nSPL~c~d~\n", the split lines of
                                        // one transaction.
                                        val2 = val2.Remove(0, splCheck);
                                        int endTransIndex = val2.IndexOf("ENDTRNS");
                                        if (vj > 0)
                                            str_Endtrans = val2.Substring(vj - 1, endTransIndex);
                                        else
                                            str_Endtrans = val2.Substring(vj, endTransIndex);



                                        for (int j = 0; j < str_Endtrans.Length; j++) // Checking Endtrans index
                                        {
                                            // Takes the next split line up to its line break; in
                                            // the example above the first pass gives "SPL~a~b~".
                                            int nextLineIndex = str_Endtrans.IndexOf("SPL");
                                            str_Endtrans = str_Endtrans.Substring(nextLineIndex);

                                            if (str_Endtrans.Contains("\n"))
                                            {
                                                int intNewLine = str_Endtrans.IndexOf("\n");

                                                if (nextLineIndex >= 1)
                                                    str_Right = str_Endtrans.Substring(nextLineIndex - 1, intNewLine);
                                                else
                                                    str_Right = str_Endtrans.Substring(nextLineIndex, intNewLine);
                                            }
                                            else
                                            {
                                                str_Right = str_Endtrans.ToString();
                                            }
                                            //Combining the cell values and deleting ~ at last index
                                            str_Split = str_Split + str_Sub + str_Right;
                                            // With "TRNS~1~x~" and "SPL~a~b~" the joined text ends
                                            // as "1~x~a~b" once the trailing ~ and the marker
                                            // cells are gone. That text is split on ~ into row
                                            // values in header order, transaction cells first.
                                            str_Split = str_Split.Remove(str_Split.Length - 1);
                                            str_Split = str_Split.TrimEnd();
                                            str_Split = str_Split.Replace("TRNS~", string.Empty).Replace("SPL~", string.Empty).Replace("ENDTRNS~", string.Empty);
                                            object[] data = new object[transHead.ToArray().Length];
                                            // Splitting the string into individual cell values and store in an array
                                            data = Regex.Split(str_Split, "~");
                                            // Negative amounts are stored without their minus
                                            // sign, so -125.00 becomes 125.00. The split-line copy
                                            // AMOUNTLine gets the same treatment, and every minus
                                            // in the value is removed.
                                            if (textDataFromSheet.Columns.Contains("AMOUNT"))
                                            {
                                                int columnIndex = textDataFromSheet.Columns.IndexOf("AMOUNT");
                                                string amount = data[columnIndex].ToString();
                                                if (amount != string.Empty && amount.StartsWith("-"))
                                                {
                                                    data[columnIndex] = data[columnIndex].ToString().Replace("-", string.Empty);
                                                }
                                            }
                                            if (textDataFromSheet.Columns.Contains("AMOUNTLine"))
                                            {
                                                int columnIndex = textDataFromSheet.Columns.IndexOf("AMOUNTLine");
                                                string amount = data[columnIndex].ToString();
                                                if (amount != string.Empty && amount.StartsWith("-"))
                                                {
                                                    data[columnIndex] = data[columnIndex].ToString().Replace("-", string.Empty);
                                                }
                                            }
                                            // Flag columns are rewritten from Y and N to true and
                                            // false. The Replace calls act on every character, so
                                            // any other Y or N inside the value changes too. The
                                            // same rewrite is applied below to TOPRINTLine, to
                                            // NAMEISTAXABLE, TAXABLE and CLEAR with their Line
                                            // copies, and to PAID.
                                            if (textDataFromSheet.Columns.Contains("TOPRINT"))
                                            {
                                                int columnIndex = textDataFromSheet.Columns.IndexOf("TOPRINT");
                                                if (data[columnIndex].ToString() != string.Empty)
                                                {
                                                    data[columnIndex] = data[columnIndex].ToString().Replace("Y", "true").Replace("N", "false");
                                                }
                                            }
                                            if (textDataFromSheet.Columns.Contains("TOPRINTLine"))
                                            {
                                                int columnIndex = textDataFromSheet.Columns.IndexOf("TOPRINTLine");
                                                if (data[columnIndex].ToString() != string.Empty)
                                                {
                                                    data[columnIndex] = data[columnIndex].ToString().Replace("Y", "true").Replace("N", "false");
                                                }
                                            }
                                            if (textDataFromSheet.Columns.Contains("NAMEISTAXABLE"))
                                            {
                                                int columnIndex = textDataFromSheet.Columns.IndexOf("NAMEISTAXABLE");
                                                if (data[columnIndex].ToString() != string.Empty)
                                                {
                                                    data[columnIndex] = data[columnIndex].ToString().Replace("Y", "true").Replace("N", "false");
                                                }
                                            }
                                            if (textDataFromSheet.Columns.Contains("NAMEISTAXABLELine"))
                                            {
                                                int columnIndex = textDataFromSheet.Columns.IndexOf("NAMEISTAXABLELine");
                                                if (data[columnIndex].ToString() != string.Empty)
                                                {
                                                    data[columnIndex] = data[columnIndex].ToString().Replace("Y", "true").Replace("N", "false");
                                                }
                                            }
                                            if (textDataFromSheet.Columns.Contains("TAXABLE"))
                                            {
                                                int columnIndex = textDataFromSheet.Columns.IndexOf("TAXABLE");
                                                if (data[columnIndex].ToString() != string.Empty)
                                                {
                                                    data[columnIndex] = data[columnIndex].ToString().Replace("Y", "true").Replace("N", "false");
                                                }
                                            }
                                            if (textDataFromSheet.Columns.Contains("TAXABLELine"))
                                            {
                                                int columnIndex = textDataFromSheet.Columns.IndexOf("TAXABLELine");
                                                if (data[columnIndex].ToString() != string.Empty)
                                                {
                                                    data[columnIndex] = data[columnIndex].ToString().Replace("Y", "true").Replace("N", "false");
                                                }
                                            }
                                            if (textDataFromSheet.Columns.Contains("CLEAR"))
                                            {
                                                int columnIndex = textDataFromSheet.Columns.IndexOf("CLEAR");
                                                if (data[columnIndex].ToString() != string.Empty)
                                                {
                                                    data[columnIndex] = data[columnIndex].ToString().Replace("Y", "true").Replace("N", "false");
                                                }
                                            }
                                            if (textDataFromSheet.Columns.Contains("CLEARLine"))
                                            {
                                                int columnIndex = textDataFromSheet.Columns.IndexOf("CLEARLine");
                                                if (data[columnIndex].ToString() != string.Empty)
                                                {
                                                    data[columnIndex] = data[columnIndex].ToString().Replace("Y", "true").Replace("N", "false");
                                                }
                                            }
                                            if (textDataFromSheet.Columns.Contains("PAID"))
                                            {
                                                int columnIndex = textDataFromSheet.Columns.IndexOf("PAID");
                                                if (data[columnIndex].ToString() != string.Empty)
                                                {
                                                    data[columnIndex] = data[columnIndex].ToString().Replace("Y", "true").Replace("N", "false");
                                                }
                                            }
                                            // Dates in MM/dd/yy form, and otherwise dates that
                                            // parse under the current culture, are rewritten as
                                            // yyyy-MM-dd, for example 3/7/2021 becomes
                                            // 2021-03-07. Values that fail to parse are kept
                                            // exactly as read.
                                            if (textDataFromSheet.Columns.Contains("DATE"))
                                            {
                                                DateTime dt1 = new DateTime();
                                                int columnIndex = textDataFromSheet.Columns.IndexOf("DATE");
                                                string amount = data[columnIndex].ToString();
                                                if (amount != string.Empty)
                                                {
                                                    // The exact MM/dd/yy form is tried first with the
                                                    // invariant culture. A value such as 03/07/21 is
                                                    // therefore read month first, whatever the machine's
                                                    // culture.
                                                    if (DateTime.TryParseExact(amount, "MM/dd/yy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt1))
                                                    {
                                                        amount = dt1.ToString("yyyy-MM-dd");
                                                    }
                                                    else if (!DateTime.TryParse(amount, out dt1))
                                                    {
                                                        try
                                                        {
                                                            DateTime.ParseExact(amount, "MM/dd/yy", System.Globalization.CultureInfo.InvariantCulture);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Convert.ToDateTime and DateTime.Parse use the same
                                                        // current culture that TryParse has just accepted,
                                                        // so this branch does not throw.
                                                        dt1 = System.Convert.ToDateTime(amount);
                                                        amount = DateTime.Parse(amount).ToString("yyyy-MM-dd");
                                                    }
                                                    data[columnIndex] = amount;
                                                }
                                            }

                                            // Same date rewrite as for DATE, applied to DATELine,
                                            // the date column that comes from the split-line
                                            // header.
                                            if (textDataFromSheet.Columns.Contains("DATELine"))
                                            {
                                                DateTime dt1 = new DateTime();
                                                int columnIndex = textDataFromSheet.Columns.IndexOf("DATELine");
                                                string amount = data[columnIndex].ToString();
                                                if (amount != string.Empty)
                                                {
                                                    if (DateTime.TryParseExact(amount, "MM/dd/yy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt1))
                                                    {
                                                        amount = dt1.ToString("yyyy-MM-dd");
                                                    }
                                                    else if (!DateTime.TryParse(amount, out dt1))
                                                    {
                                                        try
                                                        {
                                                            DateTime.ParseExact(amount, "MM/dd/yy", System.Globalization.CultureInfo.InvariantCulture);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                    }
                                                    else
                                                    {
                                                        dt1 = System.Convert.ToDateTime(amount);
                                                        amount = DateTime.Parse(amount).ToString("yyyy-MM-dd");
                                                    }
                                                    data[columnIndex] = amount;
                                                }
                                            }
                                            // Due dates, and service dates below, get the same
                                            // rewrite as DATE. No Line copies of these two columns
                                            // are checked.
                                            if (textDataFromSheet.Columns.Contains("DUEDATE"))
                                            {
                                                DateTime dt1 = new DateTime();
                                                int columnIndex = textDataFromSheet.Columns.IndexOf("DUEDATE");
                                                string amount = data[columnIndex].ToString();
                                                if (amount != string.Empty)
                                                {
                                                    if (DateTime.TryParseExact(amount, "MM/dd/yy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt1))
                                                    {
                                                        amount = dt1.ToString("yyyy-MM-dd");
                                                    }
                                                    else if (!DateTime.TryParse(amount, out dt1))
                                                    {
                                                        try
                                                        {
                                                            DateTime.ParseExact(amount, "MM/dd/yy", System.Globalization.CultureInfo.InvariantCulture);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                    }
                                                    else
                                                    {
                                                        dt1 = System.Convert.ToDateTime(amount);
                                                        amount = DateTime.Parse(amount).ToString("yyyy-MM-dd");
                                                    }
                                                    data[columnIndex] = amount;
                                                }
                                            }
                                            if (textDataFromSheet.Columns.Contains("SERVICEDATE"))
                                            {
                                                DateTime dt1 = new DateTime();
                                                int columnIndex = textDataFromSheet.Columns.IndexOf("SERVICEDATE");
                                                string amount = data[columnIndex].ToString();
                                                if (amount != string.Empty)
                                                {
                                                    if (DateTime.TryParseExact(amount, "MM/dd/yy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt1))
                                                    {
                                                        amount = dt1.ToString("yyyy-MM-dd");
                                                    }
                                                    else if (!DateTime.TryParse(amount, out dt1))
                                                    {
                                                        try
                                                        {
                                                            DateTime.ParseExact(amount, "MM/dd/yy", System.Globalization.CultureInfo.InvariantCulture);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                    }
                                                    else
                                                    {
                                                        dt1 = System.Convert.ToDateTime(amount);
                                                        amount = DateTime.Parse(amount).ToString("yyyy-MM-dd");
                                                    }
                                                    data[columnIndex] = amount;
                                                }
                                            }
                                            // The table has no primary key, so LoadDataRow always
                                            // adds a new row and accepts it. A value array shorter
                                            // than the column list leaves the remaining cells
                                            // null. A longer one throws, which ends the combining
                                            // through the catch above.
                                            textDataFromSheet.LoadDataRow(data, true);
                                            str_Split = string.Empty;
                                            data = null;
                                            // Removes the split line just used from the pending
                                            // text, so the next pass starts at the following one.
                                            str_Endtrans = str_Endtrans.Replace(str_Right, string.Empty);
                                            val2 = val2.Remove(1, val2.IndexOf("SPL"));

                                            int indexSPLNext = val2.IndexOf("~");
                                            val2 = val2.Substring(indexSPLNext + 1);

                                        }
                                    }

                                }
                                // Only the first occurrence of the processed transaction text is
                                // removed, so a later transaction with identical text is kept.
                                int subIndex = val1.IndexOf(str_Sub, StringComparison.Ordinal);
                                if (subIndex >= 0)
                                    val1 = val1.Remove(subIndex, str_Sub.Length); // For checking the same values and ignore from processing
                                // Moves the split text forward to its next SPL marker before the
                                // next transaction is taken.
                                int splIndex = val2.IndexOf("SPL");
                                val2 = val2.Substring(splIndex);
                            }
                        }
                        //For processing the timeact values in the given text file
                        
                            #region "TIMEACT"

                            string val4 = string.Empty;
                            string val5 = string.Empty;
                            // TIMEACT cells are encoded like TRNS cells, one line per TIMEACT
                            // marker and ~ after every cell, except that double quotes are kept.
                            foreach (string val in timeactValue)
                            {
                                if (val.Equals("TIMEACT"))
                                {
                                    val4 += "\n";
                                }
                                val4 = val4 + val + "~";
                            }
                            // Each pass takes one TIMEACT line, drops its marker and trailing ~,
                            // splits it into values, rewrites DATE as in the transaction rows and
                            // loads a row. The values fill the columns from the first one onward,
                            // whichever header those columns came from.
                            for (int i = 0; i < val4.Length; i++)
                            {
                                int intTransIndex = val4.IndexOf("TIMEACT");
                                val4 = val4.Substring(intTransIndex);

                                if (val4.Contains("\n"))
                                {
                                    int intNextLine = val4.IndexOf("\n");
                                    // On the first pass the marker sits at index 1, after the
                                    // leading line break, so this Substring returns the whole
                                    // TIMEACT line. Replace then removes that text from the
                                    // pending string.
                                    val5 = val4.Substring(intTransIndex - 1, intNextLine);
                                    val3 += val5;
                                    val4 = val4.Replace(val5, string.Empty);
                                }
                                else
                                {
                                    val3 += val4;
                                    val4 = string.Empty;
                                }
                                //Combining the cell values and deleting ~ at last index
                                val3 = val3.Remove(val3.Length - 1);
                                val3 = val3.Replace("TIMEACT~", string.Empty);
                                // Splitting the string into individual cell values and store in an array
                                object[] data = Regex.Split(val3, "~");
                                if (textDataFromSheet.Columns.Contains("DATE"))
                                {
                                    DateTime dt1 = new DateTime();
                                    int columnIndex = textDataFromSheet.Columns.IndexOf("DATE");
                                    string amount = data[columnIndex].ToString();
                                    if (amount != string.Empty)
                                    {
                                        if (DateTime.TryParseExact(amount, "MM/dd/yy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt1))
                                        {
                                            amount = dt1.ToString("yyyy-MM-dd");
                                        }
                                        else if (!DateTime.TryParse(amount, out dt1))
                                        {
                                            try
                                            {
                                                DateTime.ParseExact(amount, "MM/dd/yy", System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {

                                            }
                                        }
                                        else
                                        {
                                            dt1 = System.Convert.ToDateTime(amount);
                                            amount = DateTime.Parse(amount).ToString("yyyy-MM-dd");
                                        }
                                        data[columnIndex] = amount;
                                    }
                                }
                                textDataFromSheet.LoadDataRow(data, true);
                                val3 = string.Empty;
                                data = null;
                            }
                            #endregion
                        
                            
                        }
                        catch (Exception)
                        {
                        }
                        // Returned even when the combining steps stopped part way, holding
                        // whatever rows had been loaded.
                        return textDataFromSheet; //returns all values in the text file
                    }
                    //Based on windows file or DB activated in the connection string the connection open occurs
                    excelConnection = new OleDbConnection(connectionString);
                    excelConnection.Open();

                    OleDbDataAdapter dataTable = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName), excelConnection);
                    if (Path.GetExtension(m_filePath).ToLower() == ".csv" || Path.GetExtension(m_filePath).ToLower() == ".txt")
                    {
                        dataTable = new OleDbDataAdapter(string.Format(SELECTFILEQUERY, Path.GetFileName(m_filePath)), excelConnection);
                    }

                    DataTable dt = new DataTable();
                    dataTable.Fill(dt);
                    return dt;
                }
                // For .csv and .txt, FMT Fixed reads through the text driver with a table named
                // after the file. Every other FMT uses the hand parser below, which splits each
                // line on the character FMT selects.
                if (Path.GetExtension(m_filePath).ToLower() == ".csv" || Path.GetExtension(m_filePath).ToLower() == ".txt")
                {
                    connectionString = string.Format(connectionStringCSV, Path.GetDirectoryName(m_filePath), (m_HDR ? "YES" : "NO"), m_FMT);
                    
                    if (m_FMT != "Fixed")
                    {
                        textDataFromSheet = new DataTable();
                        char[] delimiter = new char[1];
                        // TabDelimited, CSVDelimited and Delimited(|) pick tab, comma and pipe;
                        // any other FMT leaves '\0'. Split ignores quoting, so with commas the
                        // line a,"b,c" yields three cells.
                        if (m_FMT == "TabDelimited")
                        {
                            delimiter[0] = '\t';
                        }
                        if (m_FMT == "CSVDelimited")
                        {
                            delimiter[0] = ',';
                        }
                        if (m_FMT == "Delimited(|)")
                        {
                            delimiter[0] = '|';
                        }
                        //Read the lines in the text file & store it in a string array
                        string[] record = File.ReadAllLines(m_filePath);
                        //Declare and assign variables required for the process
                        int column = 0;
                        // The first line fixes the column count for the whole file. With HDR its
                        // cells become the column names and the line is not loaded as data.
                        // Without HDR the columns get default names and the line is loaded as the
                        // first row.
                        for (int i = 0; i < record.Length; i++)
                        {
                            // To get the header & form the column values
                            if (i == 0)
                            {
                                string header = record[i];
                                string[] headers = header.Split(delimiter);
                                column = headers.Length;
                                foreach (string head in headers)
                                {
                                    try
                                    {
                                        if (m_HDR)
                                        {
                                            textDataFromSheet.Columns.Add(head);
                                        }
                                        else
                                        {
                                            textDataFromSheet.Columns.Add();
                                        }
                                    }
                                    catch 
                                    {
                                        try
                                        {
                                            // A repeated header name gets "new" appended, so a
                                            // second Amount becomes Amountnew. If that name also
                                            // exists, a default name is used.
                                            textDataFromSheet.Columns.Add(head+"new");
                                        }
                                        catch
                                        {
                                            textDataFromSheet.Columns.Add();
                                        }
                                    }
                                }

                                if (m_HDR)
                                {
                                    continue;
                                }
                            }
                            // To get the cell values in the text file and store it in a single array
                            if (record[i]!=string.Empty)
                            {
                              string val = record[i];
                            string[] data = val.Split(delimiter);
                            // Rows are fitted to the column count. With three columns, a|b loads
                            // as a, b and an empty string, and a|b|c|d loads as a, b, c with the
                            // extra cell dropped.
                            if (column == data.Length)
                            {
                                textDataFromSheet.LoadDataRow(data, true);
                            }
                            else
                            {
                                object[] newData = new object[column];
                                if (column > data.Length)
                                {
                                    for (int j = 0; j < data.Length; j++)
                                    {
                                        newData[j] = data[j];
                                    }
                                    for (int j = data.Length; column != j; j++)
                                    {
                                        newData[j] = string.Empty;

                                    }
                                    textDataFromSheet.LoadDataRow(newData, true);
                                }
                                if (column < data.Length)
                                {
                                    for (int j = 0; j < column; j++)
                                    {
                                        newData[j] = data[j];
                                    }
                                    textDataFromSheet.LoadDataRow(newData, true);
                                }
                            }
                            }
                            
                        }
                        return textDataFromSheet; //returns all the cell values in the text file
                    }
                    
                    //Based on windows file or DB activated in the connection string the connection open occurs
                    excelConnection = new OleDbConnection(connectionString);
                    excelConnection.Open();

                    OleDbDataAdapter dataTable = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName), excelConnection);
                    if (Path.GetExtension(m_filePath).ToLower() == ".csv" || Path.GetExtension(m_filePath).ToLower() == ".txt")
                    {
                        dataTable = new OleDbDataAdapter(string.Format(SELECTFILEQUERY, Path.GetFileName(m_filePath)), excelConnection);
                    }

                    DataTable dt = new DataTable();
                    dataTable.Fill(dt);
                    return dt;
                }
                // Workbooks: .xlsx switches to ACE and every other extension keeps the Jet string.
                // The first attempt fills dtSheet, and any exception there only sets the retry
                // flag.
                if (Path.GetExtension(m_filePath).ToLower() == ".xlsx")
                {
                    connectionString = string.Format(connectionStringFormatXLSX, m_filePath, (m_HDR ? "YES" : "NO"));
                }
                string filePathchecking = string.Empty;
                DataTable dtSheet = new DataTable();
                try
                {
                    //Based on windows file or DB activated in the connection string the connection open occurs
                    excelConnection = new OleDbConnection(connectionString);
                    excelConnection.Open();

                    OleDbDataAdapter dataTable = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName), excelConnection);
                    if (Path.GetExtension(m_filePath).ToLower() == ".csv" || Path.GetExtension(m_filePath).ToLower() == ".txt")
                    {
                        dataTable = new OleDbDataAdapter(string.Format(SELECTFILEQUERY, Path.GetFileName(m_filePath)), excelConnection);
                    }

                    dataTable.Fill(dtSheet);
                }
                catch
                {
                    filePathchecking = "1";
                }
                // Retry path. The file is resaved through Excel as LOG\test12345.xls and read
                // again with Jet, whatever its original extension was.
                if (filePathchecking == "1")
                {

                    Microsoft.Office.Interop.Excel.Application excelObj = new Microsoft.Office.Interop.Excel.Application();
                    try
                    {
                        
                        // When the program runs under Program Files, the LOG path is moved to the
                        // shared documents folder: the All Users path when OSName contains XP, the
                        // Public one otherwise. A path without Program Files is used as is, and an
                        // error reading OSName is ignored.
                        string logPath = Application.StartupPath + "\\LOG";
                        try
                        {
                            if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                            {
                                logPath = logPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                            }
                            else
                            {
                                logPath = logPath.Replace("Program Files", "Users\\Public\\Documents");
                            }
                        }
                        catch { }
                        if (!Directory.Exists(logPath))
                        {
                            Directory.CreateDirectory(logPath);
                        }
                        FileInfo objFileInfo = new FileInfo(m_filePath);
                        string sFile = objFileInfo.Name;
                        string destinationPath = logPath + "\\" + sFile;
                        File.Copy(m_filePath, destinationPath, true);
                        // Opened read-only, since the workbook is only saved under a new name.
                        Workbook theWorkbook = excelObj.Workbooks.Open(destinationPath, Type.Missing, true, Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlPlatform.xlWindows, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                        string strFilePath = logPath + "\\test12345" + ".xls";
                        // A failure to delete or save is swallowed. The workbook is closed only
                        // when the save succeeds, and the process cleanup below runs in either
                        // case.
                        try
                        {
                            if (File.Exists(strFilePath))
                            {
                                File.Delete(strFilePath);
                            }
                            theWorkbook.SaveAs(strFilePath, XlFileFormat.xlWorkbookNormal,
                                            Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                            XlSaveAsAccessMode.xlShared, Type.Missing, Type.Missing,
                                            Type.Missing, Type.Missing, Type.Missing);

                            theWorkbook.Close(true, Type.Missing, Type.Missing);

                        }
                        catch
                        {
                        }
                        UInt32 nProcessId = 0;
                        try
                        {
                            GetWindowThreadProcessId(new IntPtr(excelObj.Hwnd), out nProcessId);
                        }
                        catch { }
                        try
                        {
                            CommonUtilities.GetInstance().WriteProcessIdToFile(nProcessId.ToString());
                        }
                        catch { }
                        excelObj.Quit();
                        excelObj = null;
                        try
                        {
                            Process myproc = Process.GetProcessById(Convert.ToInt32(nProcessId));
                            myproc.Kill();
                            myproc.WaitForExit();
                        }
                        catch { }
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        // Points m_filePath at the resaved copy, so the Jet query below and any
                        // later call on this instance read test12345.xls. This assignment runs
                        // even if the SaveAs above did not succeed.
                        FilePath = strFilePath;

                    }
                    catch
                    {
                        // If anything in the conversion throws, Excel is still quit and killed
                        // where possible, m_filePath keeps its old value, and the Jet retry below
                        // reads that path.
                        UInt32 nProcessId1 = 0;
                        try
                        {
                            GetWindowThreadProcessId(new IntPtr(excelObj.Hwnd), out nProcessId1);
                        }
                        catch { }
                        try
                        {
                            CommonUtilities.GetInstance().WriteProcessIdToFile(nProcessId1.ToString());
                        }
                        catch { }
                        excelObj.Quit();
                        excelObj = null;
                        try
                        {
                            Process myproc = Process.GetProcessById(Convert.ToInt32(nProcessId1));
                            myproc.Kill();
                            myproc.WaitForExit();
                        }
                        catch { }
                        GC.Collect();
                        GC.WaitForPendingFinalizers();

                    }
                    // The retry always uses the Jet string with the current m_filePath. The first
                    // connection is closed and disposed before it is replaced, so only one
                    // connection stays open.
                    string connectionString11 = string.Format(connectionStringFormat, m_filePath, (m_HDR ? "YES" : "NO"));
                    if (excelConnection != null)
                    {
                        excelConnection.Close();
                        excelConnection.Dispose();
                    }
                    excelConnection = new OleDbConnection(connectionString11);
                    excelConnection.Open();
                    OleDbDataAdapter dataTable1 = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName), excelConnection);
                    // The retry fills the same dtSheet that the failed first attempt used.
                    dataTable1.Fill(dtSheet);
                }
                return dtSheet;
            }
            catch (OleDbException oldDbException)
            {
                // Errors are mapped the same way as in GetExcelSheetNames: ER004 for the missing
                // ACE provider, ER003 for the listed error code, and ER001 otherwise.
                if (oldDbException.Message.Contains(ERROR_STRING))
                {
                    CommonUtilities.WriteErrorLog(oldDbException.Message);
                    CommonUtilities.WriteErrorLog(oldDbException.StackTrace);
                    throw new TIException("Zed Axis ER004");
                }
                else if (oldDbException.ErrorCode == -2147467259)
                {
                    CommonUtilities.WriteErrorLog(oldDbException.Message);
                    CommonUtilities.WriteErrorLog(oldDbException.StackTrace);
                    throw new TIException("Zed Axis ER003");
                }
                else
                {
                    CommonUtilities.WriteErrorLog(oldDbException.Message);
                    CommonUtilities.WriteErrorLog(oldDbException.StackTrace);
                    throw new TIException("Zed Axis ER001");
                }
            }
            catch (Exception exception)
            {
                // A message containing the locked-file text stores DefaultError in Err and raises
                // MSG037 with the file path. Any other exception is reported as ER001.
                if (exception.Message.Contains(DefaultError))
                {
                    CommonUtilities.WriteErrorLog(exception.Message);
                    CommonUtilities.WriteErrorLog(exception.StackTrace);
                    Err = DefaultError;
                    throw new TIException("Zed Axis MSG037",m_filePath);
                }
                else
                {
                    CommonUtilities.WriteErrorLog(exception.Message);
                    CommonUtilities.WriteErrorLog(exception.StackTrace);
                    throw new TIException("Zed Axis ER001");
                }
                
            }
            finally
            {
                if (excelConnection != null)
                {
                    excelConnection.Close();
                    excelConnection.Dispose();
                }
            }
        }


        /// <summary>
        /// Method to retrieve column Names from the given sheet
        /// </summary>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        public Collection<string> GetColumnNames(string sheetName)
        {
            OleDbConnection excelConnection = null;
            try
            {
                // Kept so that an empty sheet name for an .xls file falls back to the sheet used
                // by the previous call.
                string previousSheetName = m_CurrentSheetname;
                m_CurrentSheetname = sheetName;
                string connectionString = string.Format(connectionStringFormat,
                                                         m_filePath, (m_HDR ? "YES" : "NO"));

                if (Path.GetExtension(m_filePath).ToLower() == ".xlsx")
                {
                    connectionString = string.Format(connectionStringFormatXLSX, m_filePath, (m_HDR ? "YES" : "NO"));
                }
                
                // Text files have no sheets. The table name becomes the file name and the
                // connection uses the folder-based text string, so data.csv is read from its own
                // folder.
                if (Path.GetExtension(m_filePath).ToLower() == ".csv" || Path.GetExtension(m_filePath).ToLower() == ".txt" || Path.GetExtension(m_filePath).ToLower() == ".iif")
                {
                    sheetName = Path.GetFileName(m_filePath);
                    connectionString = string.Format(connectionStringCSV, Path.GetDirectoryName(m_filePath), (m_HDR ? "YES" : "NO"), m_FMT);
                }

                else if (Path.GetExtension(m_filePath).ToLower() == ".xls")
                {
                    if (sheetName == string.Empty)
                    {
                        sheetName = previousSheetName;
                        CurrentSheetName = sheetName;
                    }
                    // An .xls name becomes a bracketed sheet reference: Sheet1 turns into
                    // [Sheet1$], and a name already containing a bracket, such as [Sheet1], turns
                    // into [Sheet1]$.
                    if (!sheetName.Contains("["))
                    {
                        sheetName = "["+sheetName + "$]";
                    }
                    else
                    {
                        sheetName += "$";
                    }
                }
                //Based on windows file or DB activated in the connection string the connection open occurs
                excelConnection = new OleDbConnection(connectionString);
                string filePathchecking = string.Empty;
                // A failed open only sets the flag. An .xls file is then converted and reopened
                // below; other types continue with the unopened connection.
                try
                {
                    excelConnection.Open();
                }
                catch
                {
                    filePathchecking = "1";
                }
                if (filePathchecking == "1" && Path.GetExtension(m_filePath).ToLower() == ".xls")
                {
                    #region "xls"
                    // Excel is started before the try, so a failure to start it is handled by the
                    // method's outer catch blocks rather than by the catch below.
                    Microsoft.Office.Interop.Excel.Application excelObj = new Microsoft.Office.Interop.Excel.Application();
                    try
                    {
                        string logPath1 = Application.StartupPath + "\\LOG";
                        try
                        {
                            if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                            {
                                logPath1 = logPath1.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                            }
                            else
                            {
                                logPath1 = logPath1.Replace("Program Files", "Users\\Public\\Documents");
                            }
                        }
                        catch { }
                        if (!Directory.Exists(logPath1))
                        {
                            Directory.CreateDirectory(logPath1);
                        }

                        FileInfo objFileInfo = new FileInfo(m_filePath);
                        string sFile = objFileInfo.Name;
                        string destinationPath1 = logPath1 + "\\" + sFile;
                        File.Copy(m_filePath, destinationPath1, true);
                        // Opened read-only, since the workbook is only saved under a new name.
                        Workbook theWorkbook = excelObj.Workbooks.Open(destinationPath1, Type.Missing, true, Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlPlatform.xlWindows, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);



                        #region "Saving File as in test123456 format"

                        // The target is LOG\test123456.xls, replaced on each run.
                        string strFilePathCreation = logPath1 + "\\test123456" + ".xls";
                        try
                        {
                            if (File.Exists(strFilePathCreation))
                            {
                                File.Delete(strFilePathCreation);
                            }
                            theWorkbook.SaveAs(strFilePathCreation, XlFileFormat.xlWorkbookNormal,
                                            Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                            XlSaveAsAccessMode.xlShared, Type.Missing, Type.Missing,
                                            Type.Missing, Type.Missing, Type.Missing);
                            theWorkbook.Close(true, Type.Missing, Type.Missing);

                        }
                        catch
                        {
                        }

                        UInt32 nProcessId11 = 0;
                        try
                        {
                            GetWindowThreadProcessId(new IntPtr(excelObj.Hwnd), out nProcessId11);
                        }
                        catch { }
                        try
                        {
                            CommonUtilities.GetInstance().WriteProcessIdToFile(nProcessId11.ToString());
                        }
                        catch { }
                        excelObj.Quit();
                        excelObj = null;
                        try
                        {
                            // Kill the Process
                            Process myproc = Process.GetProcessById(Convert.ToInt32(nProcessId11));
                            myproc.Kill();
                            myproc.WaitForExit();
                        }
                        catch { }
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        // Both assignments set the same field. From here on this instance reads
                        // the resaved copy.
                        FilePath = strFilePathCreation;
                        m_filePath = strFilePathCreation;
                        #endregion

                    }
                    catch
                    {
                        UInt32 nProcessId1 = 0;
                        try
                        {
                            GetWindowThreadProcessId(new IntPtr(excelObj.Hwnd), out nProcessId1);
                        }
                        catch { }
                        try
                        {
                            CommonUtilities.GetInstance().WriteProcessIdToFile(nProcessId1.ToString());
                        }
                        catch { }
                        excelObj.Quit();
                        excelObj = null;
                        try
                        {
                            // Kill the Process
                            Process myproc = Process.GetProcessById(Convert.ToInt32(nProcessId1));
                            myproc.Kill();
                            myproc.WaitForExit();
                        }
                        catch { }
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                    // Reconnects with Jet to the current m_filePath, which is the resaved copy if
                    // the conversion succeeded.
                    string connectionString11 = string.Format(connectionStringFormat, m_filePath, (m_HDR ? "YES" : "NO"));
                    excelConnection = new OleDbConnection(connectionString11);
                    excelConnection.Open();
                    // The filter is built from CurrentSheetName, not from the local sheetName, and
                    // ends up as the bare name: Sheet1 becomes [Sheet1$] and is then stripped back
                    // to Sheet1.
                    string sheetnameFilter = CurrentSheetName;
                    if (!sheetnameFilter.Contains("["))
                    {
                        sheetnameFilter = "[" + sheetnameFilter + "$]";
                    }
                    else
                    {
                        sheetnameFilter += "$";
                    }
                    if (sheetnameFilter.Contains("$"))
                    {
                        sheetnameFilter = sheetnameFilter.Replace("[", string.Empty).Replace("]", string.Empty).Replace("$", string.Empty);
                    }
                    // The Columns schema is restricted by table name, the third restriction after
                    // catalog and schema and before column, so only the columns of that sheet are
                    // listed.
                    DataTable schemaTableInfo = excelConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, sheetnameFilter, null });
                    Collection<string> columnNames = new Collection<string>();
                    // When the schema returns no rows, the names are read from a full SELECT of
                    // the sheet instead, which fetches all its data just to learn the column
                    // names.
                    if (schemaTableInfo.Rows.Count == 0)
                    {
                        if (!sheetnameFilter.Contains("["))
                        {
                            sheetnameFilter = "[" + sheetnameFilter + "$]";
                        }
                        else
                        {
                            sheetnameFilter += "$";
                        }
                        DataTable dt1 = new DataTable();
                        if (sheetnameFilter.Contains("$"))
                        {
                            sheetnameFilter = sheetnameFilter.Replace("[", string.Empty).Replace("]", string.Empty).Replace("$", string.Empty);
                        }
                        OleDbDataAdapter dataTable1 = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetnameFilter), excelConnection);
                        dataTable1.Fill(dt1);
                        for (int index2 = 0; index2 < dt1.Columns.Count; index2++)
                        {
                            // With HDR off, the provider's F names are shown as Column names, so
                            // F2 is listed as Column2.
                            columnNames.Add(m_HDR ? dt1.Columns[index2].ColumnName : dt1.Columns[index2].ColumnName.Replace("F", DEFUALTCOLNAME));
                        }
                    }
                    else
                    {
                        for (int index = 0; index < schemaTableInfo.Rows.Count; index++)
                        {
                            columnNames.Add(m_HDR ? schemaTableInfo.Rows[index][COLUMNNAME].ToString() : schemaTableInfo.Rows[index][COLUMNNAME].ToString().Replace("F", DEFUALTCOLNAME));
                        }
                    }
                    excelConnection.Close();
                    return columnNames;
                    #endregion
                }
               
                if (Path.GetExtension(m_filePath).ToLower() == ".iif")
                {
                    // The .iif column list comes from a full hand parse with an empty sheet name,
                    // which also empties CurrentSheetName. The names are copied through a second
                    // table, and without HDR every F in them is replaced by Column.
                    DataTable dt1 = GetDataBySheetName(string.Empty);
                    DataColumnCollection dt = dt1.Columns;
                    DataTable dt2 = new DataTable();
                    for (int i1 = 0; i1 < dt.Count; i1++)
                    {
                        dt2.Columns.Add(dt[i1].ColumnName);
                    }

                    Collection<string> columnNames = new Collection<string>();
                    for (int index2 = 0; index2 < dt2.Columns.Count; index2++)
                    {
                        columnNames.Add(m_HDR ? dt2.Columns[index2].ColumnName.ToString() : dt2.Columns[index2].ColumnName.ToString().Replace("F", DEFUALTCOLNAME));
                    }

                    excelConnection.Close();
                    return columnNames;
                }
                if (Path.GetExtension(m_filePath).ToLower() == ".txt")
                {
                    // .txt columns also come from GetDataBySheetName, so repeated header names
                    // appear with the suffix it adds, such as Amountnew.
                    DataTable dt1 = GetDataBySheetName(string.Empty);
                    DataColumnCollection dt = dt1.Columns;
                    DataTable dt2 = new DataTable();
                    for (int i1 = 0; i1 < dt.Count; i1++)
                    {
                        dt2.Columns.Add(dt[i1].ColumnName);
                    }

                    Collection<string> columnNames = new Collection<string>();
                    for (int index2 = 0; index2 < dt2.Columns.Count; index2++)
                    {
                        columnNames.Add(m_HDR ? dt2.Columns[index2].ColumnName.ToString() : dt2.Columns[index2].ColumnName.ToString().Replace("F", DEFUALTCOLNAME));
                    }

                    excelConnection.Close();
                    return columnNames;
                }
                if (Path.GetExtension(m_filePath).ToLower() == ".csv")
                {
                    // .csv columns come from the text driver itself through a TOP 1 query on the
                    // file name, so they follow the driver's own header handling rather than the
                    // hand parser's.
                    OleDbDataAdapter dataTable = new OleDbDataAdapter(string.Format(SELECTCOLUMNQUERY, Path.GetFileName(m_filePath)), excelConnection);
                    DataTable dt = new DataTable();
                    dataTable.Fill(dt);

                    Collection<string> columnNames = new Collection<string>();
                    for (int index = 0; index < dt.Columns.Count; index++)
                    {
                        columnNames.Add(m_HDR ? dt.Columns[index].ColumnName.ToString() : dt.Columns[index].ColumnName.ToString().Replace("F", DEFUALTCOLNAME));
                    }
                    return columnNames;
                }
                if (Path.GetExtension(m_filePath).ToLower() == ".xlsx")
                {
                    // Sheet1 becomes Sheet1$, giving the query SELECT TOP 1 * FROM [Sheet1$].
                    sheetName =sheetName+'$';
                    OleDbDataAdapter dataTable = new OleDbDataAdapter(string.Format(SELECTCOLUMNQUERY, sheetName), excelConnection);
                    DataTable dt = new DataTable();
                    dataTable.Fill(dt);

                    Collection<string> columnNames = new Collection<string>();
                    for (int index = 0; index < dt.Columns.Count; index++)
                    {
                        columnNames.Add(m_HDR ? dt.Columns[index].ColumnName.ToString() : dt.Columns[index].ColumnName.ToString().Replace("F", DEFUALTCOLNAME));
                    }
                    return columnNames;
                }
                // For .xml the source depends on XmlCheckExportFlag. When the flag is false, names
                // are derived from the element structure of the file itself. When it is true, they
                // come from a saved mapping file named by BrowseFileName.
                if (Path.GetExtension(m_filePath).ToLower() == ".xml")
                {
                    Collection<string> columnNames = new Collection<string>();

                    if (CommonUtilities.GetInstance().XmlCheckExportFlag == false)
                    {
                        List<string> nodelistNames = new List<string>();
                        sheetName = Path.GetFullPath(m_filePath);
                        if (File.Exists(sheetName))
                        {
                            #region "Process XML file "
                            XmlDocument doc = new XmlDocument();

                            try
                            {
                                doc.Load(sheetName);
                                XmlNode docNode = doc.DocumentElement;

                                // The column template is taken four levels down: the children of
                                // the first child of the first child of the root's first child. A
                                // file with fewer levels throws here, and the outer catch reports
                                // it.
                                XmlNodeList nodeList = docNode.ChildNodes[0].ChildNodes[0].ChildNodes[0].ChildNodes;
                                string transactionNode = TransactionImporter.Mappings.GetInstance().XMLNodedata;
                                foreach (XmlNode node in nodeList)
                                {
                                    // xmllist is emptied before each node because getXmlElements
                                    // appends to that shared list. Names from every node are added
                                    // to the result, so a repeated structure repeats its names.
                                    xmllist.RemoveRange(0, xmllist.Count);
                                    nodelistNames = getXmlElements(node);

                                    foreach (string i in nodelistNames)
                                    {                                       
                                       columnNames.Add(i);
                                    }
                                }


                            }
                            catch (XmlException)
                            {
                                // A file that fails to load shows a message box and returns an
                                // empty list instead of raising an error.
                                MessageBox.Show("Error while loading the file.Please check the xml.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            #endregion
                        }
                    }
                    else
                    {
                        #region"Read xml file to localtion variable stoed in app setting"
                        XmlDocument doc = new XmlDocument();
                        // Mapping mode. Every UserMappings child of the root contributes the
                        // non-empty inner text of its first child's children, except the name,
                        // MappingType and ImportType entries.
                        doc.Load(CommonUtilities.GetInstance().BrowseFileName);
                        XmlNode docNode = doc.DocumentElement;
                        for (int a = 0; a < docNode.ChildNodes.Count; a++)
                        {
                            if (docNode.ChildNodes.Item(a).Name == "UserMappings")
                            {

                                XmlNodeList nodeList = docNode.ChildNodes.Item(a).ChildNodes[0].ChildNodes;
                                foreach (XmlNode node in nodeList)
                                {
                                    if (!string.IsNullOrEmpty(node.InnerText) && !node.Name.Equals("name") && !node.Name.Equals("MappingType") && !node.Name.Equals("ImportType"))
                                    {
                                        columnNames.Add(node.InnerText);
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    

                    return columnNames;
                }
                else
                {
                    // Remaining types end up here, such as .xls files whose open succeeded. The
                    // bracketed name is stripped back to the bare sheet name before the schema
                    // lookup, so [Sheet1$] becomes Sheet1.
                    if (sheetName.Contains("$"))
                    {
                        sheetName = sheetName.Replace("[", string.Empty).Replace("]", string.Empty).Replace("$", string.Empty);
                    }
                    DataTable schemaTableInfo = excelConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, sheetName, null });
                    Collection<string> columnNames = new Collection<string>();
                    if (schemaTableInfo.Rows.Count == 0)
                    {
                        DataTable dt = new DataTable();
                        if (sheetName.Contains("$"))
                        {
                            sheetName = sheetName.Replace("[", string.Empty).Replace("]", string.Empty).Replace("$", string.Empty);
                        }
                        OleDbDataAdapter dataTable = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName), excelConnection);
                        dataTable.Fill(dt);
                        for (int index = 0; index < dt.Columns.Count; index++)
                        {
                            columnNames.Add(m_HDR ? dt.Columns[index].ColumnName : dt.Columns[index].ColumnName.Replace("F", DEFUALTCOLNAME));
                        }
                    }
                    else
                    {
                        for (int index = 0; index < schemaTableInfo.Rows.Count; index++)
                        {
                            columnNames.Add(m_HDR ? schemaTableInfo.Rows[index][COLUMNNAME].ToString() : schemaTableInfo.Rows[index][COLUMNNAME].ToString().Replace("F", DEFUALTCOLNAME));
                        }
                    }
                    return columnNames;
                }


               
            }
            catch (OleDbException oldDbException)
            {
                if (oldDbException.Message.Contains(ERROR_STRING))
                {

                    CommonUtilities.WriteErrorLog(oldDbException.Message);
                    CommonUtilities.WriteErrorLog(oldDbException.StackTrace);
                    throw new TIException("Zed Axis ER004");
                }
                else if (oldDbException.ErrorCode == -2147467259)
                {
                    CommonUtilities.WriteErrorLog(oldDbException.Message);
                    CommonUtilities.WriteErrorLog(oldDbException.StackTrace);
                    throw new TIException("Zed Axis ER003");
                }
                else
                {
                    CommonUtilities.WriteErrorLog(oldDbException.Message);
                    CommonUtilities.WriteErrorLog(oldDbException.StackTrace);
                    throw new TIException("Zed Axis ER001");
                }
            }
            catch (Exception exception)
            {
                CommonUtilities.WriteErrorLog(exception.Message);
                CommonUtilities.WriteErrorLog(exception.StackTrace);
                // A non-empty Err, left by an earlier locked-file failure in GetDataBySheetName,
                // turns any other exception here into MSG037 with the file path.
                if (Err != string.Empty)
                {
                    throw new TIException("Zed Axis MSG037",m_filePath);
                }
                else
                {
                    throw new TIException("Zed Axis ER001");
                }
            }
            finally
            {
                if (excelConnection != null)
                {
                    excelConnection.Close();
                    excelConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Method is used for getting  XmlElements
        /// </summary>
        /// <param name="node"></param>
        private List<string> getXmlElements(XmlNode node)
        {
                
                // An element whose first child is another element is walked. Its leaf children are
                // listed as ParentTag, then the element's name, then the child's name. Children
                // with elements of their own are walked recursively with ParentTag set.
                // <Invoice><Line><Amt>5</Amt></Line><Date>x</Date></Invoice> yields
                // InvoiceLineAmt, then InvoiceDate. A node with no children, or with text first,
                // is listed by its own name.
                if (node.ChildNodes.Count > 0 && !node.FirstChild.Name.ToString().Equals("#text"))
                {
                    string NODENAME = ParentTag + node.Name;
                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        if (node.ChildNodes[i].ChildNodes.Count > 0 && !node.ChildNodes[i].FirstChild.Name.ToString().Equals("#text"))
                        {
                            // ParentTag holds only the current element's name, so the prefix
                            // covers at most the two nearest ancestors: A containing B containing
                            // C containing a text leaf D yields BCD.
                            ParentTag = node.Name;
                            // The recursive call returns the same list object, so this assignment
                            // keeps every name gathered so far.
                            xmllist=getXmlElements(node.ChildNodes[i]);
                        }
                        else
                        {
                            ParentTag = string.Empty;
                            xmllist.Add(NODENAME + node.ChildNodes[i].Name);
                        }
                    }
                }
                else
                {
                    xmllist.Add(node.Name);
                }

            return xmllist;
        }
        /// <summary>
        /// Method uses to export data to excel
        /// </summary>
        /// <param name="dataSet"></param>
        /// <param name="outputPath"></param>
        public void ExportToExcel(DataSet dataSet, string outputPath)
        {
            // Starts a new Excel instance and a workbook with Excel's default sheets. Each table
            // is then inserted as its own sheet ahead of those defaults.
            Microsoft.Office.Interop.Excel.ApplicationClass excelApp = new Microsoft.Office.Interop.Excel.ApplicationClass();
            Microsoft.Office.Interop.Excel.Workbook excelWorkBook = excelApp.Workbooks.Add(System.Type.Missing);
           
            int sheetIndex = 0;

            //Each Data table as ne sheet of excel
            foreach (DataTable dataTable in dataSet.Tables)
            {
                //Create Header columns of the spreadsheet

                object[,] objHeaderData = new object[dataTable.Rows.Count + 2, dataTable.Columns.Count];

                int columnCount = dataTable.Columns.Count;

                for (int colCount = 0; colCount < columnCount; colCount++)
                {
                    // Header names lose their dots, so Cust.Name is written as CustName. Data rows
                    // are copied into the array from the second row on, below the header.
                    objHeaderData[0, colCount] = dataTable.Columns[colCount].ColumnName.Replace(".", string.Empty);
                }
                //End create header coulms

                //Copy the DataTable
                for (int colCount = 0; colCount < dataTable.Columns.Count; colCount++)
                {
                    for (int count = 0; count < dataTable.Rows.Count; count++)
                    {
                        // Values are copied one cell at a time from each row's ItemArray into the
                        // same array position.
                        objHeaderData[count + 1, colCount] = dataTable.Rows[count].ItemArray[colCount];
                    }
                }
                //End copy the DataTable

                //Copy array to excel range
                string columnName = string.Empty;
                String alphabets = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                int ConvToAlphabet = alphabets.Length;
                if (dataTable.Columns.Count > ConvToAlphabet)
                {
                    // Computes the letter of the last column. Up to 26 columns it is a single
                    // letter, so 3 columns give C. Above that, 30 columns give (29/26)-1 = 0 for A
                    // and 29%26 = 3 for D, so AD. The scheme reaches up to 702 columns (ZZ);
                    // beyond that the first Substring indexes past the alphabet and throws.
                    columnName = alphabets.Substring(((dataTable.Columns.Count - 1) / ConvToAlphabet) - 1, 1);
                }
                columnName += alphabets.Substring(((dataTable.Columns.Count - 1) % ConvToAlphabet), 1);
                // The sheet index is incremented before each insert, so the first table goes
                // before sheet 1 and the second before sheet 2. The tables end up in DataSet
                // order, ahead of the workbook's default sheets.
                Worksheet excelSheet = (Microsoft.Office.Interop.Excel.Worksheet)excelWorkBook.Sheets.Add(excelWorkBook.Sheets[++sheetIndex], Type.Missing, 1, Microsoft.Office.Interop.Excel.XlSheetType.xlWorksheet);
                
                // A table without a name is called Sheet1, and that name is written back into the
                // caller's DataTable.
                if (dataTable.TableName == string.Empty)
                {
                    dataTable.TableName = "Sheet1";
                }
                excelSheet.Name = dataTable.TableName;
                // CurrentSheetName ends as the last table's name. GetDataForSelectedMapping reads
                // it to know which sheet to query in the exported file.
                CurrentSheetName = dataTable.TableName;
                // The whole sheet is formatted as text before the values go in, so entries such as
                // 007 or 3-4 are kept as typed instead of being turned into numbers or dates.
                excelSheet.Columns.NumberFormat = "@";
                // For 3 columns and 10 rows the range is A1:C11, header plus data, and it is
                // filled with one Value2 assignment.
                string cellValue1 = string.Format("A1:{0}{1}", columnName, dataTable.Rows.Count + 1);
                excelSheet.get_Range(cellValue1, Type.Missing).Value2 = objHeaderData;
            }
            try
            {
                // Saved in the classic .xls format in shared mode. Any save or close error is
                // swallowed, so the caller gets no exception if the file was not written.
                excelWorkBook.SaveAs(outputPath, XlFileFormat.xlWorkbookNormal,
                                         Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                         XlSaveAsAccessMode.xlShared, Type.Missing, Type.Missing,
                                         Type.Missing, Type.Missing, Type.Missing);
                excelWorkBook.Close(true, Type.Missing, Type.Missing);
                excelWorkBook = null;
            }
            catch
            {
            }
            {
                // Process cleanup runs after the save attempt whatever its outcome. The id is read
                // from the Excel window, passed to WriteProcessIdToFile, Excel is told to quit and
                // the process is then killed, with errors in each step ignored.
                UInt32 nProcessId = 0;
                try
                {
                    GetWindowThreadProcessId(new IntPtr(excelApp.Hwnd), out nProcessId);
                }
                catch { }
                try
                {
                    CommonUtilities.GetInstance().WriteProcessIdToFile(nProcessId.ToString());
                }
                catch { }
                excelApp.Quit();
                excelApp = null;
                try
                {
                    // Kill the Process
                    Process myproc = Process.GetProcessById(Convert.ToInt32(nProcessId));
                    myproc.Kill();
                    myproc.WaitForExit();
                }
                catch { }
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Method uses to export data to excel using Excel 2007 format
        /// </summary>
        /// <param name="dataSet"></param>
        /// <param name="outputPath"></param>
        public void ExportToExcel2007(DataSet dataSet, string outputPath)
        {
            // Same flow as ExportToExcel with three differences: the workbook starts from a
            // single-worksheet template, header names keep their dots, and the save passes no file
            // format and uses exclusive access.
            Microsoft.Office.Interop.Excel.Application excelApp = new Microsoft.Office.Interop.Excel.ApplicationClass();
            // xlWBATWorksheet creates a workbook with one worksheet. With two tables the order
            // becomes table one, table two, then that starting sheet.
            Microsoft.Office.Interop.Excel.Workbook excelWorkBook = excelApp.Workbooks.Add(XlWBATemplate.xlWBATWorksheet);

            int sheetIndex = 0;

            //Each Data table as ne sheet of excel
            foreach (DataTable dataTable in dataSet.Tables)
            {
                //Create Header columns of the spreadsheet

                object[,] objHeaderData = new object[dataTable.Rows.Count + 2, dataTable.Columns.Count];

                int columnCount = dataTable.Columns.Count;

                for (int colCount = 0; colCount < columnCount; colCount++)
                {
                    objHeaderData[0, colCount] = dataTable.Columns[colCount].ColumnName;
                }
                //End create header coulms

                //Copy the DataTable
                for (int colCount = 0; colCount < dataTable.Columns.Count; colCount++)
                {
                    for (int count = 0; count < dataTable.Rows.Count; count++)
                    {
                        objHeaderData[count + 1, colCount] = dataTable.Rows[count].ItemArray[colCount];
                    }
                }
                //End copy the DataTable

                //Copy array to excel range
                string columnName = string.Empty;
                String alphabets = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                int ConvToAlphabet = alphabets.Length;
                if (dataTable.Columns.Count > ConvToAlphabet)
                {
                    columnName = alphabets.Substring(((dataTable.Columns.Count - 1) / ConvToAlphabet) - 1, 1);
                }
                columnName += alphabets.Substring(((dataTable.Columns.Count - 1) % ConvToAlphabet), 1);
                Worksheet excelSheet = (Microsoft.Office.Interop.Excel.Worksheet)excelWorkBook.Sheets.Add(excelWorkBook.Sheets[++sheetIndex], Type.Missing, 1, Microsoft.Office.Interop.Excel.XlSheetType.xlWorksheet);
                if (dataTable.TableName == string.Empty)
                {
                    dataTable.TableName = "Sheet1";
                }
                excelSheet.Name = dataTable.TableName;
                CurrentSheetName = dataTable.TableName;
                excelSheet.Columns.NumberFormat = "@";
                string cellValue1 = string.Format("A1:{0}{1}", columnName, dataTable.Rows.Count + 1);
                excelSheet.get_Range(cellValue1, Type.Missing).Value2 = objHeaderData;
            }
            // Save and close are not inside a try. If either throws, the exception reaches the
            // caller and the process cleanup below does not run.
            excelWorkBook.SaveAs(outputPath, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSaveAsAccessMode.xlExclusive, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            excelWorkBook.Close(true, Type.Missing, Type.Missing);
            excelWorkBook = null;
            {
                UInt32 nProcessId = 0;
                try
                {
                    GetWindowThreadProcessId(new IntPtr(excelApp.Hwnd), out nProcessId);
                }
                catch { }
                try
                {
                    CommonUtilities.GetInstance().WriteProcessIdToFile(nProcessId.ToString());
                }
                catch { }
                excelApp.Quit();
                excelApp = null;
                try
                {
                    // Kill the Process
                    Process myproc = Process.GetProcessById(Convert.ToInt32(nProcessId));
                    myproc.Kill();
                    myproc.WaitForExit();
                }
                catch { }
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }


        /// <summary>
        /// Method to retrieve Data from the given sheet,as well as it uses mapping 
        /// </summary>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        public DataTable GetDataForSelectedMapping(string sheetName)
        {
            OleDbConnection excelConnection = null;

            try
            {
                
                // Holds the temporary .txt copy made from a .csv; it is deleted after a successful
                // export.
                string pathQBD = string.Empty;
                m_CurrentSheetname = sheetName;
               
                string connectionString = string.Format(connectionStringFormat,
                                                        m_filePath, (m_HDR ? "YES" : "NO"));
                // Set to 1 when exporting the parsed text to a workbook fails with a COM error or
                // the class-factory message below. The .txt and .iif branches at the end then
                // apply the mapping in memory.
                int strValue = 0;
                // Holds the hand-parsed text data and is passed to GetSelectList. It stays an
                // empty table for workbook sources.
                DataTable dt1 = new DataTable();
                if (Path.GetExtension(m_filePath).ToLower() == ".csv")
                {
                    try
                    {
                        // A .csv is copied beside itself with a .txt extension and read as text
                        // from here on. If the copy fails, for example because that .txt already
                        // exists, the path stays .csv and the OLE DB text route below is used.
                        pathQBD = m_filePath.Replace(".csv", ".txt");
                        File.Copy(m_filePath, pathQBD);
                        m_filePath = pathQBD;
                    }
                    catch
                    { }
                }
                if (Path.GetExtension(m_filePath).ToLower() == ".txt" || Path.GetExtension(m_filePath).ToLower() == ".iif")
                {

                  
                    // Text and .iif data are parsed by GetDataBySheetName, with FMT and HDR
                    // applied and CurrentSheetName emptied. The result is then exported to a
                    // workbook, and the mapped columns are selected from it with an OLE DB query.
                    dt1 = GetDataBySheetName(string.Empty);
                    // The FL app setting names the export folder. A value starting with a
                    // directory separator is taken relative to the program folder, so \Export
                    // becomes the startup path plus \Export.
                    string sFilePath = ConfigurationManager.AppSettings.Get("FL");
                    if (sFilePath.StartsWith((System.IO.Path.DirectorySeparatorChar).ToString()))
                    {
                        sFilePath = Application.StartupPath + sFilePath;
                    }
                    if (!Directory.Exists(sFilePath))
                        Directory.CreateDirectory(sFilePath);
                    // The workbook is always JournalSelectDatatext.xls in that folder, with a
                    // separator added only when the setting lacks one. The Program Files
                    // replacement below then moves the path as in the other methods.
                    string destinationPath = sFilePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? sFilePath + "JournalSelectDatatext.xls" : sFilePath + System.IO.Path.DirectorySeparatorChar + "JournalSelectDatatext.xls";
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            destinationPath = destinationPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            destinationPath = destinationPath.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch { }

                    // The table name becomes the sheet name in the export, so the query below
                    // reads [JournalText$].
                    dt1.TableName = "JournalText";
                    DataSet MergeSet = new DataSet();

                    if (!m_HDR)
                    {
                        MergeSet.Tables.Add(dt1);

                    }
                    else
                    {
                        MergeSet.Tables.Add(dt1);
                    }
                       
                        // An earlier export is deleted before the new one is written.
                        if (File.Exists(destinationPath))
                            File.Delete(destinationPath);
                        try
                        {
                            // After the export call returns, the temporary .txt copy made from a
                            // .csv is removed.
                            ExportToExcel(MergeSet, destinationPath);
                            if (pathQBD != string.Empty)
                            {
                                try
                                {
                                    File.Delete(pathQBD);
                                }
                                catch
                                { }
                            }
                        }


                        catch (System.Runtime.InteropServices.COMException)
                        {
                            // A COM failure, or the class-factory message tested below, sets
                            // strValue to 1. Any other exception is replaced by a plain Exception,
                            // which the outer catch reports as ER001.
                            strValue = 1;
                        }
                        catch (Exception comEx)
                        {
                            if (comEx.Message == "Retrieving the COM class factory for component with CLSID {00024500-0000-0000-C000-000000000046} failed due to the following error: 80040154.")
                                strValue = 1;
                            else
                                throw new Exception();
                        }
                        // After a successful export the rest of the method reads the exported
                        // workbook. m_filePath points to it, and the sheet name JournalText is
                        // also kept in the static strXlsSheet.
                        if (strValue != 1)
                        {
                            m_filePath = destinationPath;
                            sheetName = CurrentSheetName;
                            strXlsSheet = sheetName;
                        }
                }
                // The connection string is chosen from the current path: the folder text form for
                // a .csv that was not renamed, ACE for .xlsx, and Jet for .xls, including the
                // exported workbook.
                if (Path.GetExtension(m_filePath).ToLower() == ".csv")
                {
                    connectionString = string.Format(connectionStringCSV, Path.GetDirectoryName(m_filePath), (m_HDR ? "YES" : "NO"), m_FMT);
                }

                if (Path.GetExtension(m_filePath).ToLower() == ".xlsx")
                {
                    connectionString = string.Format(connectionStringFormatXLSX, m_filePath, (m_HDR ? "YES" : "NO"));
                }
                if (Path.GetExtension(m_filePath).ToLower() == ".xls")
                {
                    connectionString = string.Format(connectionStringFormat, m_filePath, (m_HDR ? "YES" : "NO"), m_FMT);
                }

                DataTable dt = new DataTable();


                // The OLE DB route runs for every file except .txt and .iif files that stayed as
                // text because their export failed.
                if (Path.GetExtension(m_filePath).ToLower() != ".txt" && Path.GetExtension(m_filePath).ToLower() != ".iif")
                {
                    string filePathchecking = string.Empty;
                   
                        excelConnection = new OleDbConnection(connectionString);
                        try
                        {
                            excelConnection.Open();

                        }
                        catch
                        {
                            filePathchecking = "1";
                        }

                        // Conversion as in the other methods, to LOG\test132456.xls, followed by a
                        // Jet connection to the current m_filePath.
                        if (filePathchecking == "1")
                        {
                            #region
                            Microsoft.Office.Interop.Excel.Application excelObj = new Microsoft.Office.Interop.Excel.Application();
                            try
                            {

                                string logPath1 = Application.StartupPath + "\\LOG";
                                try
                                {
                                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                                    {
                                        logPath1 = logPath1.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                                    }
                                    else
                                    {
                                        logPath1 = logPath1.Replace("Program Files", "Users\\Public\\Documents");
                                    }
                                }
                                catch { }
                                if (!Directory.Exists(logPath1))
                                {
                                    Directory.CreateDirectory(logPath1);
                                }
                                FileInfo objFileInfo = new FileInfo(m_filePath);
                                string sFile = objFileInfo.Name;
                                string destinationPath1 = logPath1 + "\\" + sFile;
                                File.Copy(m_filePath, destinationPath1, true);
                                Workbook theWorkbook = excelObj.Workbooks.Open(destinationPath1, Type.Missing, true, Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlPlatform.xlWindows, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                                string strFilePathCreation = logPath1 + "\\test132456" + ".xls";
                                try
                                {
                                    if (File.Exists(strFilePathCreation))
                                    {
                                        File.Delete(strFilePathCreation);
                                    }
                                    theWorkbook.SaveAs(strFilePathCreation, XlFileFormat.xlWorkbookNormal,
                                                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                                    XlSaveAsAccessMode.xlShared, Type.Missing, Type.Missing,
                                                    Type.Missing, Type.Missing, Type.Missing);


                                    theWorkbook.Close(true, Type.Missing, Type.Missing);

                                }
                                catch
                                {
                                }

                                UInt32 nProcessId = 0;
                                try
                                {
                                    GetWindowThreadProcessId(new IntPtr(excelObj.Hwnd), out nProcessId);
                                }
                                catch { }
                                try
                                {
                                    CommonUtilities.GetInstance().WriteProcessIdToFile(nProcessId.ToString());
                                }
                                catch { }
                                excelObj.Quit();
                                excelObj = null;
                                try
                                {
                                    // Kill the Process
                                    Process myproc = Process.GetProcessById(Convert.ToInt32(nProcessId));
                                    myproc.Kill();
                                    myproc.WaitForExit();
                                }
                                catch { }
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                FilePath = strFilePathCreation;


                            }
                            catch
                            {
                                UInt32 nProcessId1 = 0;
                                try
                                {
                                    GetWindowThreadProcessId(new IntPtr(excelObj.Hwnd), out nProcessId1);
                                }
                                catch { }
                                try
                                {
                                    CommonUtilities.GetInstance().WriteProcessIdToFile(nProcessId1.ToString());
                                }
                                catch { }
                                excelObj.Quit();
                                excelObj = null;
                                try
                                {
                                    // Kill the Process
                                    Process myproc = Process.GetProcessById(Convert.ToInt32(nProcessId1));
                                    myproc.Kill();
                                    myproc.WaitForExit();
                                }
                                catch { }
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                            }
                            string connectionString11 = string.Format(connectionStringFormat,
                                                                                      m_filePath, (m_HDR ? "YES" : "NO"));
                            excelConnection = new OleDbConnection(connectionString11);
                            excelConnection.Open();

                            OleDbDataAdapter dataTable = new OleDbDataAdapter();
                            // The base query replaces the * with the mapped column list:
                            // GetSelectList(dt1) without HDR, GetSelectListWithHeader with it.
                            // SELECT * FROM [Sheet1$] becomes SELECT, then that list, then FROM
                            // [Sheet1$]. The blocks below override this per extension, and
                            // DataNumber 1 brings back the plain SELECT *.
                            if (!m_HDR)
                            {
                                dataTable = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName).Replace("*", (CommonUtilities.GetInstance().SelectedMapping.GetSelectList(dt1))), excelConnection);
                            }
                            else
                            {
                                dataTable = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName).Replace("*", CommonUtilities.GetInstance().SelectedMapping.GetSelectListWithHeader()), excelConnection);
                            }

                            // .csv and .txt on this route use the file-name form of the query,
                            // except with HDR, where the sheet form built from sheetName is kept.
                            if (Path.GetExtension(m_filePath).ToLower() == ".csv" || Path.GetExtension(m_filePath).ToLower() == ".txt")
                            {
                                if (DataNumber == 1)
                                {
                                    dataTable = new OleDbDataAdapter(string.Format(SELECTFILEQUERY, Path.GetFileName(m_filePath)), excelConnection);
                                }
                                else
                                {
                                    if (!m_HDR)
                                    {
                                        dataTable = new OleDbDataAdapter(string.Format(SELECTFILEQUERY, Path.GetFileName(m_filePath)).Replace("*", (CommonUtilities.GetInstance().SelectedMapping.GetSelectList(dt1))), excelConnection);
                                    }
                                    else
                                    {
                                        dataTable = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName).Replace("*", CommonUtilities.GetInstance().SelectedMapping.GetSelectListWithHeader()), excelConnection);
                                    }
                                }
                            }
                            if (Path.GetExtension(m_filePath).ToLower() == ".iif")
                            {
                                if (DataNumber == 1)
                                {
                                    dataTable = new OleDbDataAdapter(string.Format(SELECTFILEQUERY, Path.GetFileName(m_filePath)), excelConnection);
                                }
                                else
                                {
                                    if (!m_HDR)
                                    {
                                        dataTable = new OleDbDataAdapter(string.Format(SELECTFILEQUERY, Path.GetFileName(m_filePath)).Replace("*", (CommonUtilities.GetInstance().SelectedMapping.GetSelectList(dt1))), excelConnection);
                                    }
                                    else
                                    {
                                        dataTable = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName).Replace("*", CommonUtilities.GetInstance().SelectedMapping.GetSelectListWithHeader()), excelConnection);
                                    }
                                }
                            }

                            if (Path.GetExtension(m_filePath).ToLower() == ".xls")
                            {
                                // An empty sheet name for .xls falls back to the sheet recorded by
                                // the last text export in strXlsSheet.
                                if (sheetName == string.Empty)
                                {
                                    sheetName = strXlsSheet;
                                }
                                if (DataNumber == 1)
                                {
                                    dataTable = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName), excelConnection);
                                }
                                else
                                {
                                    if (!m_HDR)
                                    {
                                        dataTable = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName).Replace("*", (CommonUtilities.GetInstance().SelectedMapping.GetSelectList(dt1))), excelConnection);
                                    }
                                    else
                                    {
                                        dataTable = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName).Replace("*", CommonUtilities.GetInstance().SelectedMapping.GetSelectListWithHeader()), excelConnection);
                                    }
                                }
                            }
                            // Without HDR the mapped list names columns Column1, Column2 and so
                            // on. These are changed back to the provider's F1, F2 before querying,
                            // and every occurrence of Column in the command text is changed,
                            // aliases included.
                            if (!m_HDR)
                            {
                                dataTable.SelectCommand.CommandText = dataTable.SelectCommand.CommandText.Replace(DEFUALTCOLNAME, "F");
                            }

                            try
                            {
                                // In this retry path a failed query returns null instead of
                                // raising an error.
                                dataTable.Fill(dt);
                            }
                            catch
                            {
                                return null;
                            }
                            #endregion
                        }
                        else
                        {
                            // Normal path, taken when the first open succeeded; the query is
                            // chosen the same way per extension.
                            OleDbDataAdapter dataTable1 = new OleDbDataAdapter();
                            if (!m_HDR)
                            {
                                dataTable1 = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName).Replace("*", (CommonUtilities.GetInstance().SelectedMapping.GetSelectList(dt1))), excelConnection);
                            }
                            else
                            {
                                dataTable1 = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName).Replace("*", CommonUtilities.GetInstance().SelectedMapping.GetSelectListWithHeader()), excelConnection);
                            }
                            // For .csv and .txt the change from Column to F happens inside this
                            // block; .xls and .xlsx have their own below.
                            if (Path.GetExtension(m_filePath).ToLower() == ".csv" || Path.GetExtension(m_filePath).ToLower() == ".txt")
                            {
                                if (DataNumber == 1)
                                {
                                    dataTable1 = new OleDbDataAdapter(string.Format(SELECTFILEQUERY, Path.GetFileName(m_filePath)), excelConnection);
                                }
                                else
                                {
                                    if (!m_HDR)
                                    {
                                        dataTable1 = new OleDbDataAdapter(string.Format(SELECTFILEQUERY, Path.GetFileName(m_filePath)).Replace("*", (CommonUtilities.GetInstance().SelectedMapping.GetSelectList(dt1))), excelConnection);
                                    }
                                    else
                                    {
                                        dataTable1 = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName).Replace("*", CommonUtilities.GetInstance().SelectedMapping.GetSelectListWithHeader()), excelConnection);
                                    }
                                }
                                if (!m_HDR)
                                {
                                    dataTable1.SelectCommand.CommandText = dataTable1.SelectCommand.CommandText.Replace(DEFUALTCOLNAME, "F");
                                }
                            }

                            if (Path.GetExtension(m_filePath).ToLower() == ".xls")
                            {
                                if (sheetName == string.Empty)
                                {
                                    sheetName = strXlsSheet;
                                }
                                if (DataNumber == 1)
                                {
                                    dataTable1 = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName), excelConnection);
                                }
                                else
                                {
                                    if (!m_HDR)
                                    {
                                        dataTable1 = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName).Replace("*", (CommonUtilities.GetInstance().SelectedMapping.GetSelectList(dt1))), excelConnection);
                                    }
                                    else
                                    {
                                        dataTable1 = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName).Replace("*", CommonUtilities.GetInstance().SelectedMapping.GetSelectListWithHeader()), excelConnection);
                                    }
                                }
                                if (!m_HDR)
                                {
                                    dataTable1.SelectCommand.CommandText = dataTable1.SelectCommand.CommandText.Replace(DEFUALTCOLNAME, "F");
                                    // For .xls without HDR, dots are also removed from the command
                                    // text, so a mapped name such as Cust.Name is queried as
                                    // CustName.
                                    dataTable1.SelectCommand.CommandText = dataTable1.SelectCommand.CommandText.Replace(".", string.Empty);
                                }
                            }
                            if (Path.GetExtension(m_filePath).ToLower() == ".xlsx")
                            {
                                if (DataNumber == 1)
                                {
                                    dataTable1 = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName), excelConnection);
                                }
                                else
                                {
                                    if (!m_HDR)
                                    {
                                        dataTable1 = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName).Replace("*", (CommonUtilities.GetInstance().SelectedMapping.GetSelectList(dt1))), excelConnection);
                                    }
                                    else
                                    {
                                        dataTable1 = new OleDbDataAdapter(string.Format(SELECTQUERY, sheetName).Replace("*", CommonUtilities.GetInstance().SelectedMapping.GetSelectListWithHeader()), excelConnection);
                                    }
                                }
                                if (!m_HDR)
                                {
                                    dataTable1.SelectCommand.CommandText = dataTable1.SelectCommand.CommandText.Replace(DEFUALTCOLNAME, "F");
                                }
                            }
                            try
                            {
                                // Without HDR the first two rows are removed after filling. Delete
                                // only marks loaded rows as deleted, so Rows[1] is still the
                                // original second row, and AcceptChanges then drops both. With
                                // fewer than two rows the index access throws and the method
                                // returns null, as it does for any fill error.
                                dataTable1.Fill(dt);
                                if (!HDR)
                                {
                                    dt.Rows[0].Delete();
                                    dt.Rows[1].Delete();
                                    dt.AcceptChanges();
                                }
                            }
                            catch (Exception)
                            {
                                return null;
                            }
                        }
                }

                // A path still ending in .txt means the export did not happen. With strValue set
                // to 1, the mapping is applied by reading the file directly.
                if (Path.GetExtension(m_filePath).ToLower() == ".txt")
                {
                    if (strValue == 1)
                    {
                        string command = string.Empty;

                        if (DataNumber == 1)
                        {
                            command = "*";
                        }
                        else if (!m_HDR)
                        {
                            command = CommonUtilities.GetInstance().SelectedMapping.GetSelectList(dt1);
                        }
                        else
                        {
                            command = CommonUtilities.GetInstance().SelectedMapping.GetSelectListWithHeader();
                        }

                        if (!m_HDR)
                        {
                            command = command.Replace(DEFUALTCOLNAME, "F");
                        }

                        // With no mapping, DataNumber is set to 1 and the hand-parsed table is
                        // returned as it is.
                        if (command == "*")
                        {
                            DataNumber = 1;
                            return GetDataBySheetName(string.Empty);
                        }
                        else
                        {

                            #region "Processing with mapping"
                            // Holds up to 100 mapped entries. Each entry in the list has the form
                            // source As alias, separated by commas.
                            string[] columnNames = new string[100];
                            string[] columns = new string[100];
                            if (command != "*")
                            {
                                string[] mapped = command.Split(',');
                                #region "Retrieving mapped values from Excel Columns"
                                for (int i = 0; i < mapped.Length; i++)
                                {
                                    try
                                    {
                                        // Splits an entry at its first As: "[Name] As Customer"
                                        // gives the alias Customer and the source "[Name] ", whose
                                        // brackets and spaces are stripped when headers are
                                        // matched. An entry without As fails on the second step,
                                        // is logged, and leaves its source slot null.
                                        string removeCols = mapped[i].Remove(0, mapped[i].IndexOf("As") + 2);
                                        columnNames[i] = removeCols.Trim();
                                        columns[i] = mapped[i].Remove(mapped[i].IndexOf("As"), mapped[i].Length - mapped[i].IndexOf("As")); ;
                                    }
                                    catch(Exception ex)
                                    {
                                        CommonUtilities.WriteErrorLog("Error :" + ex.Message.ToString());
                                        CommonUtilities.WriteErrorLog("Error Stack Trace :" + ex.StackTrace.ToString());
                                        CommonUtilities.WriteErrorLog("File information:" + command);
                                        CommonUtilities.WriteErrorLog("File information:" + columnNames[i]);
                                        CommonUtilities.WriteErrorLog("File information:" + columns[i]);
                                    }
                                }
                                #endregion
                            }

                            // Same delimiter choice as in GetDataBySheetName.
                            char[] delimiterTXT = new char[1];
                            if (m_FMT == "TabDelimited")
                            {
                                delimiterTXT[0] = '\t';
                            }
                            if (m_FMT == "CSVDelimited")
                            {
                                delimiterTXT[0] = ',';
                            }
                            if (m_FMT == "Delimited(|)")
                            {
                                delimiterTXT[0] = '|';
                            }
                            string[] records = File.ReadAllLines(m_filePath);
                            string[] mappedVal = new string[columns.Length];
                            int column1 = 0;
                            #region"Process File as per Mapping"
                            for (int i = 0; i < records.Length; i++)
                            {

                                // The first line is read as headers. For each mapped source,
                                // mappedVal records the position of the header cell with that
                                // name, so with headers Date|Name|Amt the source [Name] maps to
                                // position 1.
                                if (i == 0)
                                {

                                    string head1 = records[i];
                                    string[] headers1 = head1.Split(delimiterTXT);
                                    #region "Process Mapping"
                                    for (int j = 0; j < headers1.Length; j++)
                                    {
                                        for (int k = 0; k < columns.Length; k++)
                                        {

                                            if (columns[k] != null && headers1[j] == columns[k].Replace("[", string.Empty).Replace("]", string.Empty).Trim())
                                            {
                                                mappedVal[k] = j.ToString();
                                            }
                                        }
                                    }
                                    #endregion
                                }

                                // One column is added per parsed alias, named after it with HDR
                                // and given a default name without. column1 counts these columns
                                // and sizes each row. With HDR the header line is not loaded as
                                // data.
                                if (i == 0)
                                {
                                    foreach (string headColumns in columnNames)
                                    {
                                        try
                                        {
                                            if (headColumns != null)
                                            {
                                                if (m_HDR)
                                                {
                                                    dt.Columns.Add(headColumns.Replace("[", string.Empty).Replace("]", string.Empty).Trim());
                                                    column1++;
                                                }
                                                else
                                                {
                                                    // Without HDR, columns get default names.
                                                    dt.Columns.Add();
                                                    column1++;
                                                }
                                            }
                                        }
                                        catch { }
                                    }

                                    if (m_HDR)
                                    {
                                        continue;
                                    }
                                }
                                if (records[i] != string.Empty)
                                {
                                    #region "Load Data Row"
                                    // Each non-empty line is split, and the mapped cells are
                                    // copied to their alias positions. Under the mapping above,
                                    // Date|Acme|10 loads Acme. A line too short for a mapped
                                    // position throws, and the outer catch reports ER001.
                                    string val = records[i];
                                    string[] data = val.Split(delimiterTXT);
                                    object[] newColumnMapping = new object[column1];
                                    for (int x = 0; x < mappedVal.Length; x++)
                                    {
                                        if (mappedVal[x] != null)
                                            newColumnMapping[x] = data[Convert.ToInt32(mappedVal[x])];
                                    }
                                    #endregion
                                    dt.LoadDataRow(newColumnMapping, true);
                                }
                            }
                            #endregion
                            #endregion
                            return dt;
                        }
                    }
                }
                // .iif in-memory mapping: the file is hand parsed again, and the mapped columns
                // are picked by name from that table.
                if (Path.GetExtension(m_filePath).ToLower() == ".iif")
                {
                    if (strValue == 1)
                    {
                        string command = string.Empty;
                        DataTable dataIIFF = new DataTable();
                        dataIIFF = GetDataBySheetName(string.Empty);

                        if (DataNumber == 1)
                        {
                            command = "*";
                        }
                        else
                        {
                            // Unlike .txt, the header form of the list is used whether or not HDR
                            // is set. Without HDR, Column is then swapped for F.
                            command = CommonUtilities.GetInstance().SelectedMapping.GetSelectListWithHeader();
                        }

                        if (!m_HDR)
                        {
                            command = command.Replace(DEFUALTCOLNAME, "F");
                        }

                        if (command == "*")
                        {
                            DataNumber = 1;
                            return dataIIFF;
                        }
                        else
                        {
                            #region "Processing with mapping"
                            string[] columnNames = new string[100];
                            string[] columns = new string[100];
                            int column2 = 0;
                            if (command != "*")
                            {

                                string[] mapped = command.Split(',');
                                #region "Retrieving mapped values from Excel Columns"
                                for (int i = 0; i < mapped.Length; i++)
                                {
                                    // Empty entries, such as the one after a trailing comma, are
                                    // skipped.
                                    if (mapped[i] != string.Empty)
                                    {
                                        try
                                        {
                                            string removeCols = mapped[i].Remove(0, mapped[i].IndexOf("As") + 2);
                                            columnNames[i] = removeCols.Trim();
                                            columns[i] = mapped[i].Remove(mapped[i].IndexOf("As"), mapped[i].Length - mapped[i].IndexOf("As")); ;
                                        }
                                        catch (Exception ex)
                                        {
                                            CommonUtilities.WriteErrorLog("Error :" + ex.Message.ToString());
                                            CommonUtilities.WriteErrorLog("Error Stack Trace :" + ex.StackTrace.ToString());
                                            CommonUtilities.WriteErrorLog("File information:" + command);
                                            CommonUtilities.WriteErrorLog("File information:" + columnNames[i]);
                                            CommonUtilities.WriteErrorLog("File information:" + columns[i]);
                                        }
                                    }
                                }
                                #endregion
                            }
                            foreach (string headColumns in columnNames)
                            {
                                try
                                {
                                    if (headColumns != null)
                                    {
                                        dt.Columns.Add(headColumns.Replace("[", string.Empty).Replace("]", string.Empty).Trim());
                                        column2++;
                                    }
                                }
                                catch
                                {
                                    // A repeated alias is added with new appended.
                                    dt.Columns.Add(headColumns + "new");
                                }
                            }
                            // One value array is reused for every row. LoadDataRow copies the
                            // values into a new row, so reusing the array does not link rows
                            // together.
                            object[] newColumnMapping1 = new object[column2];
                            for (int i = 0; i < dataIIFF.Rows.Count; i++)
                            {

                                for (int x = 0; x < newColumnMapping1.Length; x++)
                                {
                                    // Filling a row stops at the first unused alias slot.
                                    if (columnNames[x] == null)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        // The source is looked up by column name in the parsed
                                        // table, so [AMOUNT] reads the AMOUNT column. A name the
                                        // table lacks throws, and the outer catch reports ER001.
                                        newColumnMapping1[x] = dataIIFF.Rows[i][columns[x].ToString().Replace("[", string.Empty).Replace("]", string.Empty).Trim()].ToString();
                                    }
                                }

                                dt.LoadDataRow(newColumnMapping1, true);
                            }


                            #endregion
                        }
                    }
                    return dt;
                }

                // The OLE DB route ends by resetting DataNumber to 0, so a caller that wants every
                // column must set it to 1 before each call.
                DataNumber = 0;
                return dt;
            }
            catch (OleDbException oldDbException)
            {
                if (oldDbException.Message.Contains(ERROR_STRING))
                {
                    CommonUtilities.WriteErrorLog(oldDbException.Message);
                    CommonUtilities.WriteErrorLog(oldDbException.StackTrace);
                    throw new TIException("Zed Axis ER004");
                }
                else if (oldDbException.ErrorCode == -2147467259)
                {
                    CommonUtilities.WriteErrorLog(oldDbException.Message);
                    CommonUtilities.WriteErrorLog(oldDbException.StackTrace);
                    throw new TIException("Zed Axis ER003");
                }
                else
                {
                    CommonUtilities.WriteErrorLog(oldDbException.Message);
                    CommonUtilities.WriteErrorLog(oldDbException.StackTrace);
                    throw new TIException("Zed Axis ER001");
                }
            }
            catch (Exception exception)
            {
                CommonUtilities.WriteErrorLog(exception.Message);
                CommonUtilities.WriteErrorLog(exception.StackTrace);
                throw new TIException("Zed Axis ER001");
            }
            finally
            {
                if (excelConnection != null)
                {
                    excelConnection.Close();
                    excelConnection.Dispose();
                }
            }
        }
    }
}

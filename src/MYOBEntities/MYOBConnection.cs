/*
 * Connects to a MYOB company file over ODBC and moves data both ways: reads with queries, writes
 * import rows, and appends customer, supplier, item and order records to a stream file. An open
 * method asks a native helper for the company file's country and version and maps the pair to a
 * driver name; the connection it opens is kept in a static field that every later call reuses.
 * Reads reopen a closed connection. Writes run inside a transaction and close the connection
 * afterwards. The stream generators copy DataTable or DataRow columns into record objects and hand
 * them to Streams controllers together with the file path.
 */
using System;
using System.Data.Odbc;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using System.IO;
using System.Data;
using System.Text.RegularExpressions;
namespace MYOBEntities
{
    /// <summary>
    /// Wraps one shared ODBC connection and command; every public method reaches the database
    /// through the static m_Con, so one of the open methods must run before any query, write or
    /// close.
    /// </summary>
    public class MYOBConnection
    {
        /// <summary>
        /// Lazily created by GetInstance and then returned on every later call.
        /// </summary>
        private static MYOBConnection m_MYOBConnection;
        /// <summary>
        /// Static, so every MYOBConnection instance shares this one connection; opening a new
        /// connection through any instance replaces it for all of them.
        /// </summary>
        private static OdbcConnection m_Con;
        /// <summary>
        /// Static like m_Con; each query or write method replaces it with a new command.
        /// </summary>
        private static OdbcCommand m_Cmd;

        /// <summary>
        /// Public, so callers may create more instances besides the one from GetInstance, but those
        /// still share the static connection and command.
        /// </summary>
        public MYOBConnection()
        {

        }
        [System.Runtime.InteropServices.DllImport("ODBC_VER_DETECT.dll", EntryPoint = "GetDriverName")]
        private static extern long GetDriverName([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]string sDataBase, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]System.Text.StringBuilder sDriverName);
        /// <summary>
        /// The open methods call GetCountry and GetCompanyFileVersion with the company file path;
        /// each fills the StringBuilder with text, and its text is used only when the call returns
        /// a value greater than zero.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ODBC_VER_DETECT.dll", EntryPoint = "GetCountry")]
        private static extern long GetCountry([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]string sDataBase, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]System.Text.StringBuilder sCountry);
        [System.Runtime.InteropServices.DllImport("ODBC_VER_DETECT.dll", EntryPoint = "GetCompanyFileVersion")]
        private static extern long GetCompanyFileVersion([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]string sDataBase, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]System.Text.StringBuilder sVersion);
        /// <summary>
        /// Reads and writes the static m_Con, so a value set here through any instance is the
        /// connection every method uses.
        /// </summary>
        public OdbcConnection Con
        {
            get { return m_Con; }
            set { m_Con = value; }
        }
        /// <summary>
        /// Backed by the static m_Cmd; GetData, GetItemData, GetSingleValues and both non-query
        /// methods overwrite it on each call.
        /// </summary>
        public OdbcCommand Cmd
        {
            get { return m_Cmd; }
            set { m_Cmd = value; }
        }
        /// <summary>
        /// Creates the shared instance on the first call and returns that same object on every call
        /// after it.
        /// </summary>
        public static MYOBConnection GetInstance()
        {
            if (m_MYOBConnection == null)
            {
                m_MYOBConnection = new MYOBConnection();
            }
            return m_MYOBConnection;
        }
        /// <summary>
        /// Detects the company file's country and version, picks an ODBC driver name, opens the
        /// shared connection and returns Convert.ToString(true), which is "True" with a capital T,
        /// or the exception message on failure. Keys is sent as the KEY attribute of the connection
        /// string.
        /// </summary>
        public string OpenConnectionMYOB(string UserName, string Password, string Database, string Application, string Keys)
        {
            string MYOBFileName = string.Empty;
            string country = string.Empty;
            string DriverName = string.Empty;
            System.Text.StringBuilder SbCompanyVersion = new System.Text.StringBuilder(String.Empty);
            System.Text.StringBuilder SbCountry = new System.Text.StringBuilder(String.Empty);

            bool isaddcolumns = false;
            string result = string.Empty;
            try
            {
                // When the helper returns zero or less, MYOBFileName stays empty, and the switches
                // below fall to their default case (or set nothing for the Malaysia and Singapore
                // blocks).
                if (GetCompanyFileVersion(Database, SbCompanyVersion) > 0)
                {
                    MYOBFileName = SbCompanyVersion.ToString();
                }
                // When this call fails, country stays empty and matches none of the country
                // blocks, so DriverName stays empty.
                if (GetCountry(Database, SbCountry) > 0)
                {
                    country = SbCountry.ToString();
                }
                // Spaces are removed and the text is lowercased before matching, so a reported
                // "New Zealand" becomes "newzealand" and "United Kingdom" becomes "unitedkingdom".
                country = country.Replace(" ", string.Empty).ToLower();
                // Only exact version strings select an older driver; for example "12.5" gives
                // MYOAU0901, while "12.50" or any unlisted version falls to the default MYOAU1001.
                if (country == "australia")
                {
                    switch (MYOBFileName)
                    {
                        case "12.5":
                            DriverName = "MYOAU0901";
                            break;
                        case "12.4":
                            DriverName = "MYOAU0801";
                            break;
                        case "11.1":
                            DriverName = "MYOB_ODBC_AU7";
                            break;
                        default:
                            DriverName = "MYOAU1001";
                            isaddcolumns = true;
                            break;
                    }
                }
                if (country == "newzealand")
                {
                    switch (MYOBFileName)
                    {
                        case "12":
                            DriverName = "MYONZ0801";
                            break;
                        case "11.1":
                            DriverName = "MYOB_ODBC_NZ7";
                            break;
                        default:
                            DriverName = "MYONZ1001";
                            isaddcolumns = true;
                            break;
                    }
                }
                // These two blocks have no default case: only version "11" sets a driver
                // (MYOB_ODBC_MY7 for both countries), and any other version leaves DriverName
                // empty, so the connection string below names an empty driver.
                if (country == "malaysia")
                {
                    switch (MYOBFileName)
                    {
                        case "11":
                            DriverName = "MYOB_ODBC_MY7";
                            break;
                    }
                }
                if (country == "singapore")
                {
                    switch (MYOBFileName)
                    {
                        case "11":
                            DriverName = "MYOB_ODBC_MY7";
                            break;
                    }
                }
                if (country == "hongkong")
                {
                    switch (MYOBFileName)
                    {
                        case "11.9":
                            DriverName = "MYOHK0801";
                            break;
                        default:
                            DriverName = "MYOHK1001";
                            isaddcolumns = true;
                            break;
                    }
                }
                if (country == "unitedkingdom")
                {
                    switch (MYOBFileName)
                    {
                        case "12":
                            DriverName = "MYOUK0801";
                            break;
                        case "11":
                            DriverName = "MYOB_ODBC";
                            break;
                        default:
                            DriverName = "MYOUK1001";
                            isaddcolumns = true;
                            break;
                    }
                }
                // Version "13" gives MYOUS0901, "12" gives MYOB_US08 and "11" gives MYOB_ODBC;
                // anything else, including an empty version, gives MYOUS1001.
                if (country == "unitedstates")
                {
                    switch (MYOBFileName)
                    {
                        case "13":
                            DriverName = "MYOUS0901";
                            break;
                        case "12":
                            DriverName = "MYOB_US08";
                            break;
                        case "11":
                            DriverName = "MYOB_ODBC";
                            break;
                        default:
                            DriverName = "MYOUS1001";
                            isaddcolumns = true;
                            break;
                    }
                }
                // The arguments are joined into the string as they are, so a value containing ";"
                // or "}" changes how the ODBC attribute list is split.
                string constr = string.Empty;
                if (isaddcolumns)
                {
                    constr = "Driver={" + DriverName + "};TYPE=MYOB;UID=" + UserName + "; PWD=" + Password + ";DATABASE=" + Database + ";ACCESS_TYPE=READ_WRITE;HOST_EXE_PATH=" + Application + ";KEY=" + Keys + ";NETWORK_PROTOCOL=NONET;DRIVER_COMPLETION=DRIVER_NOPROMPT;SUPPRESS_WARNINGS=TRUE;SQL_ATTR_AUTOCOMMIT=1;";
                }
                else
                {
                    constr = "Driver={" + DriverName + "};TYPE=MYOB;UID=" + UserName + "; PWD=" + Password + ";DATABASE=" + Database + ";ACCESS_TYPE=READ_WRITE;HOST_EXE_PATH=" + Application + ";KEY=" + Keys + ";NETWORK_PROTOCOL=NONET;DRIVER_COMPLETION=DRIVER_NOPROMPT;SUPPRESS_WARNINGS=TRUE;SQL_ATTR_AUTOCOMMIT=1;";
                }
                // Replaces the shared connection object before opening it, so the previous one is
                // no longer held by this class whether or not this Open succeeds.
                Con = new OdbcConnection(constr);
                Con.Open();
                result = Convert.ToString(true);
            }
            catch (OdbcException ode)
            {
                result = ode.Message;
            }
            catch (Exception e)
            {
                result = e.Message;
            }
            return result;
        }
        /// <summary>
        /// Same detection, driver table and return values as the overload with Keys, but the
        /// connection string carries no KEY attribute.
        /// </summary>
        public string OpenConnectionMYOB(string UserName, string Password, string Database, string Application)
        {
            string MYOBFileName = string.Empty;
            string country = string.Empty;
            string DriverName = string.Empty;
            System.Text.StringBuilder SbCompanyVersion = new System.Text.StringBuilder(String.Empty);
            System.Text.StringBuilder SbCountry = new System.Text.StringBuilder(String.Empty);
            string result = string.Empty;
            bool isaddcolumns = false;
            try
            {
                if (GetCompanyFileVersion(Database, SbCompanyVersion) > 0)
                {
                    MYOBFileName = SbCompanyVersion.ToString();
                }
                if (GetCountry(Database, SbCountry) > 0)
                {
                    country = SbCountry.ToString();
                }
                country = country.Replace(" ", string.Empty).ToLower();
                if (country == "australia")
                {
                    switch (MYOBFileName)
                    {
                        case "12.5":
                            DriverName = "MYOAU0901";
                            break;
                        case "12.4":
                            DriverName = "MYOAU0801";
                            break;
                        case "11.1":
                            DriverName = "MYOB_ODBC_AU7";
                            break;
                        default:
                            DriverName = "MYOAU1001";
                            isaddcolumns = true;
                            break;
                    }
                }
                if (country == "newzealand")
                {
                     switch (MYOBFileName)
                    {
                        case "12":
                            DriverName = "MYONZ0801";
                            break;
                        case "11.1":
                            DriverName = "MYOB_ODBC_NZ7";
                            break;
                        default:
                            DriverName = "MYONZ1001";
                            isaddcolumns = true;
                            break;
                    }
                }
                // As in the overload with Keys, Malaysia and Singapore set a driver only for
                // version "11".
                if (country == "malaysia")
                {
                    switch (MYOBFileName)
                    {
                        case "11":
                            DriverName = "MYOB_ODBC_MY7";
                            break;
                    }
                }
                if (country == "singapore")
                {
                     switch(MYOBFileName)
                        {
                            case "11":
                                DriverName = "MYOB_ODBC_MY7";
                                break;
                        }
                }
                if (country == "hongkong")
                {
                    switch (MYOBFileName)
                    {
                        case "11.9":
                            DriverName = "MYOHK0801";
                            break;
                        default:
                            DriverName = "MYOHK1001";
                            isaddcolumns = true;
                            break;
                    }
                }
                if (country == "unitedkingdom")
                {
                    switch (MYOBFileName)
                    {
                        case "12":
                            DriverName = "MYOUK0801";
                            break;
                        case "11":
                            DriverName = "MYOB_ODBC";
                            break;
                        default:
                            DriverName = "MYOUK1001";
                            isaddcolumns = true;
                            break;
                    }
                }
                if (country == "unitedstates")
                {
                    switch (MYOBFileName)
                    {
                        case "13":
                            DriverName = "MYOUS0901";
                            break;
                        case "12":
                            DriverName = "MYOB_US08";
                            break;
                        case "11":
                            DriverName = "MYOB_ODBC";
                            break;
                        default:
                            DriverName = "MYOUS1001";
                            isaddcolumns = true;
                            break;
                    }
                }
                // Identical to the string of the overload with Keys apart from the missing KEY
                // attribute.
                string constr = string.Empty;
                if (isaddcolumns)
                {
                    constr = "Driver={" + DriverName + "};TYPE=MYOB;UID=" + UserName + "; PWD=" + Password + ";DATABASE=" + Database + ";ACCESS_TYPE=READ_WRITE;HOST_EXE_PATH=" + Application + ";NETWORK_PROTOCOL=NONET;DRIVER_COMPLETION=DRIVER_NOPROMPT;SUPPRESS_WARNINGS=TRUE;SQL_ATTR_AUTOCOMMIT=1;";
                }
                else
                {
                    constr = "Driver={" + DriverName + "};TYPE=MYOB;UID=" + UserName + "; PWD=" + Password + ";DATABASE=" + Database + ";ACCESS_TYPE=READ_WRITE;HOST_EXE_PATH=" + Application + ";NETWORK_PROTOCOL=NONET;DRIVER_COMPLETION=DRIVER_NOPROMPT;SUPPRESS_WARNINGS=TRUE;SQL_ATTR_AUTOCOMMIT=1;";
                }
                Con = new OdbcConnection(constr);
                Con.Open();
                result = Convert.ToString(true);
            }
            catch (OdbcException ode)
            {
                result = ode.Message;
            }
            catch (Exception e)
            {
                result = e.Message;
            }
            return result;
        }
        /// <summary>
        /// Closes the shared connection only when it is open; Con must already have been set by an
        /// open method, because its State is read first.
        /// </summary>
        public void CloseConnection()
        {
            if (Con.State == System.Data.ConnectionState.Open)
            {
                Con.Close();
            }
        }
        /// <summary>
        /// Opens the shared connection through a named DSN, so driver, database and credentials
        /// come from that DSN; returns "True" or the exception message.
        /// </summary>
        public string OpenConnectionMYOBwithDSN(string DSNname)
        {
            try
            {
                // The DSN name is placed into the string by string.Format without escaping; the
                // other attributes are fixed.
                string constr = string.Format("DSN={0};KEY=<ODBC_DRIVER_KEY>;ACCESS_TYPE=READ_WRITE;NETWORK_PROTOCOL=NONET;DRIVER_COMPLETION=DRIVER_NOPROMPT;SUPPRESS_WARNINGS=TRUE;", DSNname);
                Con = new OdbcConnection(constr);
                Con.Open();
                return Convert.ToString(true);
            }
            catch (OdbcException ode)
            {
                return ode.Message;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
        /// <summary>
        /// Runs a query on the shared connection and returns all result sets in a DataSet, or null
        /// when anything fails, including a missing connection or a bad query.
        /// </summary>
        public DataSet GetData(string Query)
        {
            try
            {
                // MYOBExecuteNonQuery closes the connection after each write, so every read
                // reopens it here when it is not open; it is left open after the read.
                if (Con.State != System.Data.ConnectionState.Open)
                {
                    Con.Open();
                }
                Cmd = new OdbcCommand();
                Cmd.CommandText = Query;
                Cmd.Connection = Con;
                // The adapter fills from the command that now also sits in the shared Cmd
                // property.
                OdbcDataAdapter odb = new OdbcDataAdapter(Cmd);
                DataSet ds = new DataSet();
                odb.Fill(ds);
                return ds;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same path as GetData, but fills a single DataTable with the first result set; returns
        /// null on any error.
        /// </summary>
        public DataTable GetItemData(string Query)
        {
            try
            {
                if (Con.State != System.Data.ConnectionState.Open)
                {
                    Con.Open();
                }
                Cmd = new OdbcCommand();
                Cmd.CommandText = Query;
                Cmd.Connection = Con;
                OdbcDataAdapter odb = new OdbcDataAdapter(Cmd);
                DataTable dt = new DataTable();
                odb.Fill(dt);
                return dt;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the first column of the last row the query yields, or null when it yields no
        /// rows or anything fails.
        /// </summary>
        public object GetSingleValues(string Query)
        {
            object value = null;
            try
            {
                if (Con.State != System.Data.ConnectionState.Open)
                {
                    Con.Open();
                }
                Cmd = new OdbcCommand();
                Cmd.CommandText = Query;
                Cmd.Connection = Con;
                OdbcDataReader dr = Cmd.ExecuteReader();
                // Each row overwrites value, so for a query returning rows with 5 and then 9 in
                // the first column the result is 9.
                while (dr.Read())
                {
                    value = dr[0];
                }
                // The reader is closed only on the success path; the connection stays open
                // afterwards.
                dr.Close();
                return value;
            }
            catch
            {
                return null;
            }
        }
       
        /// <summary>
        /// Runs one write statement inside an explicit transaction, sends "END TRANSACTION" on the
        /// same transaction, and only then commits. The connection is closed afterwards, so the
        /// next call reopens it. Returns lowercase "true" on success or an error text. Values, when
        /// given, are bound in order to the statement's ? markers.
        /// </summary>
        public string MYOBExecuteNonQuery(string Query, params object[] values)
        {
            // Declared outside the try so the OdbcException handler can see whether a transaction
            // was begun before rolling it back.
            OdbcTransaction MyobTransaction = null;
            try
            {
                if (Con.State != System.Data.ConnectionState.Open)
                {
                    Con.Open();
                }
                // Begun after the state check, so it always runs on an open connection.
                MyobTransaction = Con.BeginTransaction();
                Cmd = new OdbcCommand();
                Cmd.CommandText = Query;
                Cmd.Connection = Con;
                Cmd.Transaction = MyobTransaction;
                // ODBC binds parameters by position, not by name, so every parameter is named "?"
                // and the order of values must match the order of the ? markers in Query. With no
                // values the statement runs without parameters.
                foreach (object value in values)
                {
                    Cmd.Parameters.AddWithValue("?", value);
                }
                Cmd.ExecuteNonQuery();
                // Parameters are cleared so the "END TRANSACTION" statement runs on the same
                // command without the bound values.
                Cmd.Parameters.Clear();
                Cmd.CommandText = "END TRANSACTION";
                Cmd.ExecuteNonQuery();
                MyobTransaction.Commit();
                // A successful write always leaves the connection closed; the read methods reopen
                // it on their next call.
                if (Con.State != ConnectionState.Closed)
                {
                    Con.Close();
                }
                return "true";
            }
            catch (OdbcException ode)
            {
                // Only OdbcException rolls back; on this path the connection is not closed.
                if (MyobTransaction != null)
                {
                    MyobTransaction.Rollback();
                }
                string msg = string.Empty;
                // 42S02 is the ODBC SQLSTATE for a table or view that was not found; that case
                // returns the text of message code "Zed Axis MSG082" instead of the driver's
                // message.
                if (ode.Message.Contains("42S02"))
                {
                    msg = BriveVel.MessageCodes.GetValue("Zed Axis MSG082").ToString();
                }
                if (msg == string.Empty)
                {
                    // The tax-amount message is returned whole, without the split below.
                    if (!ode.Message.Contains("Ex-Tax Amount and Inc-Tax Amount are invalid or blank."))
                    {
                        if (ode.Message.Contains("-"))
                        {
                            // Only the text between the first and the second "-" is returned; for
                            // a message "A - B - C" the result is " B ", and for "A-B" it is "B".
                            String[] erroectionmsg = ode.Message.Split(Convert.ToChar("-"));
                            msg = erroectionmsg[1];
                        }
                        else
                        {
                            msg = ode.Message;
                        }
                    }
                    else
                    {
                        msg = "Ex-Tax Amount and Inc-Tax Amount are invalid or blank.";
                    }
                }
                return msg;
            }
            catch (Exception e)
            {
                // Any other exception returns its message with no rollback, and the connection is
                // left as it is.
                return e.Message;
            }
        }
        /// <summary>
        /// Writes the rows of a table into the MYOB import table of the same columns. The rows
        /// that share a value of groupColumn (consecutive or not) make one transaction, so they go
        /// in one multi-row insert, in the order of their first row. Returns the result of each
        /// insert, each followed by a line break.
        /// </summary>
        public string ImportRows(string importTable, DataTable rows, string groupColumn)
        {
            string result = string.Empty;
            // Distinct group values in the order they first appear; a List is used so that this
            // order is kept for the inserts.
            System.Collections.Generic.List<string> groups = new System.Collections.Generic.List<string>();
            foreach (DataRow row in rows.Rows)
            {
                // The value is compared as text, so DBNull and an empty string both become "" and
                // fall into the same group.
                if (!groups.Contains(row[groupColumn].ToString()))
                {
                    groups.Add(row[groupColumn].ToString());
                }
            }
            // Every column of the table is written, in table order, and each gets one "?" marker.
            string[] columns = new string[rows.Columns.Count];
            string[] markers = new string[rows.Columns.Count];
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = rows.Columns[i].ColumnName;
                markers[i] = "?";
            }
            // For a table with three columns this gives "(?,?,?)", the marker set of one row.
            string rowMarkers = "(" + string.Join(",", markers) + ")";
            foreach (string group in groups)
            {
                System.Collections.Generic.List<string> groupMarkers = new System.Collections.Generic.List<string>();
                System.Collections.Generic.List<object> values = new System.Collections.Generic.List<object>();
                // Each group scans the whole table again, so rows of one group that are apart in
                // the table are still collected, in table order.
                foreach (DataRow row in rows.Rows)
                {
                    if (row[groupColumn].ToString() == group)
                    {
                        groupMarkers.Add(rowMarkers);
                        // ItemArray follows column order, so the values line up with the columns
                        // list and the ? markers.
                        values.AddRange(row.ItemArray);
                    }
                }
                // For a group of two rows over columns A, B, C the text is "INSERT INTO T (A,B,C)
                // VALUES ((?,?,?),(?,?,?))", with six values bound in row order. The table name
                // and column names go into the SQL text as they are.
                string query = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", importTable, string.Join(",", columns), string.Join(",", groupMarkers.ToArray()));
                // Each group's result text, "true" or an error text, is appended with a trailing
                // "\n"; an empty table has no groups and returns an empty string.
                result += MYOBExecuteNonQuery(query, values.ToArray()) + "\n";
            }
            return result;
        }

        /// <summary>
        /// Writes one entry as a row of a MYOB import table: the columns whose value is set, a null
        /// value left out as the invoice, order and quote imports leave it out. Returns true when
        /// MYOB takes the row; statusMessage gets MYOB's answer, or on an error the row number and
        /// the error, as ExportToMYOB of an invoice reports them.
        /// </summary>
        public bool ImportEntry(string importTable, string[] columns, string[] values, ref string statusMessage, int rowcount)
        {
            // Columns are added without a type, so each is a string column holding the given
            // values.
            DataTable dtEntry = new DataTable();
            System.Collections.Generic.List<object> setValues = new System.Collections.Generic.List<object>();
            // values is read at the same index as columns, so it must have at least as many
            // entries as columns.
            for (int i = 0; i < columns.Length; i++)
            {
                // A column whose value is null is left out of both the table and the insert; at
                // least one value must be non-null, otherwise Columns[0] below does not exist.
                if (values[i] != null)
                {
                    dtEntry.Columns.Add(columns[i]);
                    setValues.Add(values[i]);
                }
            }
            dtEntry.Rows.Add(setValues.ToArray());
            // With one row, grouping on the first kept column gives exactly one group, so one
            // insert runs; TrimEnd removes the "\n" ImportRows appends after the result.
            string strResult = ImportRows(importTable, dtEntry, dtEntry.Columns[0].ColumnName).TrimEnd('\n');
            // Besides "true", results that contain the message code "ZaldaBex MSG081" text,
            // "default substituted" or "ignored." also count as accepted, and their text is kept
            // in statusMessage.
            if (strResult == "true" || strResult.Contains(BriveVel.MessageCodes.GetValue("ZaldaBex MSG081")) || strResult.Contains("default substituted") || strResult.Contains("ignored."))
            {
                // On success statusMessage grows by a line break and the result text.
                statusMessage = statusMessage + "\n";
                statusMessage = statusMessage + strResult;
                return true;
            }
            else
            {
                statusMessage = statusMessage + "\n ";
                // For rowcount 3 the added text is "\n \nThe Error location is Row Number : 3\n"
                // followed by the error.
                statusMessage = statusMessage + "\n" + "The Error location is Row Number : " + rowcount + "\n";
                statusMessage = statusMessage + strResult;
                return false;
            }
        }

        /// <summary>
        /// Runs one statement without a transaction or parameters, sends "END TRANSACTION" on the
        /// same command and closes the connection; returns "true" or an error text.
        /// </summary>
        public string MYOBExecuteNonQueryOld(string Query)
        {
            try
            {
                if (Con.State != System.Data.ConnectionState.Open)
                {
                    Con.Open();
                }
                Cmd = new OdbcCommand();
                Cmd.CommandText = Query;
                Cmd.Connection = Con;
                Cmd.ExecuteNonQuery();
                Cmd.CommandText = "END TRANSACTION";
                Cmd.ExecuteNonQuery();
                if (Con.State != ConnectionState.Closed)
                {
                    Con.Close();
                }
                return "true";
            }
            catch (OdbcException ode)
            {
                string msg = string.Empty;
                // Same 42S02 mapping as MYOBExecuteNonQuery.
                if (ode.Message.Contains("42S02"))
                {
                    msg = BriveVel.MessageCodes.GetValue("Zed Axis MSG082").ToString();
                }
                if (msg == string.Empty)
                {
                    // Returns the text between the first and second "-"; a message with no "-" and
                    // no 42S02 leaves msg empty, so an empty string is returned.
                    if (ode.Message.Contains("-"))
                    {
                        String[] erroectionmsg = ode.Message.Split(Convert.ToChar("-"));
                        msg = erroectionmsg[1];
                    }
                }
                return msg;
            }
            catch (Exception e)
            {
                // Exceptions of other types return their message; the connection is not closed on
                // either error path.
                return e.Message;
            }
        }

        /// <summary>
        /// Appends a customer record for each row of MyobCustomerData to the stream file through
        /// CustomerListController and returns FilePath, or an empty string when any step throws.
        /// </summary>
        public string GenerateISMCustomerStream(DataTable MyobCustomerData, string ClientID, string FilePath)
        {
            try
            {
                // One record object is refilled for each row and passed to Add and
                // ConvertToISISstreams each time.
                Streams.MYOBCustomerList myobCus = new Streams.MYOBCustomerList();
                Streams.CustomerListController myobCLC = new Streams.CustomerListController();
                for (int i = 0; i < MyobCustomerData.Rows.Count; i++)
                {
                    // With an empty FilePath there is no duplicate check and every row is
                    // converted; the method then returns that empty path, which looks the same as
                    // the error result.
                    if (FilePath != string.Empty)
                    {
                        // The file is read again for each row, so anything ConvertToISISstreams
                        // wrote to it for an earlier row is also part of the duplicate check.
                        StreamReader reader = new StreamReader(FilePath);
                        string streamline = reader.ReadToEnd();
                        reader.Close();
                        // A customer is a duplicate when a record line of the file already
                        // starts with its whole Name. If FilePath names a file that does not
                        // exist, StreamReader throws and the method returns an empty string.
                        if (!("\n" + streamline).Contains("\nRC|U|" + MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.Name.ToString()].ToString() + "|"))
                        {
                            // Each column is looked up by the name of a MyobCustomerColumns
                            // member; a missing column throws and the method returns an empty
                            // string.
                            myobCus.Name = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.Name.ToString()].ToString();
                            myobCus.CustomerId = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.CUSTOMERID.ToString()].ToString();
                            myobCus.ContactName = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.ContactName.ToString()].ToString();
                            myobCus.Phone1 = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.Phone1.ToString()].ToString();
                            myobCus.StreetLine1 = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.StreetLine1.ToString()].ToString();
                            myobCus.StreetLine2 = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.StreetLine2.ToString()].ToString();
                            myobCus.City = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.City.ToString()].ToString();
                            myobCus.State = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.State.ToString()].ToString();
                            myobCus.PostCode = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.PostCode.ToString()].ToString();
                            myobCus.Country = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.Country.ToString()].ToString();
                            myobCus.Email = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.Email.ToString()].ToString();
                            // Add is called before conversion, with the record holding this row's
                            // values.
                            myobCLC.Add(myobCus);
                            myobCLC.ConvertToISISstreams(myobCus, FilePath);
                        }
                    }
                    else
                    {
                        // Same field copying as the checked branch above, without reading the
                        // file.
                        myobCus.Name = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.Name.ToString()].ToString();
                        myobCus.CustomerId = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.CUSTOMERID.ToString()].ToString();
                        myobCus.ContactName = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.ContactName.ToString()].ToString();
                        myobCus.Phone1 = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.Phone1.ToString()].ToString();
                        myobCus.StreetLine1 = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.StreetLine1.ToString()].ToString();
                        myobCus.StreetLine2 = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.StreetLine2.ToString()].ToString();
                        myobCus.City = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.City.ToString()].ToString();
                        myobCus.State = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.State.ToString()].ToString();
                        myobCus.PostCode = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.PostCode.ToString()].ToString();
                        myobCus.Country = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.Country.ToString()].ToString();
                        myobCus.Email = MyobCustomerData.Rows[i][BriveVel.MyobCustomerColumns.Email.ToString()].ToString();
                        myobCLC.Add(myobCus);
                        myobCLC.ConvertToISISstreams(myobCus, FilePath);
                    }
                }
                // Returns the path it was given, not a count of rows written.
                return FilePath;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Supplier version of the customer stream. It reuses the customer record type, so the
        /// supplier's SupplierID column is stored in the CustomerId field. The duplicate check on
        /// the whole Name is the same as for customers.
        /// </summary>
        public string GenerateISMSupplierStream(DataTable MyobSupplierData, string ClientID, string FilePath)
        {
            try
            {
                Streams.MYOBCustomerList myobCus = new Streams.MYOBCustomerList();
                Streams.CustomerListController myobCLC = new Streams.CustomerListController();
                // Rows are processed in table order, and the file is read again for each one as in
                // the customer method.
                for (int i = 0; i < MyobSupplierData.Rows.Count; i++)
                {
                    if (FilePath != string.Empty)
                    {
                        StreamReader reader = new StreamReader(FilePath);
                        string streamline = reader.ReadToEnd();
                        reader.Close();
                        // The "\n" put before the file text lets a record on the first line match
                        // too; a Name "Acme" matches a line "RC|U|Acme|..." but not "RC|U|Acme
                        // Ltd|...".
                        if (!("\n" + streamline).Contains("\nRC|U|" + MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.Name.ToString()].ToString() + "|"))
                        {
                            myobCus.Name = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.Name.ToString()].ToString();
                            // The SupplierID column of the row is read by the
                            // MyobCustomerColumns.SupplierID member name.
                            myobCus.CustomerId = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.SupplierID.ToString()].ToString();
                            myobCus.ContactName = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.ContactName.ToString()].ToString();
                            myobCus.Phone1 = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.Phone1.ToString()].ToString();
                            myobCus.StreetLine1 = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.StreetLine1.ToString()].ToString();
                            myobCus.StreetLine2 = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.StreetLine2.ToString()].ToString();
                            myobCus.City = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.City.ToString()].ToString();
                            myobCus.State = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.State.ToString()].ToString();
                            myobCus.PostCode = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.PostCode.ToString()].ToString();
                            myobCus.Country = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.Country.ToString()].ToString();
                            myobCus.Email = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.Email.ToString()].ToString();
                            myobCLC.Add(myobCus);
                            myobCLC.ConvertToISISstreams(myobCus, FilePath);
                        }
                    }
                    else
                    {
                        // With an empty FilePath every supplier row is converted without a
                        // duplicate check.
                        myobCus.Name = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.Name.ToString()].ToString();
                        myobCus.CustomerId = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.SupplierID.ToString()].ToString();
                        myobCus.ContactName = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.ContactName.ToString()].ToString();
                        myobCus.Phone1 = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.Phone1.ToString()].ToString();
                        myobCus.StreetLine1 = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.StreetLine1.ToString()].ToString();
                        myobCus.StreetLine2 = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.StreetLine2.ToString()].ToString();
                        myobCus.City = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.City.ToString()].ToString();
                        myobCus.State = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.State.ToString()].ToString();
                        myobCus.PostCode = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.PostCode.ToString()].ToString();
                        myobCus.Country = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.Country.ToString()].ToString();
                        myobCus.Email = MyobSupplierData.Rows[i][BriveVel.MyobCustomerColumns.Email.ToString()].ToString();
                        myobCLC.Add(myobCus);
                        myobCLC.ConvertToISISstreams(myobCus, FilePath);
                    }
                }
                // Returns FilePath on success; an error in any row stops the loop and returns an
                // empty string, and the rows already converted stay as they were written.
                return FilePath;
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Appends item records to the stream file. Duplicates are detected by the whole ItemName
        /// field of the records already in the file, not by ItemNumber. Returns FilePath, or an empty
        /// string on error.
        /// </summary>
        public string GenerateISMItemStream(DataTable MyobItemData, string ClientID, string FilePath)
        {
            try
            {
                // One item record object is refilled for each row, like the customer record in the
                // methods above.
                Streams.MyobItemList MyobItemListColl = new Streams.MyobItemList();
                Streams.ItemListController MyobItemLCColl = new Streams.ItemListController();
                for (int i = 0; i < MyobItemData.Rows.Count; i++)
                {
                    // A non-empty FilePath must name an existing readable file, or StreamReader
                    // throws and the method returns an empty string.
                    if (FilePath != string.Empty)
                    {
                        StreamReader reader = new StreamReader(FilePath);
                        string streamline = reader.ReadToEnd();
                        reader.Close();
                        // Multiline makes ^ match at each line start; the pattern skips the third
                        // field and requires the fourth to equal ItemName exactly.
                        // "IT|U|A100|Widget|..." matches ItemName "Widget" but not "Widget Pro",
                        // and Regex.Escape makes characters such as "." or "(" in the name match
                        // literally.
                        if (!Regex.IsMatch(streamline, @"^IT\|U\|[^|\r\n]*\|" + Regex.Escape(MyobItemData.Rows[i][BriveVel.MyobItemColumns.ItemName.ToString()].ToString()) + @"\|", RegexOptions.Multiline))
                        {
                            // Five item fields are copied from the columns named by
                            // MyobItemColumns members; a missing column throws and ends the method
                            // with an empty string.
                            MyobItemListColl.ItemNumber = MyobItemData.Rows[i][BriveVel.MyobItemColumns.ItemNumber.ToString()].ToString();
                            MyobItemListColl.ItemName = MyobItemData.Rows[i][BriveVel.MyobItemColumns.ItemName.ToString()].ToString();
                            MyobItemListColl.SupplierItemNumber = MyobItemData.Rows[i][BriveVel.MyobItemColumns.SupplierItemNumber.ToString()].ToString();
                            MyobItemListColl.BaseSellingPrice = MyobItemData.Rows[i][BriveVel.MyobItemColumns.BaseSellingPrice.ToString()].ToString();
                            MyobItemListColl.CustomField1 = MyobItemData.Rows[i][BriveVel.MyobItemColumns.CustomField1.ToString()].ToString();
                            MyobItemLCColl.Add(MyobItemListColl);
                            MyobItemLCColl.ConvertToISISstreams(MyobItemListColl, FilePath);
                        }
                    }
                    else
                    {
                        // Without a file path there is no duplicate check, and every row is added
                        // and converted.
                        MyobItemListColl.ItemNumber = MyobItemData.Rows[i][BriveVel.MyobItemColumns.ItemNumber.ToString()].ToString();
                        MyobItemListColl.ItemName = MyobItemData.Rows[i][BriveVel.MyobItemColumns.ItemName.ToString()].ToString();
                        MyobItemListColl.SupplierItemNumber = MyobItemData.Rows[i][BriveVel.MyobItemColumns.SupplierItemNumber.ToString()].ToString();
                        MyobItemListColl.BaseSellingPrice = MyobItemData.Rows[i][BriveVel.MyobItemColumns.BaseSellingPrice.ToString()].ToString();
                        MyobItemListColl.CustomField1 = MyobItemData.Rows[i][BriveVel.MyobItemColumns.CustomField1.ToString()].ToString();
                        MyobItemLCColl.Add(MyobItemListColl);
                        MyobItemLCColl.ConvertToISISstreams(MyobItemListColl, FilePath);
                    }
                }
                // Returns FilePath, which is empty when no file path was given.
                return FilePath;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Writes one sales order as an OR1 header record, one OR2 record per line row and an OR4
        /// trailer, in that order, and returns the text the last conversion call returned; any
        /// exception returns an empty string.
        /// </summary>
        public string GenerateISMSalesOrderStream(DataRow MyobSalesOrderOR1Data, DataSet MyobSalesOrderOR2Data, string ClientID, string FilePath)
        {
            try
            {
                string transactionCode = string.Empty;
                Streams.MyobSalesOrderList MyobSalesOrderListColl = new Streams.MyobSalesOrderList();
                Streams.SalesOrderController MyobSalesOrderControllerObj = new Streams.SalesOrderController();
                // Every header field is optional: it is set only when the row's table has that
                // column, and a missing column leaves the field unset.
                if (MyobSalesOrderOR1Data.Table.Columns.Contains(BriveVel.MyobSalesOrderColumns.InvoiceNumber.ToString()))
                {
                    MyobSalesOrderListColl.InvoiceNumber = MyobSalesOrderOR1Data[BriveVel.MyobSalesOrderColumns.InvoiceNumber.ToString()].ToString();
                }
                if (MyobSalesOrderOR1Data.Table.Columns.Contains(BriveVel.MyobSalesOrderColumns.CustomerID.ToString()))
                {
                    MyobSalesOrderListColl.CustomerID = MyobSalesOrderOR1Data[BriveVel.MyobSalesOrderColumns.CustomerID.ToString()].ToString();
                }
                // An empty date is skipped; a non-empty one is parsed with Convert.ToDateTime
                // using the current culture.
                if (MyobSalesOrderOR1Data.Table.Columns.Contains(BriveVel.MyobSalesOrderColumns.PromisedDate.ToString()))
                {
                    if (MyobSalesOrderOR1Data[BriveVel.MyobSalesOrderColumns.PromisedDate.ToString()].ToString() != string.Empty)
                    {
                        DateTime dtpromiseddate = new DateTime();
                        try
                        {
                            dtpromiseddate = Convert.ToDateTime(MyobSalesOrderOR1Data[BriveVel.MyobSalesOrderColumns.PromisedDate.ToString()].ToString());
                            // A parsed date becomes fourteen digits: year, month, day, hour,
                            // minute, second.
                            MyobSalesOrderListColl.PromisedDate = dtpromiseddate.ToString("yyyyMMddHHmmss");
                        }
                        catch
                        {
                            // Text that does not parse as a date is passed on unchanged rather
                            // than failing the order.
                            MyobSalesOrderListColl.PromisedDate = MyobSalesOrderOR1Data[BriveVel.MyobSalesOrderColumns.PromisedDate.ToString()].ToString();
                        }
                    }
                }
                if (MyobSalesOrderOR1Data.Table.Columns.Contains(BriveVel.MyobSalesOrderColumns.InvoiceDate.ToString()))
                {
                    if (MyobSalesOrderOR1Data[BriveVel.MyobSalesOrderColumns.InvoiceDate.ToString()].ToString() != string.Empty)
                    {
                        DateTime dtinvoicedate = new DateTime();
                        try
                        {
                            dtinvoicedate = Convert.ToDateTime(MyobSalesOrderOR1Data[BriveVel.MyobSalesOrderColumns.InvoiceDate.ToString()].ToString());
                            MyobSalesOrderListColl.InvoiceDate = dtinvoicedate.ToString("yyyyMMddHHmmss");
                        }
                        catch
                        {
                            MyobSalesOrderListColl.InvoiceDate = MyobSalesOrderOR1Data[BriveVel.MyobSalesOrderColumns.InvoiceDate.ToString()].ToString();
                        }
                    }
                }
                if (MyobSalesOrderOR1Data.Table.Columns.Contains(BriveVel.MyobSalesOrderColumns.ShipToAddressLine1.ToString()))
                {
                    MyobSalesOrderListColl.ShipToAddressLine1 = MyobSalesOrderOR1Data[BriveVel.MyobSalesOrderColumns.ShipToAddressLine1.ToString()].ToString();
                }
                if (MyobSalesOrderOR1Data.Table.Columns.Contains(BriveVel.MyobSalesOrderColumns.ShipToAddressLine2.ToString()))
                {
                    MyobSalesOrderListColl.ShipToAddressLine2 = MyobSalesOrderOR1Data[BriveVel.MyobSalesOrderColumns.ShipToAddressLine2.ToString()].ToString();
                }
                if (MyobSalesOrderOR1Data.Table.Columns.Contains(BriveVel.MyobSalesOrderColumns.ShipToAddressLine3.ToString()))
                {
                    MyobSalesOrderListColl.ShipToAddressLine3 = MyobSalesOrderOR1Data[BriveVel.MyobSalesOrderColumns.ShipToAddressLine3.ToString()].ToString();
                }
                if (MyobSalesOrderOR1Data.Table.Columns.Contains(BriveVel.MyobSalesOrderColumns.ShipToAddressLine4.ToString()))
                {
                    MyobSalesOrderListColl.ShipToAddressLine4 = MyobSalesOrderOR1Data[BriveVel.MyobSalesOrderColumns.ShipToAddressLine4.ToString()].ToString();
                }
                if (MyobSalesOrderOR1Data.Table.Columns.Contains(BriveVel.MyobSalesOrderColumns.ShippingMethod.ToString()))
                {
                    MyobSalesOrderListColl.ShippingMethod = MyobSalesOrderOR1Data[BriveVel.MyobSalesOrderColumns.ShippingMethod.ToString()].ToString();
                }
                if (MyobSalesOrderOR1Data.Table.Columns.Contains(BriveVel.MyobSalesOrderColumns.CustomerPONumber.ToString()))
                {
                    MyobSalesOrderListColl.CustomerPONumber = MyobSalesOrderOR1Data[BriveVel.MyobSalesOrderColumns.CustomerPONumber.ToString()].ToString();
                }
                if (MyobSalesOrderOR1Data.Table.Columns.Contains(BriveVel.MyobSalesOrderColumns.Comment.ToString()))
                {
                    MyobSalesOrderListColl.Comment = MyobSalesOrderOR1Data[BriveVel.MyobSalesOrderColumns.Comment.ToString()].ToString();
                }
                MyobSalesOrderControllerObj.Add(MyobSalesOrderListColl);
                // The header is written before any line, so the file holds OR1 first even when a
                // later line throws.
                transactionCode = MyobSalesOrderControllerObj.ConvertToOR1ISISstreams(MyobSalesOrderListColl, FilePath);
                // Lines are optional; with a null DataSet only the header and trailer are written.
                // Only the first table of the DataSet is read.
                if (MyobSalesOrderOR2Data != null)
                {
                    Streams.SalesOrderController MyobSalesOrderControllerObj1 = new Streams.SalesOrderController();
                    // One line object is reused for all rows, so a field whose column is absent is
                    // never set on it.
                    Streams.MyobSalesOrderList MyobSalesOrderListColl1 = new Streams.MyobSalesOrderList();
                    for (int j = 0; j < MyobSalesOrderOR2Data.Tables[0].Rows.Count; j++)
                    {
                        if (MyobSalesOrderOR2Data.Tables[0].Columns.Contains(BriveVel.MyobSalesOrderColumns.InvoiceNumber.ToString()))
                        {
                            MyobSalesOrderListColl1.InvoiceNumber = MyobSalesOrderOR2Data.Tables[0].Rows[j][BriveVel.MyobSalesOrderColumns.InvoiceNumber.ToString()].ToString();
                        }
                        if (MyobSalesOrderOR2Data.Tables[0].Columns.Contains(BriveVel.MyobSalesOrderColumns.LineNumber.ToString()))
                        {
                            // Convert.ToInt32 throws on DBNull or text such as "1.5", which ends
                            // the method with an empty string after earlier records were already
                            // written.
                            MyobSalesOrderListColl1.LineNumber = Convert.ToInt32(MyobSalesOrderOR2Data.Tables[0].Rows[j][BriveVel.MyobSalesOrderColumns.LineNumber.ToString()]);
                        }
                        if (MyobSalesOrderOR2Data.Tables[0].Columns.Contains(BriveVel.MyobSalesOrderColumns.ItemNumber.ToString()))
                        {
                            MyobSalesOrderListColl1.ItemNumber = MyobSalesOrderOR2Data.Tables[0].Rows[j][BriveVel.MyobSalesOrderColumns.ItemNumber.ToString()].ToString();
                        }
                        if (MyobSalesOrderOR2Data.Tables[0].Columns.Contains(BriveVel.MyobSalesOrderColumns.Quantity.ToString()))
                        {
                            MyobSalesOrderListColl1.Quantity = Convert.ToInt32(MyobSalesOrderOR2Data.Tables[0].Rows[j][BriveVel.MyobSalesOrderColumns.Quantity.ToString()]);
                        }
                        MyobSalesOrderControllerObj1.Add(MyobSalesOrderListColl1);
                        // transactionCode is overwritten for every line; only the trailer's result
                        // below is returned.
                        transactionCode = MyobSalesOrderControllerObj1.ConvertToOR2ISISstreams(MyobSalesOrderListColl1, FilePath);
                    }
                }
                // The trailer is converted from the header record, so it carries the header's
                // values.
                transactionCode = MyobSalesOrderControllerObj.ConvertToOR4ISISstreams(MyobSalesOrderListColl, FilePath);
                return transactionCode;
            }
            catch
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// Same record order and field handling as the sales order stream, read through the
        /// MyobInvoiceColumns member names and written by InvoiceListController: OR1 header, OR2
        /// lines, OR4 trailer.
        /// </summary>
        public string GenerateISMInvoiceStream(DataRow MyobInvoiceOR1Data, DataSet MyobInvoiceOR2Data, string ClientID, string FilePath)
        {
            try
            {
                string transactionCode = string.Empty;
                Streams.MYOBInvoiceList MyobInvoiceListColl = new Streams.MYOBInvoiceList();
                Streams.InvoiceListController MyobInvoiceControllerObj = new Streams.InvoiceListController();
                if (MyobInvoiceOR1Data.Table.Columns.Contains(BriveVel.MyobInvoiceColumns.InvoiceNumber.ToString()))
                {
                    MyobInvoiceListColl.InvoiceNumber = MyobInvoiceOR1Data[BriveVel.MyobInvoiceColumns.InvoiceNumber.ToString()].ToString();
                }
                if (MyobInvoiceOR1Data.Table.Columns.Contains(BriveVel.MyobInvoiceColumns.CustomerID.ToString()))
                {
                    MyobInvoiceListColl.CustomerID = MyobInvoiceOR1Data[BriveVel.MyobInvoiceColumns.CustomerID.ToString()].ToString();
                }
                // Dates follow the same rule as in the sales order stream: empty is skipped, a
                // parsable value becomes the fourteen-digit form, anything else is kept as text.
                if (MyobInvoiceOR1Data.Table.Columns.Contains(BriveVel.MyobInvoiceColumns.PromisedDate.ToString()))
                {
                    if (MyobInvoiceOR1Data[BriveVel.MyobInvoiceColumns.PromisedDate.ToString()].ToString() != string.Empty)
                    {
                        DateTime dtpromiseddate = new DateTime();
                        try
                        {
                            dtpromiseddate = Convert.ToDateTime(MyobInvoiceOR1Data[BriveVel.MyobInvoiceColumns.PromisedDate.ToString()].ToString());
                            MyobInvoiceListColl.PromisedDate = dtpromiseddate.ToString("yyyyMMddHHmmss");
                        }
                        catch
                        {
                            MyobInvoiceListColl.PromisedDate = MyobInvoiceOR1Data[BriveVel.MyobInvoiceColumns.PromisedDate.ToString()].ToString();
                        }
                    }
                }
                if (MyobInvoiceOR1Data.Table.Columns.Contains(BriveVel.MyobInvoiceColumns.InvoiceDate.ToString()))
                {
                    if (MyobInvoiceOR1Data[BriveVel.MyobInvoiceColumns.InvoiceDate.ToString()].ToString() != string.Empty)
                    {
                        DateTime dtinvoicedate = new DateTime();
                        try
                        {
                            dtinvoicedate = Convert.ToDateTime(MyobInvoiceOR1Data[BriveVel.MyobInvoiceColumns.InvoiceDate.ToString()].ToString());
                            MyobInvoiceListColl.InvoiceDate = dtinvoicedate.ToString("yyyyMMddHHmmss");
                        }
                        catch
                        {
                            MyobInvoiceListColl.InvoiceDate = MyobInvoiceOR1Data[BriveVel.MyobInvoiceColumns.InvoiceDate.ToString()].ToString();
                        }
                    }
                }
                if (MyobInvoiceOR1Data.Table.Columns.Contains(BriveVel.MyobInvoiceColumns.ShipToAddressLine1.ToString()))
                {
                    MyobInvoiceListColl.ShipToAddressLine1 = MyobInvoiceOR1Data[BriveVel.MyobInvoiceColumns.ShipToAddressLine1.ToString()].ToString();
                }
                if (MyobInvoiceOR1Data.Table.Columns.Contains(BriveVel.MyobInvoiceColumns.ShipToAddressLine2.ToString()))
                {
                    MyobInvoiceListColl.ShipToAddressLine2 = MyobInvoiceOR1Data[BriveVel.MyobInvoiceColumns.ShipToAddressLine2.ToString()].ToString();
                }
                if (MyobInvoiceOR1Data.Table.Columns.Contains(BriveVel.MyobInvoiceColumns.ShipToAddressLine3.ToString()))
                {
                    MyobInvoiceListColl.ShipToAddressLine3 = MyobInvoiceOR1Data[BriveVel.MyobInvoiceColumns.ShipToAddressLine3.ToString()].ToString();
                }
                if (MyobInvoiceOR1Data.Table.Columns.Contains(BriveVel.MyobInvoiceColumns.ShipToAddressLine4.ToString()))
                {
                    MyobInvoiceListColl.ShipToAddressLine4 = MyobInvoiceOR1Data[BriveVel.MyobInvoiceColumns.ShipToAddressLine4.ToString()].ToString();
                }
                if (MyobInvoiceOR1Data.Table.Columns.Contains(BriveVel.MyobInvoiceColumns.ShippingMethod.ToString()))
                {
                    MyobInvoiceListColl.ShippingMethod = MyobInvoiceOR1Data[BriveVel.MyobInvoiceColumns.ShippingMethod.ToString()].ToString();
                }
                if (MyobInvoiceOR1Data.Table.Columns.Contains(BriveVel.MyobInvoiceColumns.CustomerPONumber.ToString()))
                {
                    MyobInvoiceListColl.CustomerPONumber = MyobInvoiceOR1Data[BriveVel.MyobInvoiceColumns.CustomerPONumber.ToString()].ToString();
                }
                if (MyobInvoiceOR1Data.Table.Columns.Contains(BriveVel.MyobInvoiceColumns.Comment.ToString()))
                {
                    MyobInvoiceListColl.Comment = MyobInvoiceOR1Data[BriveVel.MyobInvoiceColumns.Comment.ToString()].ToString();
                }
                MyobInvoiceControllerObj.Add(MyobInvoiceListColl);
                // The header goes out first; a failure in a later line leaves it in the file.
                transactionCode = MyobInvoiceControllerObj.ConvertToOR1ISISstreams(MyobInvoiceListColl, FilePath);
                // With no line DataSet only the header and trailer are written; otherwise every
                // row of its first table becomes a line.
                if (MyobInvoiceOR2Data != null)
                {
                    Streams.InvoiceListController MyobInvoiceControllerObj1 = new Streams.InvoiceListController();
                    Streams.MYOBInvoiceList MyobInvoiceListColl1 = new Streams.MYOBInvoiceList();
                    for (int j = 0; j < MyobInvoiceOR2Data.Tables[0].Rows.Count; j++)
                    {
                        if (MyobInvoiceOR2Data.Tables[0].Columns.Contains(BriveVel.MyobInvoiceColumns.InvoiceNumber.ToString()))
                        {
                            MyobInvoiceListColl1.InvoiceNumber = MyobInvoiceOR2Data.Tables[0].Rows[j][BriveVel.MyobInvoiceColumns.InvoiceNumber.ToString()].ToString();
                        }
                        if (MyobInvoiceOR2Data.Tables[0].Columns.Contains(BriveVel.MyobInvoiceColumns.LineNumber.ToString()))
                        {
                            // LineNumber and Quantity must convert to int; DBNull or a non-integer
                            // text throws and the method returns an empty string.
                            MyobInvoiceListColl1.LineNumber = Convert.ToInt32(MyobInvoiceOR2Data.Tables[0].Rows[j][BriveVel.MyobInvoiceColumns.LineNumber.ToString()]);
                        }
                        if (MyobInvoiceOR2Data.Tables[0].Columns.Contains(BriveVel.MyobInvoiceColumns.ItemNumber.ToString()))
                        {
                            MyobInvoiceListColl1.ItemNumber = MyobInvoiceOR2Data.Tables[0].Rows[j][BriveVel.MyobInvoiceColumns.ItemNumber.ToString()].ToString();
                        }
                        if (MyobInvoiceOR2Data.Tables[0].Columns.Contains(BriveVel.MyobInvoiceColumns.Quantity.ToString()))
                        {
                            MyobInvoiceListColl1.Quantity = Convert.ToInt32(MyobInvoiceOR2Data.Tables[0].Rows[j][BriveVel.MyobInvoiceColumns.Quantity.ToString()]);
                        }
                        MyobInvoiceControllerObj1.Add(MyobInvoiceListColl1);
                        transactionCode = MyobInvoiceControllerObj1.ConvertToOR2ISISstreams(MyobInvoiceListColl1, FilePath);
                    }
                }
                // Only this trailer result is returned; the header and line results are
                // overwritten.
                transactionCode = MyobInvoiceControllerObj.ConvertToOR4ISISstreams(MyobInvoiceListColl, FilePath);
                return transactionCode;
            }
            catch
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// Writes a purchase order as a PT1 header and one PT2 record per line row; there is no
        /// trailer, so the return value is the last PT2 result, or the PT1 result when there are no
        /// lines, or an empty string on any exception.
        /// </summary>
        public string GenerateISMPurchaseOrderStream(DataRow MyobPurchaseOrderPT1Data, DataSet MyobPurchaseOrderPT2Data, string ClientID, string FilePath)
        {
            try
            {
                string transactionCode = string.Empty;
                Streams.MyobPurchaseOrderList MyobPurchaseOrderListColl = new Streams.MyobPurchaseOrderList();
                Streams.PurchaseOrderListController PurchaseOrderControllerObj = new Streams.PurchaseOrderListController();
                // Only PurchaseNumber, SupplierID and the promised date are read for the header,
                // each only when its column exists.
                if (MyobPurchaseOrderPT1Data.Table.Columns.Contains(BriveVel.MyobPurchaseOrderColumns.PurchaseNumber.ToString()))
                {
                    MyobPurchaseOrderListColl.PurchaseNumber = MyobPurchaseOrderPT1Data[BriveVel.MyobPurchaseOrderColumns.PurchaseNumber.ToString()].ToString();
                }
                if (MyobPurchaseOrderPT1Data.Table.Columns.Contains(BriveVel.MyobPurchaseOrderColumns.SupplierID.ToString()))
                {
                    MyobPurchaseOrderListColl.SupplierID = MyobPurchaseOrderPT1Data[BriveVel.MyobPurchaseOrderColumns.SupplierID.ToString()].ToString();
                }
                // The promised date column is looked up by the MyobSalesOrderColumns.PromisedDate
                // member name, and parsed or kept as text the same way as in the order streams.
                if (MyobPurchaseOrderPT1Data.Table.Columns.Contains(BriveVel.MyobSalesOrderColumns.PromisedDate.ToString()))
                {
                    if (MyobPurchaseOrderPT1Data[BriveVel.MyobSalesOrderColumns.PromisedDate.ToString()].ToString() != string.Empty)
                    {
                        DateTime dtpromiseddate = new DateTime();
                        try
                        {
                            dtpromiseddate = Convert.ToDateTime(MyobPurchaseOrderPT1Data[BriveVel.MyobSalesOrderColumns.PromisedDate.ToString()].ToString());
                            MyobPurchaseOrderListColl.PromisedDate = dtpromiseddate.ToString("yyyyMMddHHmmss");
                        }
                        catch
                        {
                            MyobPurchaseOrderListColl.PromisedDate = MyobPurchaseOrderPT1Data[BriveVel.MyobSalesOrderColumns.PromisedDate.ToString()].ToString();
                        }
                    }
                }
                PurchaseOrderControllerObj.Add(MyobPurchaseOrderListColl);
                // The header is converted before the lines, so it precedes them in the file.
                transactionCode = PurchaseOrderControllerObj.ConvertToPT1ISISstreams(MyobPurchaseOrderListColl, FilePath);
                if (MyobPurchaseOrderPT2Data != null)
                {
                    Streams.PurchaseOrderListController MyobPurchaseOrderControllerObj1 = new Streams.PurchaseOrderListController();
                    // One line object serves every row of the first table, each present column
                    // overwriting its field.
                    Streams.MyobPurchaseOrderList MyobPurchaseOrderListColl1 = new Streams.MyobPurchaseOrderList();
                    for (int j = 0; j < MyobPurchaseOrderPT2Data.Tables[0].Rows.Count; j++)
                    {
                        if (MyobPurchaseOrderPT2Data.Tables[0].Columns.Contains(BriveVel.MyobPurchaseOrderColumns.PurchaseNumber.ToString()))
                        {
                            MyobPurchaseOrderListColl1.PurchaseNumber = MyobPurchaseOrderPT2Data.Tables[0].Rows[j][BriveVel.MyobPurchaseOrderColumns.PurchaseNumber.ToString()].ToString();
                        }
                        if (MyobPurchaseOrderPT2Data.Tables[0].Columns.Contains(BriveVel.MyobPurchaseOrderColumns.ItemNumber.ToString()))
                        {
                            MyobPurchaseOrderListColl1.ItemNumber = MyobPurchaseOrderPT2Data.Tables[0].Rows[j][BriveVel.MyobPurchaseOrderColumns.ItemNumber.ToString()].ToString();
                        }
                        if (MyobPurchaseOrderPT2Data.Tables[0].Columns.Contains(BriveVel.MyobPurchaseOrderColumns.Quantity.ToString()))
                        {
                            // Quantity is copied as text here, so no integer conversion can throw
                            // on this path.
                            MyobPurchaseOrderListColl1.Quantity = MyobPurchaseOrderPT2Data.Tables[0].Rows[j][BriveVel.MyobPurchaseOrderColumns.Quantity.ToString()].ToString();
                        }
                        MyobPurchaseOrderControllerObj1.Add(MyobPurchaseOrderListColl1);
                        transactionCode = MyobPurchaseOrderControllerObj1.ConvertToPT2ISISstreams(MyobPurchaseOrderListColl1, FilePath);
                    }
                }
                // Holds the result of the last conversion call that ran.
                return transactionCode;
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Stores a file's bytes in the MySQL database as an ISM attachment and then deletes the
        /// file; returns true after the insert call, false when the file is missing or any step
        /// throws.
        /// </summary>
        public bool ExportAttachmentISMtoOutBox(string Filepath, string RefMessageID)
        {
            try
            {
                // A missing file returns false at once, without touching the database.
                if (!File.Exists(Filepath))
                {
                    return false;
                }
                FileInfo fileInfo = new FileInfo(Filepath);
                FileStream fs = new FileStream(Filepath, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);
                string filename = fileInfo.Name;
                // The whole file is read into one byte array that becomes the value of an ODBC
                // parameter; closing the BinaryReader also closes the FileStream.
                OdbcParameter fileparameter = new OdbcParameter("parameterName", br.ReadBytes((int)fs.Length));
                br.Close();
                // The ID comes from the query SQ027; when it returns null, FinalQuery stays empty
                // and InsertISMFile still receives the parameter.
                object ISMMessageID = DBConnection.MySqlDataAcess.ExecuteScaler(SQLQueries.Queries.SQ027);
                string FinalQuery = string.Empty;
                if (ISMMessageID != null)
                {
                    // The four format arguments are the ID, the file name escaped with
                    // MySqlHelper.EscapeString for use inside a string literal, a "?" marker for
                    // the file bytes and the text "1".
                    FinalQuery = string.Format(SQLQueries.Queries.SQ028, ISMMessageID.ToString(), MySql.Data.MySqlClient.MySqlHelper.EscapeString(filename), "?", 1.ToString());
                }
                DBConnection.MySqlDataAcess.InsertISMFile(FinalQuery, fileparameter);
                // The file is removed only after InsertISMFile returns; a failed delete is ignored
                // and the method still returns true.
                try
                {
                    File.Delete(Filepath);
                }
                catch { }
                return true;
            }
            catch
            {
                // Any exception from reading, the ID query or the insert returns false, and the
                // file is then left in place.
                return false;
            }
        }
    }
}

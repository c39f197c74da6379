// Replacement for the Jet 4.0 / ACE 12.0 OLE DB providers (Windows only) behind System.Data.OleDb,
// compiled into the program as source so that it stands in for the framework's classes (CS0436).
// It reads .xls/.xlsx workbooks through NPOI and delimited text files, as the connection string's
// Extended Properties say (Excel 8.0 / Excel 12.0 [Xml] or text; HDR, IMEX, FMT).
using System.Data.Common;

namespace System.Data.OleDb
{
    /// <summary>
    /// A connection to a workbook (Data Source is the file) or to a folder of text files (Data
    /// Source is the folder, Extended Properties start with "text"). Open reads a workbook into
    /// memory; SELECT statements and schema requests then read from it.
    /// </summary>
    public sealed class OleDbConnection : DbConnection
    {
        #region Private Members

        private string m_ConnectionString = string.Empty;
        private ConnectionState m_State = ConnectionState.Closed;
        private OleDbSource m_Source;

        #endregion

        #region Constructors

        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the connection string: Provider, Data Source, Extended Properties.
        /// </summary>
        public override string ConnectionString
        {
            get { return m_ConnectionString; }
            set
            {
                if (m_State != ConnectionState.Closed)
                {
                    throw new InvalidOperationException("The connection string cannot change while the connection is open.");
                }
                m_ConnectionString = value ?? string.Empty;
            }
        }

        public override string Database
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the Data Source of the connection string.
        /// </summary>
        public override string DataSource
        {
            get { return Setting(Builder(), "Data Source"); }
        }

        public override string ServerVersion
        {
            get { return string.Empty; }
        }

        public override ConnectionState State
        {
            get { return m_State; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Opens the workbook or the folder the connection string names. A provider other than Jet
        /// 4.0 or ACE 12.0, a missing file or folder, or a workbook not in the form the Extended
        /// Properties name fails as the providers fail.
        /// </summary>
        public override void Open()
        {
            if (m_State == ConnectionState.Open)
            {
                throw new InvalidOperationException("The connection is already open.");
            }
            DbConnectionStringBuilder builder = Builder();
            string provider = Setting(builder, "Provider").Trim();
            if (!provider.Equals("Microsoft.Jet.OLEDB.4.0", StringComparison.OrdinalIgnoreCase)
                && !provider.Equals("Microsoft.ACE.OLEDB.12.0", StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException(string.Format("The '{0}' provider is not registered on the local machine.", provider));
            }
            string dataSource = Setting(builder, "Data Source").Trim();
            string isam = string.Empty;
            bool header = true;
            bool mixedAsText = false;
            string format = string.Empty;
            foreach (string part in Setting(builder, "Extended Properties").Split(';'))
            {
                int equals = part.IndexOf('=');
                if (equals < 0)
                {
                    if (isam.Length == 0)
                    {
                        isam = part.Trim();
                    }
                    continue;
                }
                string key = part.Substring(0, equals).Trim().ToUpperInvariant();
                string value = part.Substring(equals + 1).Trim();
                if (key == "HDR")
                {
                    header = !(value.Equals("NO", StringComparison.OrdinalIgnoreCase) || value == "0"
                        || value.Equals("FALSE", StringComparison.OrdinalIgnoreCase));
                }
                else if (key == "IMEX")
                {
                    mixedAsText = value == "1";
                }
                else if (key == "FMT")
                {
                    format = value;
                }
            }
            if (isam.StartsWith("text", StringComparison.OrdinalIgnoreCase))
            {
                m_Source = new OleDbTextSource(dataSource, header, format);
            }
            else if (isam.StartsWith("Excel", StringComparison.OrdinalIgnoreCase))
            {
                m_Source = new OleDbExcelSource(dataSource, isam, header, mixedAsText);
            }
            else
            {
                throw new OleDbException("Only workbooks (Extended Properties 'Excel ...') and text folders ('text') are read here, not '" + isam + "'.");
            }
            m_State = ConnectionState.Open;
        }

        public override void Close()
        {
            m_Source = null;
            m_State = ConnectionState.Closed;
        }

        /// <summary>
        /// Gives the Tables or the Columns schema row set, filtered by the restrictions given
        /// (null, or catalog, schema, table name and a fourth value; a null one filters nothing).
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            OleDbSource source = OpenSource();
            if (schema == OleDbSchemaGuid.Tables)
            {
                return source.TablesSchema(restrictions);
            }
            if (schema == OleDbSchemaGuid.Columns)
            {
                return source.ColumnsSchema(restrictions);
            }
            throw new ArgumentException("Only the Tables and Columns schema row sets are given.", "schema");
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Internal And Protected Methods

        /// <summary>
        /// Runs a SELECT statement and gives its rows.
        /// </summary>
        internal DataTable Execute(string commandText)
        {
            return OleDbQuery.Parse(commandText).Run(OpenSource());
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OleDbCommand(string.Empty, this);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        private OleDbSource OpenSource()
        {
            if (m_State != ConnectionState.Open)
            {
                throw new InvalidOperationException("The connection is not open.");
            }
            return m_Source;
        }

        private DbConnectionStringBuilder Builder()
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = m_ConnectionString;
            return builder;
        }

        private static string Setting(DbConnectionStringBuilder builder, string key)
        {
            object value;
            return builder.TryGetValue(key, out value) && value != null ? value.ToString() : string.Empty;
        }

        #endregion
    }
}

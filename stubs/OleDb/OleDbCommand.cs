// Replacement for the Jet 4.0 / ACE 12.0 OLE DB providers (Windows only) behind System.Data.OleDb,
// compiled into the program as source so that it stands in for the framework's classes (CS0436):
// a statement sent to a connection.
using System.Data.Common;

namespace System.Data.OleDb
{
    /// <summary>
    /// A SELECT statement on an OleDbConnection: SELECT [TOP n] * | [col] [AS [name]], ... FROM
    /// [table], the table being a worksheet ([Sheet1$]) or a text file ([file.csv]).
    /// </summary>
    public sealed class OleDbCommand : DbCommand
    {
        #region Private Members

        private string m_CommandText = string.Empty;
        private CommandType m_CommandType = CommandType.Text;
        private int m_CommandTimeout = 30;
        private OleDbConnection m_Connection;

        #endregion

        #region Constructors

        public OleDbCommand()
        {
        }

        public OleDbCommand(string cmdText)
        {
            CommandText = cmdText;
        }

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            m_Connection = connection;
        }

        #endregion

        #region Properties

        public override string CommandText
        {
            get { return m_CommandText; }
            set { m_CommandText = value ?? string.Empty; }
        }

        public override CommandType CommandType
        {
            get { return m_CommandType; }
            set { m_CommandType = value; }
        }

        public override int CommandTimeout
        {
            get { return m_CommandTimeout; }
            set { m_CommandTimeout = value; }
        }

        /// <summary>
        /// Gets or sets the connection the statement runs on.
        /// </summary>
        public new OleDbConnection Connection
        {
            get { return m_Connection; }
            set { m_Connection = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get { return m_Connection; }
            set { m_Connection = (OleDbConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return null; }
        }

        protected override DbTransaction DbTransaction { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs the statement and gives its first value, or null when it gives no row.
        /// </summary>
        public override object ExecuteScalar()
        {
            DataTable result = Run();
            return result.Rows.Count > 0 && result.Columns.Count > 0 ? result.Rows[0][0] : null;
        }

        /// <summary>
        /// Only SELECT statements are read: workbooks and text files are not written here.
        /// </summary>
        public override int ExecuteNonQuery()
        {
            throw new NotSupportedException("Only SELECT statements are run by this replacement.");
        }

        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        #endregion

        #region Protected Methods

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return Run().CreateDataReader();
        }

        protected override DbParameter CreateDbParameter()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Private Methods

        private DataTable Run()
        {
            if (m_Connection == null || m_Connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("The command needs an open connection.");
            }
            return m_Connection.Execute(m_CommandText);
        }

        #endregion
    }
}

// Replacement for the Jet 4.0 / ACE 12.0 OLE DB providers (Windows only) behind System.Data.OleDb,
// compiled into the program as source so that it stands in for the framework's classes (CS0436):
// fills DataTables from a SELECT statement, through the framework's DbDataAdapter.
using System.Data.Common;

namespace System.Data.OleDb
{
    /// <summary>
    /// Fills a DataTable with the rows of its SelectCommand, opening and closing the connection
    /// when it is closed.
    /// </summary>
    public sealed class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter()
        {
        }

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
        }

        /// <summary>
        /// Gets or sets the statement Fill runs.
        /// </summary>
        public new OleDbCommand SelectCommand
        {
            get { return (OleDbCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }
    }
}

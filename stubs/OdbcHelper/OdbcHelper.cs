// Replacement for the data-access helper OB.ApplicationBlocks.Data.OdbcHelper (not served), with
// the calls the program makes, over System.Data.Odbc.
using System.Data;
using System.Data.Odbc;

namespace OB.ApplicationBlocks.Data
{
    /// <summary>
    /// Runs a command on an open ODBC connection. The connection stays open; the caller closes it.
    /// Parameters bind by position to the ? markers of the command text and are released again
    /// after the run.
    /// </summary>
    public sealed class OdbcHelper
    {
        private OdbcHelper()
        {
        }

        /// <summary>Runs the command and returns the number of rows it changed.</summary>
        public static int ExecuteNonQuery(OdbcConnection connection, CommandType commandType, string commandText, params OdbcParameter[] commandParameters)
        {
            using (OdbcCommand command = CreateCommand(connection, commandType, commandText, commandParameters))
            {
                try
                {
                    return command.ExecuteNonQuery();
                }
                finally
                {
                    command.Parameters.Clear();
                }
            }
        }

        /// <summary>Runs the command and returns its result sets as the tables of a DataSet.</summary>
        public static DataSet ExecuteDataset(OdbcConnection connection, CommandType commandType, string commandText, params OdbcParameter[] commandParameters)
        {
            using (OdbcCommand command = CreateCommand(connection, commandType, commandText, commandParameters))
            using (OdbcDataAdapter adapter = new OdbcDataAdapter(command))
            {
                try
                {
                    DataSet dataSet = new DataSet();
                    adapter.Fill(dataSet);
                    return dataSet;
                }
                finally
                {
                    command.Parameters.Clear();
                }
            }
        }

        /// <summary>Runs the command and returns the first column of its first row (null when there is none).</summary>
        public static object ExecuteScalar(OdbcConnection connection, CommandType commandType, string commandText, params OdbcParameter[] commandParameters)
        {
            using (OdbcCommand command = CreateCommand(connection, commandType, commandText, commandParameters))
            {
                try
                {
                    return command.ExecuteScalar();
                }
                finally
                {
                    command.Parameters.Clear();
                }
            }
        }

        private static OdbcCommand CreateCommand(OdbcConnection connection, CommandType commandType, string commandText, OdbcParameter[] commandParameters)
        {
            OdbcCommand command = new OdbcCommand(commandText, connection);
            command.CommandType = commandType;
            if (commandParameters != null)
            {
                foreach (OdbcParameter parameter in commandParameters)
                {
                    command.Parameters.Add(parameter);
                }
            }
            return command;
        }
    }
}

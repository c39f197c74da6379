using System;
using System.Data.Odbc;
using System.IO;
using System.Windows.Forms;

namespace TransactionImporter.Tests.Fixtures
{
    /// <summary>
    /// A fresh program database on the local MariaDB server (.ci/run starts it), loaded from the
    /// shipped schema MySqlScript.txt by the program's own CommonUtilities.ExecuteSqlScript, and
    /// named by the registry value MySQLConnectionString the program reads. Dispose drops it and
    /// puts the previous value back. The login may create and drop databases; EDI_DB_HOST,
    /// EDI_DB_PORT, EDI_DB_USER and EDI_DB_PASSWORD override it.
    /// </summary>
    public sealed class MariaDb : IDisposable
    {
        public static readonly string Server = Environment.GetEnvironmentVariable("EDI_DB_HOST") ?? "127.0.0.1";
        public static readonly string Port = Environment.GetEnvironmentVariable("EDI_DB_PORT") ?? "3306";
        public static readonly string User = Environment.GetEnvironmentVariable("EDI_DB_USER") ?? "edi";
        public static readonly string Password = Environment.GetEnvironmentVariable("EDI_DB_PASSWORD") ?? "edi";

        /// <summary>Name of this fixture's database.</summary>
        public readonly string Database = "edi_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        /// <summary>The ODBC connection string put in MySQLConnectionString.</summary>
        public readonly string ConnectionString;

        private readonly string m_PreviousConnectionString = global::TransactionImporter.TransactionImporter.GetConnectionValueFromReg("MySQLConnectionString");

        public MariaDb()
        {
            ServerCommand("CREATE DATABASE `" + Database + "`");
            ConnectionString = OdbcConnectionString(Database);
            DBConnection.MySqlDataAcess.StoreExportRegistry("MySQLConnectionString", ConnectionString);
            if (!BriveVel.CommonUtilities.GetInstance().ExecuteSqlScript())
                throw new InvalidOperationException("The schema did not load into " + Database);
        }

        /// <summary>The ODBC connection string of a database on the server (null: none).</summary>
        public static string OdbcConnectionString(string database)
        {
            string odbc = "DRIVER={MariaDB Unicode};SERVER=" + Server + ";PORT=" + Port + ";UID=" + User + ";PWD=" + Password + ";OPTION=2;";
            return database == null ? odbc : odbc + "DATABASE=" + database + ";";
        }

        /// <summary>Runs one statement on the server outside any database.</summary>
        public static void ServerCommand(string sql)
        {
            using (OdbcConnection connection = new OdbcConnection(OdbcConnectionString(null)))
            {
                connection.Open();
                new OdbcCommand(sql, connection).ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            DBConnection.MySqlDataAcess.StoreExportRegistry("MySQLConnectionString", m_PreviousConnectionString);
            ServerCommand("DROP DATABASE IF EXISTS `" + Database + "`");
        }
    }
}

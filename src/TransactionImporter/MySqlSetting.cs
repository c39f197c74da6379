/*
 * Builds a MySQL ODBC connection from the form's fields and prepares the database.
 * InstallODBCDriver must run first, because it records the driver name in a static field that
 * buttonOK_Click puts into the connection string. OK first connects without a database so it can
 * create one, then adds DATABASE and OPTION and stores the string before TestConnection and
 * ExecuteSqlScript run. Cancel sets IsCancelSetup on the shared CommonUtilities instance.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Windows.Forms;
using BriveVel;
using Microsoft.Win32;

namespace TransactionImporter
{
    /// <summary>
    /// Database setup of the EDI tab: creates the program's database on a MySQL server, stores the
    /// ODBC connection string the program reaches it with (registry value MySQLConnectionString)
    /// and creates its tables from MySqlScript.txt.
    /// </summary>
    public class MySqlSetting : Form
    {
        #region Local Variable

        /// <summary>
        /// Name of the MySQL ODBC driver that InstallODBCDriver found.
        /// </summary>
        private static string m_driverName = string.Empty;

        /// <summary>
        /// These are filled in by InitializeComponent. The port box starts at 3306, MySQL's usual
        /// port, and the password box masks what is typed.
        /// </summary>
        private TextBox textBoxServer;
        private TextBox textBoxPort;
        private TextBox textBoxUserName;
        private TextBox textBoxPassword;
        private TextBox textBoxDatabase;
        private Button buttonOK;
        private Button buttonCancel;

        #endregion

        #region Constructor

        public MySqlSetting()
        {
            InitializeComponent();
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.textBoxServer = new TextBox();
            this.textBoxPort = new TextBox();
            this.textBoxUserName = new TextBox();
            this.textBoxPassword = new TextBox();
            this.textBoxDatabase = new TextBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            TableLayoutPanel table = new TableLayoutPanel();

            this.textBoxServer.Name = "textBoxServer";
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.Text = "3306";
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.textBoxDatabase.Name = "textBoxDatabase";
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);

            table.Dock = DockStyle.Fill;
            table.ColumnCount = 2;
            AddRow(table, "MySQL server", this.textBoxServer);
            AddRow(table, "Port", this.textBoxPort);
            AddRow(table, "User name", this.textBoxUserName);
            AddRow(table, "Password", this.textBoxPassword);
            AddRow(table, "Database", this.textBoxDatabase);
            AddRow(table, string.Empty, this.buttonOK);
            AddRow(table, string.Empty, this.buttonCancel);

            this.AcceptButton = this.buttonOK;
            this.ClientSize = new System.Drawing.Size(380, 240);
            this.Controls.Add(table);
            this.Name = "MySqlSetting";
            this.Text = "MySQL Settings";
            this.StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// With two columns, the table places each label and control side by side, so each call
        /// makes one row. The buttons get an empty label so that they land in the second column.
        /// </summary>
        private static void AddRow(TableLayoutPanel table, string label, Control control)
        {
            Label labelControl = new Label();
            labelControl.Text = label;
            labelControl.AutoSize = true;
            control.Dock = DockStyle.Fill;
            table.Controls.Add(labelControl);
            table.Controls.Add(control);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// True when a MySQL (or MariaDB) ODBC driver is installed, as Windows lists them in the
        /// registry and unixODBC in odbcinst.ini. Without one the program cannot reach its database.
        /// </summary>
        public static bool InstallODBCDriver()
        {
            // Names from both sources go into one list, so the same check works with the Windows
            // registry and with unixODBC.
            List<string> drivers = new List<string>();
            try
            {
                // The value names under this key are the driver names. The key is absent where
                // there is no Windows ODBC registry, hence the null check.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ODBC\ODBCINST.INI\ODBC Drivers");
                if (key != null)
                    drivers.AddRange(key.GetValueNames());
                // When ODBCSYSINI is set, it names the directory that holds odbcinst.ini;
                // otherwise /etc is used.
                string odbcinst = Path.Combine(Environment.GetEnvironmentVariable("ODBCSYSINI") ?? "/etc", "odbcinst.ini");
                if (File.Exists(odbcinst))
                {
                    foreach (string line in File.ReadAllLines(odbcinst))
                    {
                        // Only section headers count: "[MariaDB]" yields MariaDB, and key=value
                        // lines are skipped.
                        if (line.Trim().StartsWith("[") && line.Trim().EndsWith("]"))
                            drivers.Add(line.Trim().Trim('[', ']'));
                    }
                }
            }
            catch (Exception ex)
            {
                // A read failure is logged, and the search continues with the names gathered so
                // far.
                CommonUtilities.WriteErrorLog(ex.Message);
            }
            // The first name that contains mysql or mariadb, in any case, is used. With several
            // matching drivers, list order decides, registry entries first.
            foreach (string driver in drivers)
            {
                if (driver.ToLower().Contains("mysql") || driver.ToLower().Contains("mariadb"))
                {
                    m_driverName = driver;
                    return true;
                }
            }
            // Reached when no name matched, including when both sources could not be read.
            MessageBox.Show(MessageCodes.GetValue("ZaldaBex ER016"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Creates the database when it is missing, stores the connection string, creates the
        /// tables and records that the database exists.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                OdbcConnectionStringBuilder odbc = new OdbcConnectionStringBuilder();
                odbc.Driver = m_driverName;
                odbc["SERVER"] = this.textBoxServer.Text.Trim();
                odbc["PORT"] = this.textBoxPort.Text.Trim();
                odbc["UID"] = this.textBoxUserName.Text.Trim();
                odbc["PWD"] = this.textBoxPassword.Text;
                // This first connection has no DATABASE key, because the database may not exist
                // yet.
                using (OdbcConnection connection = new OdbcConnection(odbc.ConnectionString))
                {
                    connection.Open();
                    // Backticks inside the name are doubled so the whole name stays one quoted
                    // identifier; for example, a`b becomes `a``b`.
                    new OdbcCommand("CREATE DATABASE IF NOT EXISTS `" + this.textBoxDatabase.Text.Trim().Replace("`", "``") + "`", connection).ExecuteNonQuery();
                }
                // DATABASE is added only after CREATE DATABASE, so the stored string opens the new
                // database directly.
                odbc["DATABASE"] = this.textBoxDatabase.Text.Trim();
                // Option 2 makes an UPDATE report the rows it matched, also when it changed no
                // value, as the saves that check the affected row count expect.
                odbc["OPTION"] = "2";
                DBConnection.MySqlDataAcess.StoreExportRegistry("MySQLConnectionString", odbc.ConnectionString);
                DBConnection.MySqlDataAcess.TestConnection();
                // If the script fails, the dialog stays open and the EDI flag is not set, although
                // the connection string has already been stored.
                if (!CommonUtilities.GetInstance().ExecuteSqlScript())
                {
                    MessageBox.Show(MessageCodes.GetValue("ZaldaBex ER018"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                DBConnection.MySqlDataAcess.StoreEDIRegistry(true);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // Failures in connecting, creating the database or storing settings all end here,
                // and the dialog stays open for another attempt.
                CommonUtilities.WriteErrorLog(ex.Message);
                MessageBox.Show(ex.Message, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Records the cancel on the shared CommonUtilities instance before the dialog closes.
            CommonUtilities.GetInstance().IsCancelSetup = true;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #endregion
    }
}

/*
 * Drives the EDI mailbox end to end against a live database and live mail servers, working the
 * program's forms through their named controls and, where needed, reflection. Each test begins
 * with an empty POP3 mailbox, which the constructor clears, and with the MariaDb fixture it
 * creates. Helpers count or wait for delivered mail, store received messages directly, and run a
 * job while a second connection keeps inserting messages. The tests then read the resulting folder
 * rows, attachments and statuses back through the program's own data classes.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BriveVel;
using EDI.Message;
using MailSettings;
using Microsoft.Win32;
using Xunit;

namespace TransactionImporter.Tests
{
    /// <summary>
    /// The EDI mailbox on its own MariaDB database and Debian's mail servers (.ci/run
    /// starts exim4 on port 25 and dovecot's POP3 on port 110 for the user ediuser): database
    /// setup, trading partners, mail setup, sending, receiving, drafts, message rules, attachments,
    /// deleting and the ISM export to the outbox.
    /// </summary>
    [Collection("Program")]
    public class EdiTests : IDisposable
    {
        private static readonly string MailHost = Environment.GetEnvironmentVariable("EDI_MAIL_HOST") ?? "127.0.0.1";
        private const string MailUser = "ediuser";
        private const string MailPassword = "edipass";
        private const string Address = "ediuser@edi.test";

        /// <summary>
        /// xUnit builds one instance of this class for each test, so each test gets its own
        /// fixture, and Dispose releases it.
        /// </summary>
        private readonly Fixtures.MariaDb m_Db = new Fixtures.MariaDb();

        /// <summary>
        /// Empties the server mailbox before each test, so that WaitForMail counts only the mail
        /// that this test makes.
        /// </summary>
        public EdiTests()
        {
            Pop3MailClient client = Mailbox();
            // Message numbers run from 1 to the count, so every message on the server is deleted,
            // starting from the highest number.
            for (int i = MessageCount(client); i > 0; i--)
                client.DeleteEmail(i);
            client.Disconnect();
        }

        /// <summary>
        /// Disposes only the database fixture; the mailbox is cleared at the start of the next test
        /// instead.
        /// </summary>
        public void Dispose()
        {
            m_Db.Dispose();
        }

        #region Helpers

        /// <summary>
        /// Uses port 110 with false as the third argument, logging in as the test mail user.
        /// Connect throws on a failed login, as Pop3RefusesAWrongPassword shows.
        /// </summary>
        private static Pop3MailClient Mailbox()
        {
            Pop3MailClient client = new Pop3MailClient(MailHost, 110, false, MailUser, MailPassword);
            client.Connect();
            return client;
        }

        private static int MessageCount(Pop3MailClient client)
        {
            // Takes the second space-separated token of the reply as the count, so a reply such as
            // "+OK 2 320" gives 2. A reply without a space throws instead of giving a count.
            return Convert.ToInt32(client.GetMessageCount().Split(' ')[1]);
        }

        /// <summary>Waits for the mail server to deliver count messages to the mailbox.</summary>
        private static int WaitForMail(int count)
        {
            int found = 0;
            // Polls at most 50 times with 200 ms between tries, about ten seconds plus connect
            // time. It stops as soon as the count is reached or passed and returns the last count
            // seen, which can be below count; callers assert the exact number.
            for (int i = 0; i < 50 && found < count; i++)
            {
                Thread.Sleep(200);
                Pop3MailClient client = Mailbox();
                found = MessageCount(client);
                client.Disconnect();
            }
            return found;
        }

        private static void SaveMailSetup()
        {
            // Stores one POP3 setup with the same host for incoming and outgoing mail, ports 110
            // and 25, and the test user's address and password. The tests that send or receive
            // need it in the database first.
            MailSetup setup = new MailSetup("POP3", MailHost, MailHost, "110", "25", false, MailUser, Address, MailPassword, false, true, true, 5);
            // With the password remembered, send and receive can run without asking for it.
            setup.IsPasswordRemembered = true;
            Assert.True(setup.SaveMailSetupDetails());
        }

        /// <summary>
        /// Searches child controls at every depth and takes the first match. A missing name throws
        /// IndexOutOfRangeException, and a wrong type throws InvalidCastException. The Rad stubs
        /// derive from the WinForms controls, so a RadGridView is found as DataGridView, RadTextBox
        /// as TextBox, and RadMenu as ToolStrip.
        /// </summary>
        private static T Control<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        private static object Invoke(object target, string method, params object[] args)
        {
            // Finds an instance method by name, public or not, and passes args in order. A void
            // method gives null. An overloaded name makes GetMethod throw AmbiguousMatchException.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>The messages of the folder's statuses, as the mailbox's folders list them.</summary>
        private static DataRowCollection Inbox() { return new MessageController().ShowMessages(3, 5, 7, 10).Tables[0].Rows; }
        /// <summary>
        /// Each folder passes four status numbers, and unused places are zero; a folder lists only
        /// messages whose status is one of those given.
        /// </summary>
        private static DataRowCollection Outbox() { return new MessageController().ShowMessages(1, 0, 0, 0).Tables[0].Rows; }
        private static DataRowCollection SentItems() { return new MessageController().ShowMessages(4, 8, 0, 0).Tables[0].Rows; }

        /// <summary>A received message from the address with one attachment, as Receive stores it.</summary>
        private static int StoreReceived(string from, string subject, string attachName, string content)
        {
            // Fills the same message fields for every received message here; Status is the READ
            // member of PROCESS_STATUS written as its number.
            EDI.Message.Message message = new EDI.Message.Message();
            message.MessageDate = DateTime.Now;
            message.ArchiveDate = DateTime.Now;
            message.FromAddress = from;
            message.ToAddress = Address;
            message.RefMessageId = "1";
            message.Subject = subject;
            message.Body = string.Empty;
            message.Status = ((int)PROCESS_STATUS.READ).ToString();
            MessageController controller = new MessageController();
            Assert.True(controller.SaveMessage(message));
            // The new message's id is read back as the highest id. This holds only while no other
            // connection inserts messages between SaveMessage and this call, which is why
            // StoreReceived is never run inside WhileMessagesAreStored.
            int id = controller.GetMaxMessageId();
            // AttachFile holds a file path. The tests later read the stored AttachFile back as a
            // byte array, so the saved content is what is checked, not the file. WriteAllText
            // writes UTF-8 without a byte order mark.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, content);
            MailAttachment attachment = new MailAttachment();
            attachment.MessageID = id;
            attachment.AttachName = attachName;
            attachment.AttachFile = file;
            attachment.Status = message.Status;
            // The attachment goes into the message's own list, because SaveAttachment takes the
            // message, not the attachment.
            message.MailAttachment.Add(attachment);
            Assert.True(controller.SaveAttachment(message));
            return id;
        }

        /// <summary>Runs the job while another program keeps storing messages of the status on its own connection.</summary>
        private void WhileMessagesAreStored(int status, Action job)
        {
            // The job must find its own rows while rows of another status keep appearing. Callers
            // pick a status outside the folder they then count, so the extra "Other" rows never
            // show in their Single() checks.
            ManualResetEvent done = new ManualResetEvent(false);
            Thread other = new Thread(() =>
            {
                using (OdbcConnection connection = new OdbcConnection(m_Db.ConnectionString))
                {
                    connection.Open();
                    // WaitOne(0) only polls the event, so the thread inserts as fast as the server
                    // allows until done is set.
                    while (!done.WaitOne(0))
                        new OdbcCommand("INSERT INTO message_schema (Subject, Status) VALUES ('Other', " + status + ")", connection).ExecuteNonQuery();
                }
            });
            other.Start();
            // The finally block signals and joins even when the job throws, so the inserting
            // thread never outlives the test and its connection is closed before the fixture is
            // disposed.
            try
            {
                job();
            }
            finally
            {
                done.Set();
                other.Join();
            }
        }

        #endregion

        #region Jobs

        [Fact]
        public void DatabaseSetupCreatesTheTablesAndStoresTheConnection()
        {
            // A Guid in "N" form is 32 hex digits; the first 8 make a new database name for each
            // run, so the setup dialog always creates its tables from scratch.
            string database = "edi_setup_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The ODBC driver install must succeed before the dialog can store a connection to the
            // new database.
            Assert.True(MySqlSetting.InstallODBCDriver());
            MySqlSetting dialog = new MySqlSetting();
            dialog.Show();
            Control<TextBox>(dialog, "textBoxServer").Text = Fixtures.MariaDb.Server;
            Control<TextBox>(dialog, "textBoxPort").Text = Fixtures.MariaDb.Port;
            Control<TextBox>(dialog, "textBoxUserName").Text = Fixtures.MariaDb.User;
            Control<TextBox>(dialog, "textBoxPassword").Text = Fixtures.MariaDb.Password;
            Control<TextBox>(dialog, "textBoxDatabase").Text = database;
            try
            {
                // The closer collects the captions of any dialogs that open while OK runs; an
                // empty list means the setup showed no message box.
                using (Fixtures.DialogCloser closer = new Fixtures.DialogCloser())
                {
                    Control<Button>(dialog, "buttonOK").PerformClick();
                    Assert.Empty(closer.Captions);
                }
                Assert.Contains("DATABASE=" + database, global::TransactionImporter.TransactionImporter.GetConnectionValueFromReg("MySQLConnectionString"));
                // After setup, the status table must hold exactly the three named statuses,
                // counted by name.
                Assert.Equal(3, Convert.ToInt32(DBConnection.MySqlDataAcess.ExecuteScaler("SELECT COUNT(*) FROM message_status WHERE Name IN ('Draft', 'Received', 'Sent')")));
                // The EDI tab reads the flag under this key before it opens the mailbox.
                Assert.Equal("True", Registry.CurrentUser.OpenSubKey("Software\\Weltevia Systems\\DBExist").GetValue("IsDBExist").ToString());
            }
            finally
            {
                dialog.Close();
                // The database name is quoted in backticks for the drop. IF EXISTS keeps the
                // cleanup from throwing when setup failed before creating it.
                Fixtures.MariaDb.ServerCommand("DROP DATABASE IF EXISTS `" + database + "`");
            }
        }

        [Fact]
        public void TradingPartnerDialogAddsAPartner()
        {
            // The dialog comes from GetInstance, not a constructor, and is closed at the end of
            // the test.
            TradingPartnerDetails.TradingPartnerAddressBook dialog = TradingPartnerDetails.TradingPartnerAddressBook.GetInstance();
            dialog.Show();
            Control<ComboBox>(dialog, "comboBoxProtocol").SelectedItem = "POP3";
            Control<TextBox>(dialog, "textBoxTPName").Text = "Acme";
            Control<TextBox>(dialog, "textBoxEmailID").Text = Address;
            Control<Button>(dialog, "buttonSave").PerformClick();
            Assert.Contains("Acme", Control<ListBox>(dialog, "listBoxTradingPartner").Items.Cast<string>());
            dialog.Close();

            DataRow partner = TradingPartner.GetTradingPartnerAddressDetails().Tables[0].Rows[0];
            // The partner query returns exactly two columns, name then e-mail, so the whole
            // ItemArray is compared.
            Assert.Equal(new object[] { "Acme", Address }, partner.ItemArray);
            // The protocol chosen in the dialog is stored by id; POP3 must map to 1.
            Assert.Equal(1, TradingPartner.GetProtocolId("POP3"));
        }

        [Fact]
        public void MailSettingsDialogSavesTheSetup()
        {
            MailConfigurations.MailConfigurationSettings dialog = MailConfigurations.MailConfigurationSettings.GetInstance();
            dialog.Show();
            Control<TextBox>(dialog, "textBoxIncomingServer").Text = MailHost;
            Control<TextBox>(dialog, "textBoxInPort").Text = "110";
            Control<TextBox>(dialog, "textBoxOutgoingServer").Text = MailHost;
            Control<TextBox>(dialog, "textBoxOutPort").Text = "25";
            Control<TextBox>(dialog, "textBoxUserName").Text = MailUser;
            Control<TextBox>(dialog, "textBoxEmail").Text = Address;
            Control<TextBox>(dialog, "textBoxPassword").Text = MailPassword;
            Control<CheckBox>(dialog, "checkBoxReceive").Checked = true;
            Control<Button>(dialog, "buttonSave").PerformClick();

            // Outlook reads the row by position: 2 in port, 3 out port, 5 POP3 server, 9 password.
            object[] setup = MailSetup.GetMailSetupDetails().Tables[0].Rows[0].ItemArray;
            // The expected array lines up index by index: setup[2] is 110, setup[3] is 25,
            // setup[5] and setup[6] are the host, setup[7] is the user, and setup[8] is the
            // address. Both servers are given the same host, so this check cannot tell the two
            // server columns apart.
            Assert.Equal(new object[] { 110, 25, MailHost, MailHost, MailUser, Address }, new[] { setup[2], setup[3], setup[5], setup[6], setup[7], setup[8] });
            // Without "remember password" the password is asked for at each send and receive.
            Assert.Equal(DBNull.Value, setup[9]);
        }

        [Fact]
        public void SendingAMessageMovesItToTheSentItems()
        {
            // The send form reads the stored mail setup, so it is saved before the form is built.
            SaveMailSetup();
            // A Guid in the name keeps each run's file apart; the test deletes it only after every
            // check has passed.
            string file = Path.Combine(Path.GetTempPath(), "order-" + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(file, "Customer,Item,Qty\r\nAcme,Widget,3\r\n");
            // This constructor takes the path of the file to attach. The draft tests use the
            // number constructor instead.
            SendMessage message = new SendMessage(file);
            message.Show();
            message.textBoxTo.Text = Address;
            message.textBoxSubject.Text = "Order 42";
            message.richTextBoxBody.Text = "The order is attached.";
            using (Fixtures.DialogCloser closer = new Fixtures.DialogCloser())
            {
                // Meanwhile the store-order monitor stores its orders (status 10).
                WhileMessagesAreStored(10, () => Control<Button>(message, "buttonSend").PerformClick());
                Assert.Empty(closer.Captions);
            }

            // Exactly one sent message must exist. Single() throws if sending stored a copy twice
            // or left none.
            DataRow sent = SentItems().Cast<DataRow>().Single();
            Assert.Equal(new object[] { "Order 42", "Sent" }, new[] { sent["Subject"], sent["Name"] });
            // The attachment's own status must move with the message, to 4, the first status the
            // sent folder lists.
            Assert.Equal("4", MailSetup.GetAttchmentById(Convert.ToInt32(sent["MessageID"])).Tables[0].Rows[0]["Status"].ToString());
            Assert.Empty(Outbox());
            // Sending leaves the source file in place; the import only attaches it.
            Assert.True(File.Exists(file));
            // The message must reach the local mailbox through port 25.
            Assert.Equal(1, WaitForMail(1));
            File.Delete(file);
        }

        [Fact]
        public void ReceivingMailStoresItWithItsAttachmentInTheInbox()
        {
            SaveMailSetup();
            // The mail is sent straight to the SMTP port, bypassing the program, so the receive
            // path alone is under test.
            using (System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage("partner@edi.test", Address, "Invoice 7", "See attachment"))
            {
                mail.Attachments.Add(new System.Net.Mail.Attachment(new MemoryStream(Encoding.ASCII.GetBytes("Customer,Amount\r\nAcme,10\r\n")), "invoice.csv", "text/plain"));
                // A part without a name, and a plain attachment whose text holds "=20".
                System.Net.Mail.Attachment logo = new System.Net.Mail.Attachment(new MemoryStream(new byte[] { 1, 2, 3 }), new System.Net.Mime.ContentType("image/png"));
                // The inline image has no file name, so this part must not become a stored
                // attachment row.
                logo.ContentDisposition.Inline = true;
                mail.Attachments.Add(logo);
                System.Net.Mail.Attachment sizes = new System.Net.Mail.Attachment(new MemoryStream(Encoding.ASCII.GetBytes("Item,Qty\r\nSize=20,3\r\n")), "sizes.csv", "text/plain");
                // Seven-bit transfer keeps "=20" literally in the body of sizes.csv; the receive
                // path must store it unchanged and not decode it as quoted-printable.
                sizes.TransferEncoding = System.Net.Mime.TransferEncoding.SevenBit;
                mail.Attachments.Add(sizes);
                new System.Net.Mail.SmtpClient(MailHost, 25).Send(mail);
            }
            Assert.Equal(1, WaitForMail(1));

            Outlook outlook = new Outlook("QuickBooks");
            // POP3ConnectionDetails is not public; it loads the connection values that the
            // progress dialog uses to fetch mail.
            Invoke(outlook, "POP3ConnectionDetails");
            // Meanwhile the program's exports store outbox messages (status 1).
            WhileMessagesAreStored(1, () => new SendRecieveProgress(outlook, "QuickBooks", null, new DefaultAccountSettings(), string.Empty).ShowDialog());

            // Exactly one message may reach the inbox; the status-1 rows inserted alongside stay
            // in the outbox.
            DataRow received = Inbox().Cast<DataRow>().Single();
            Assert.Equal(new object[] { "Invoice 7", "Received" }, new[] { received["Subject"], received["Name"] });
            Assert.Contains("partner@edi.test", received["FromAddress"].ToString());
            DataRow attachment = MailSetup.GetAttchmentById(Convert.ToInt32(received["MessageID"])).Tables[0].Rows[0];
            Assert.Equal("invoice.csv", attachment["AttachName"]);
            // StartsWith leaves room for whatever follows the first data line in the stored bytes.
            Assert.StartsWith("Customer,Amount\r\nAcme,10", Encoding.ASCII.GetString((byte[])attachment["AttachFile"]));
            // Rows[1] is sizes.csv, not the image, which shows the unnamed inline part was
            // skipped. The expected text has no trailing CRLF and keeps "=20".
            DataRow second = MailSetup.GetAttchmentById(Convert.ToInt32(received["MessageID"])).Tables[0].Rows[1];
            Assert.Equal(new object[] { "sizes.csv", "Item,Qty\r\nSize=20,3" }, new object[] { second["AttachName"], Encoding.ASCII.GetString((byte[])second["AttachFile"]) });
            // A received message is taken off the server.
            Assert.Equal(0, WaitForMail(0));
        }

        [Fact]
        public void SavingADraftKeepsOneMessageInTheOutbox()
        {
            // Message number 0 opens an empty draft; saving it must add one outbox row.
            SendMessage message = new SendMessage(0);
            message.Show();
            message.textBoxTo.Text = Address;
            message.textBoxSubject.Text = "Draft";
            Control<Button>(message, "buttonSaveDraft").PerformClick();
            // Saving the stored draft again updates it.
            message = new SendMessage(Convert.ToInt32(Outbox()[0]["MessageID"]));
            message.Show();
            message.textBoxTo.Text = Address;
            message.textBoxSubject.Text = "Draft 2";
            Control<Button>(message, "buttonSaveDraft").PerformClick();

            // Single() proves the second save did not insert, and the values show the update took
            // effect.
            DataRow draft = Outbox().Cast<DataRow>().Single();
            Assert.Equal(new object[] { "Draft 2", "Draft", Address }, new[] { draft["Subject"], draft["Name"], draft["ToAddress"] });
        }

        [Fact]
        public void MessageRuleDialogCreatesEditsAndDeletesARule()
        {
            // Like the other dialogs, the rule dialog is a single instance from GetInstance.
            BriveVel.MessageRule.MessageRule dialog = BriveVel.MessageRule.MessageRule.GetInstance();
            dialog.Show();
            Control<TextBox>(dialog, "textBoxName").Text = "Orders";
            Control<TextBox>(dialog, "textBoxFileContains").Text = ".csv";
            Control<ComboBox>(dialog, "comboBoxTransactionType").SelectedItem = "Invoice";
            Control<ComboBox>(dialog, "comboBoxSuccessStatus").SelectedItem = "Processed";
            Control<ComboBox>(dialog, "comboBoxErrorStatus").SelectedItem = "Failed";
            Control<Button>(dialog, "buttonSave").PerformClick();
            // SQ050 is expected to return the saved rule with its status columns as the names
            // chosen in the combo boxes.
            DataRow rule = DBConnection.MySqlDataAcess.ExecuteDataset(SQLQueries.Queries.SQ050).Tables[0].Rows[0];
            Assert.Equal(new object[] { "Orders", ".csv", "Invoice", "Processed", "Failed" }, new[] { rule["Name"], rule["CondFileMatches"], rule["ActTransType"], rule["OnCompleteStatusID"], rule["OnCompleteErrStatusID"] });

            // Saving the chosen rule unchanged, then renamed, updates it in place.
            Control<ListBox>(dialog, "listBoxRules").SelectedIndex = 0;
            // Both later saves act on the rule chosen in the list. SQ045 must then return a single
            // row, so neither an unchanged save nor a rename may add a second rule.
            Control<Button>(dialog, "buttonSave").PerformClick();
            Control<ListBox>(dialog, "listBoxRules").SelectedIndex = 0;
            Control<TextBox>(dialog, "textBoxName").Text = "CSV orders";
            Control<Button>(dialog, "buttonSave").PerformClick();
            Assert.Equal("CSV orders", DBConnection.MySqlDataAcess.ExecuteDataset(SQLQueries.Queries.SQ045).Tables[0].Rows.Cast<DataRow>().Single()["Name"]);

            Control<ListBox>(dialog, "listBoxRules").SelectedIndex = 0;
            Control<Button>(dialog, "buttonDelete").PerformClick();
            dialog.Close();
            // Deleting the chosen rule leaves SQ045 with no rows at all.
            Assert.Empty(DBConnection.MySqlDataAcess.ExecuteDataset(SQLQueries.Queries.SQ045).Tables[0].Rows);
        }

        [Fact]
        public void ViewingAnAttachmentReadsItForItsFolderOnly()
        {
            int id = StoreReceived(Address, "Order", "order.csv", "A,B\r\n1,2\r\n");
            MessageController controller = new MessageController();
            // The inbox link asks for the inbox statuses, the outbox link for the outbox's.
            object inbox = Invoke(controller, "GetAttachmentFile", id, "order.csv", 3, 5, 7, 10);
            // The stored bytes come back exactly as written, trailing CRLF included, when the
            // asked-for statuses include the message's own.
            Assert.Equal("A,B\r\n1,2\r\n", Encoding.ASCII.GetString((byte[])inbox));
            // The same id and name give null under the outbox statuses, because the stored message
            // does not have status 1.
            Assert.Null(Invoke(controller, "GetAttachmentFile", id, "order.csv", 1, 0, 0, 0));
        }

        [Fact]
        public void DeletingAMessageRemovesItAndItsAttachment()
        {
            int id = StoreReceived(Address, "Order", "order.csv", "A\r\n");
            MessageController controller = new MessageController();
            // The message and its attachments are separate rows, so they are deleted by two calls,
            // and each must report success.
            Assert.True(controller.DeleteSelectedRow(id));
            Assert.True(controller.DeleteAttachment(id));
            Assert.Empty(Inbox());
            Assert.Empty(MailSetup.GetAttchmentById(id).Tables[0].Rows);
        }

        [Fact]
        public void IsmExportGoesToTheOutboxWithTheFileAsAttachment()
        {
            // The name starts with "OR" and ends in .ism, with a Guid between so runs never
            // collide.
            string file = Path.Combine(Path.GetTempPath(), "OR" + Guid.NewGuid().ToString("N") + ".ism");
            File.WriteAllText(file, "SO|1|Acme\r\n");
            // Meanwhile the store-order monitor stores its orders (status 10) as inbox messages.
            WhileMessagesAreStored(10, () => Assert.True(EDI.Exports.Exports.ExportISMtoOutBox(file, "0101120000", "Sales Order list update")));

            DataRow message = Outbox().Cast<DataRow>().Single();
            Assert.Equal("Sales Order list update", message["Subject"]);
            DataRow attachment = MailSetup.GetAttchmentById(Convert.ToInt32(message["MessageID"])).Tables[0].Rows[0];
            Assert.Equal("SO|1|Acme\r\n", Encoding.ASCII.GetString((byte[])attachment["AttachFile"]));
            // The export removes the source file once it has stored the attachment.
            Assert.False(File.Exists(file));
            // A second export of the same, now missing, path must return false and not store
            // another message.
            Assert.False(EDI.Exports.Exports.ExportISMtoOutBox(file, "0101120000", "Sales Order list update"));
        }

        [Fact]
        public void SendReceiveFetchesTheStoreOrdersOfANewOSCommercePartner()
        {
            // An osCommerce store with an order of a minute ago, and its trading partner as the
            // trading partner dialog adds it: never fetched, so no LastUpdatedDate.
            string store = m_Db.Database + "_store";
            // A separate store database, named after the fixture's database, holds the three order
            // tables that the fetch reads.
            Fixtures.MariaDb.ServerCommand("CREATE DATABASE `" + store + "`");
            foreach (string sql in new[] {
                "CREATE TABLE `{0}`.orders (orders_id INT, delivery_name TEXT, delivery_street_address TEXT, delivery_suburb TEXT, delivery_city TEXT, delivery_postcode TEXT, delivery_state TEXT, delivery_country TEXT, customers_telephone TEXT, payment_method TEXT, date_purchased DATETIME, currency TEXT, customers_email_address TEXT)",
                "CREATE TABLE `{0}`.orders_products (orders_id INT, products_model TEXT, products_name TEXT, final_price DECIMAL(15,4), products_tax DECIMAL(7,4), products_price DECIMAL(15,4), products_quantity INT)",
                "CREATE TABLE `{0}`.orders_total (orders_id INT, title TEXT, value DECIMAL(15,4), class TEXT)",
                "INSERT INTO `{0}`.orders VALUES (7, 'Ann Lee', '1 High St', '', 'Sydney', '2000', 'NSW', 'Australia', '0299990000', 'Cash', NOW() - INTERVAL 1 MINUTE, 'AUD', 'ann@example.com')",
                "INSERT INTO `{0}`.orders_products VALUES (7, 'W-1', 'Widget', 10, 0, 10, 2)",
                "INSERT INTO `{0}`.orders_total VALUES (7, 'Total:', 20, 'ot_total')" })
                Fixtures.MariaDb.ServerCommand(string.Format(sql, store));
            // The partner row carries the database login, the server as OSCWebStoreUrl and the
            // store database as OSCDatabase, and the port goes in the eBayAuthToken column;
            // protocol id 5 marks it for the store fetch. It has no LastUpdatedDate, as the
            // comment above says.
            DBConnection.MySqlDataAcess.ExecuteNonQuery("INSERT INTO trading_partner_schema (TPName, MailProtocolID, UserName, Password, OSCWebStoreUrl, OSCDatabase, eBayAuthToken) VALUES ('Shop', 5, '"
                + Fixtures.MariaDb.User + "', '" + Fixtures.MariaDb.Password + "', '" + Fixtures.MariaDb.Server + "', '" + store + "', '" + Fixtures.MariaDb.Port + "')");
            SaveMailSetup();
            // Send/Receive asks for the default item settings of the open company file, kept
            // beside the program.
            string settingsFile = Path.Combine(Application.StartupPath, "Settings.xml");
            // Settings.xml beside the program is overwritten by accounts.save(), so its text is
            // kept and written back in the finally block.
            string settings = File.ReadAllText(settingsFile);
            DefaultAccountSettings accounts = new DefaultAccountSettings();
            accounts.File = CommonUtilities.GetInstance().CompanyFile;
            accounts.Type = "Service";
            accounts.save();
            Fixtures.MainWindow main = new Fixtures.MainWindow();
            global::TransactionImporter.TransactionImporter window = main.Window;
            // DoEvents lets the main window run its pending load messages before its handlers are
            // called.
            Application.DoEvents();
            try
            {
                // strConnectedSoftware is a private field; it is set so Send/Receive takes the
                // path that fetches store orders.
                typeof(global::TransactionImporter.TransactionImporter).GetField("strConnectedSoftware", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(window, "QuickBooks");
                using (new Fixtures.DialogCloser())
                    Invoke(window, "radMenuItemSendReceive_Click", null, EventArgs.Empty);
                // The progress window fetches in the background.
                object subject = null;
                // The fetch runs in the background, so the subject is polled up to 50 times, 200
                // ms apart, and the loop ends at the first message stored with protocol 5.
                for (int i = 0; i < 50 && subject == null; i++)
                {
                    Thread.Sleep(200);
                    subject = DBConnection.MySqlDataAcess.ExecuteScaler("SELECT Subject FROM message_schema WHERE MailProtocolID = 5");
                }
                // The expected subject pairs "Order" with the orders_id 7 inserted above.
                Assert.Equal("Order 7", subject);
            }
            finally
            {
                // Disposing the window first ends its use of the store before the store database
                // is dropped.
                main.Dispose();
                File.WriteAllText(settingsFile, settings);
                Fixtures.MariaDb.ServerCommand("DROP DATABASE `" + store + "`");
            }
        }

        [Fact]
        public void InboxMenuAddsAStoreOrderToQuickBooks()
        {
            // An osCommerce order as Send/Receive stores it, its delivery name's space quoted-printable
            // encoded, and the default item settings of the company file the Connect button opens.
            int id = StoreReceived("Shop", "Order 501", "order.txt", StoreOrderTests.OSCommerceOrder().Replace("Jane Doe", "Jane=20Doe"));
            // Protocol 5 makes the inbox treat the row as a store order, as the fetch test stores
            // it.
            DBConnection.MySqlDataAcess.ExecuteNonQuery("UPDATE message_schema SET MailProtocolID = 5 WHERE MessageID = " + id);
            // Marks the EDI database as present before the main window is built.
            DBConnection.MySqlDataAcess.StoreEDIRegistry(true);
            string company = Path.Combine(Path.GetTempPath(), "edi-" + Guid.NewGuid().ToString("N") + ".qbw");
            string settingsFile = Path.Combine(Application.StartupPath, "Settings.xml");
            string settings = File.ReadAllText(settingsFile);
            string openFile = Environment.GetEnvironmentVariable("QB_COMPANY_FILE");
            // QB_COMPANY_FILE names the company file that the Connect button opens; the old value
            // is kept and restored in the finally block.
            Environment.SetEnvironmentVariable("QB_COMPANY_FILE", company);
            DefaultAccountSettings accounts = new DefaultAccountSettings();
            accounts.File = company;
            accounts.Type = "Service";
            accounts.save();
            try
            {
                using (Fixtures.MainWindow main = new Fixtures.MainWindow())
                using (new Fixtures.DialogCloser())
                {
                    Fixtures.MainWindow.ShowTab(main.Window, "tabPageConnection");
                    Control<Button>(main.Window, "buttonQuickBooksConnect").PerformClick();
                    Fixtures.MainWindow.ShowTab(main.Window, "tabPageEDI");
                    // The user right-clicks the order in the inbox and picks the transaction type.
                    DataGridView grid = Control<DataGridView>(main.Window, "radGridViewEDI");
                    grid.Rows[0].Selected = true;
                    // The right-click handler builds the grid's context menu, so it runs before
                    // the menu's items are searched.
                    Invoke(main.Window, "radGridViewEDI_MouseClick", grid, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
                    ContextMenuStrip menu = grid.ContextMenuStrip;
                    // Single() fails if the menu lacks "Sales Receipt" or lists it twice.
                    ToolStripItem salesReceipt = menu.Items.Cast<ToolStripItem>().Single(item => item.Text == "Sales Receipt");
                    Invoke(main.Window, "contextMenuStripAddTo_ItemClicked", menu, new ToolStripItemClickedEventArgs(salesReceipt));
                    // The company file must then hold exactly one sales receipt with reference
                    // number 501, taken from the order.
                    Assert.Equal(1, CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("SalesReceipt", "501", company).Count);
                }
                // After the import, the inbox row's status name reads Processed.
                Assert.Equal("Processed", Inbox()[0]["Name"]);
                System.Xml.XmlDocument stored = new System.Xml.XmlDocument();
                // The company file here is an XML document; its stored ship address line shows
                // "=20" decoded to a space.
                stored.Load(company);
                Assert.Equal("Jane Doe", stored.SelectSingleNode("//SalesReceiptRet/ShipAddress/Addr1").InnerText);
            }
            finally
            {
                Environment.SetEnvironmentVariable("QB_COMPANY_FILE", openFile);
                File.WriteAllText(settingsFile, settings);
                File.Delete(company);
            }
        }

        [Fact]
        public void AnIsmItemReceiptThatQuickBooksCannotOpenLeavesItsMessageFailed()
        {
            int id = StoreReceived("Shop", "Receipt R-1", "receipt.ism", "HD|0101|TP");
            string openFile = Environment.GetEnvironmentVariable("QB_COMPANY_FILE");
            // The inbound flag is shared state on the CommonUtilities instance, so its value is
            // saved and put back in the finally block.
            bool inbound = CommonUtilities.GetInstance().IsInboundFlag;
            // A company file in a folder that does not exist: the session cannot begin.
            Environment.SetEnvironmentVariable("QB_COMPANY_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "company.qbw"));
            CommonUtilities.GetInstance().IsInboundFlag = true;
            try
            {
                // The connection opens with an empty application id, and Parse then fails to begin
                // a session on the company file in the missing folder.
                CommonUtilities.GetInstance().QBRequestProcessor.OpenConnection2(string.Empty, "tests", Interop.QBXMLRP2.QBXMLRPConnectionType.localQBD);
                new Streams.ItemReceiptAddRq(id).Parse("HD|0101|TP\nTP|R-1||V-1|2024-03-01|WIDGET|2");
            }
            finally
            {
                Environment.SetEnvironmentVariable("QB_COMPANY_FILE", openFile);
                CommonUtilities.GetInstance().IsInboundFlag = inbound;
            }
            // Parse must leave the stored message with status 7, read back as text.
            Assert.Equal("7", Convert.ToString(DBConnection.MySqlDataAcess.ExecuteScaler("SELECT Status FROM message_schema WHERE MessageID = " + id)));
        }

        [Fact]
        public void OutboxAndSentItemsListTheirMessagesAndRefreshKeepsTheFolder()
        {
            SaveMailSetup();
            DBConnection.MySqlDataAcess.StoreEDIRegistry(true);
            using (Fixtures.MainWindow main = new Fixtures.MainWindow())
            {
                Fixtures.MainWindow.ShowTab(main.Window, "tabPageEDI");
                // The To box and the two subjects are typed on the EDI tab's own compose controls,
                // so the form's draft and send paths are used.
                Control<TextBox>(main.Window, "radTextBoxTo").Text = Address;
                using (new Fixtures.DialogCloser())
                {
                    Control<TextBox>(main.Window, "radTextBoxSubject").Text = "Draft";
                    Control<Button>(main.Window, "radButtonSaveDraft").PerformClick();
                    Control<TextBox>(main.Window, "radTextBoxSubject").Text = "Sent";
                    Control<Button>(main.Window, "radButtonSend").PerformClick();
                }
                DataGridView grid = Control<DataGridView>(main.Window, "radGridViewEDI");
                ToolStripItemCollection folders = Control<ToolStrip>(main.Window, "toolStripEDI").Items;
                // Refresh sits on the menu bar and is looked up by item name through the
                // ToolStripItemCollection's string indexer.
                ToolStripItem refresh = Control<ToolStrip>(main.Window, "radMenuEDI").Items["radMenuItemRefresh"];
                // Each folder lists its message, and Refresh reloads the folder shown.
                foreach (string[] folder in new[] { new[] { "outboxToolStripMenuItem", "Outbox", "Draft" }, new[] { "sentItemsToolStripMenuItem", "SentItems", "Sent" } })
                {
                    // Choosing the folder and then refreshing must list the same single message,
                    // so Refresh reloads the folder on show and does not fall back to another.
                    folders[folder[0]].PerformClick();
                    refresh.PerformClick();
                    Assert.Equal(new object[] { folder[1], "1 Item", folder[2] }, new[] {
                        Control<Label>(main.Window, "labelFolderType").Text, Control<Label>(main.Window, "labelMailCount").Text, grid.Rows[0].Cells["Subject"].Value });
                }
            }
            // The message sent from the main window reaches the mailbox.
            Assert.Equal(1, WaitForMail(1));
        }

        [Fact]
        public void InboxMenuImportAfterADeleteFollowsTheUntickedAutoNumbering()
        {
            // Two osCommerce orders as Send/Receive stores them; one is deleted, the other imported.
            int[] ids = { StoreReceived("Shop", "Order 500", "order.txt", StoreOrderTests.OSCommerceOrder()), StoreReceived("Shop", "Order 501", "order.txt", StoreOrderTests.OSCommerceOrder()) };
            // Both orders carry the same content, so only their ids and subjects tell them apart.
            DBConnection.MySqlDataAcess.ExecuteNonQuery("UPDATE message_schema SET MailProtocolID = 5 WHERE MessageID IN (" + ids[0] + ", " + ids[1] + ")");
            DBConnection.MySqlDataAcess.StoreEDIRegistry(true);
            string company = Path.Combine(Path.GetTempPath(), "edi-" + Guid.NewGuid().ToString("N") + ".qbw");
            string settingsFile = Path.Combine(Application.StartupPath, "Settings.xml");
            string settings = File.ReadAllText(settingsFile);
            string openFile = Environment.GetEnvironmentVariable("QB_COMPANY_FILE");
            Environment.SetEnvironmentVariable("QB_COMPANY_FILE", company);
            DefaultAccountSettings accounts = new DefaultAccountSettings();
            accounts.File = company;
            accounts.Type = "Service";
            accounts.save();
            try
            {
                using (Fixtures.MainWindow main = new Fixtures.MainWindow())
                using (new Fixtures.DialogCloser())
                {
                    Fixtures.MainWindow.ShowTab(main.Window, "tabPageConnection");
                    Control<Button>(main.Window, "buttonQuickBooksConnect").PerformClick();
                    Fixtures.MainWindow.ShowTab(main.Window, "tabPageEDI");
                    DataGridView grid = Control<DataGridView>(main.Window, "radGridViewEDI");
                    CheckBox autoNumbering = Control<CheckBox>(main.Window, "checkBoxAutoNumbering");
                    // Clears any selection, selects the one row with the subject, builds the
                    // context menu and clicks the item named. Single() throws if the row or the
                    // item is not unique.
                    Action<string, string> pick = (subject, item) =>
                    {
                        grid.ClearSelection();
                        grid.Rows.Cast<DataGridViewRow>().Single(row => row.Cells["Subject"].Value.ToString() == subject).Selected = true;
                        Invoke(main.Window, "radGridViewEDI_MouseClick", grid, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
                        ToolStripItem menuItem = grid.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(entry => entry.Text == item);
                        Invoke(main.Window, "contextMenuStripAddTo_ItemClicked", grid.ContextMenuStrip, new ToolStripItemClickedEventArgs(menuItem));
                    };
                    // Deleted with auto numbering ticked, then the other order added with it unticked:
                    // the order keeps its own number.
                    autoNumbering.Checked = true;
                    pick("Order 500", "Delete Message");
                    autoNumbering.Checked = false;
                    pick("Order 501", "Sales Receipt");
                    // With numbering unticked, the receipt keeps the order's own number 501 even
                    // though order 500 was deleted first.
                    Assert.Equal(1, CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("SalesReceipt", "501", company).Count);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("QB_COMPANY_FILE", openFile);
                File.WriteAllText(settingsFile, settings);
                File.Delete(company);
            }
        }

        [Fact]
        public void AnInventoryAdjustmentThatCannotBeParsedLeavesItsMessageFailed()
        {
            // An SA line whose date is not in the yyyyMMddHHmmss form the adjustment dialog reads.
            string attachment = "HD|0101|SA\nSA|2024-03-01|WIDGET|+|2|Count";
            int id = StoreReceived("Shop", "Adjustment", "adjust.txt", attachment);
            using (ExportTests.ExportCompany company = new ExportTests.ExportCompany())
            {
                // The account is created in the company first, so the dialog's account list offers
                // "Stock".
                ExportTests.ExportCompany.Send(company.File, "<AccountAddRq><AccountAdd><Name>Stock</Name><AccountType>OtherCurrentAsset</AccountType></AccountAdd></AccountAddRq>");
                InventoryAdjustmentAccount dialog = new InventoryAdjustmentAccount(company.File, attachment, id);
                dialog.Show();
                Control<ComboBox>(dialog, "comboBoxAccountRef").SelectedItem = "Stock";
                using (Fixtures.DialogCloser closer = new Fixtures.DialogCloser())
                {
                    Control<Button>(dialog, "buttonOk").PerformClick();
                    // The closer records every dialog's text; exactly this one error must appear,
                    // and no other.
                    Assert.Equal(new[] { "Error in parsing SP stream in the attachment" }, closer.Texts);
                }
            }
            // The failed parse leaves the message with status 7.
            Assert.Equal("7", Convert.ToString(DBConnection.MySqlDataAcess.ExecuteScaler("SELECT Status FROM message_schema WHERE MessageID = " + id)));
        }

        [Fact]
        public void TheSharedSessionStillWorksAfterTheAdjustmentDialogLoads()
        {
            using (ExportTests.ExportCompany company = new ExportTests.ExportCompany())
            {
                // The main window's session on the company file, then the dialog's account list.
                CommonUtilities common = CommonUtilities.GetInstance();
                // The ticket is stored on the shared CommonUtilities instance, as the main window
                // holds it.
                common.QBSessionTicket = common.QBRequestProcessor.BeginSession(company.File, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                // The dialog is built on the same company file with message id 0, shown, and
                // disposed, loading its account list through the shared processor.
                using (InventoryAdjustmentAccount dialog = new InventoryAdjustmentAccount(company.File, "HD|0101|SA", 0))
                    dialog.Show();
                string response = common.QBRequestProcessor.ProcessRequest(common.QBSessionTicket, "<?xml version=\"1.0\"?><?qbxml version=\"13.0\"?><QBXML><QBXMLMsgsRq onError=\"stopOnError\"><AccountQueryRq requestID=\"1\" /></QBXMLMsgsRq></QBXML>");
                common.QBRequestProcessor.EndSession(common.QBSessionTicket);
                // statusCode 0 on the query shows that the ticket begun before the dialog still
                // works after it has closed.
                Assert.Contains("<AccountQueryRs requestID=\"1\" statusCode=\"0\"", response);
            }
        }

        [Fact]
        public void InboxRulePassImportsTheMatchingAttachmentOfAMessageWithTwo()
        {
            // A received message whose first attachment is the invoice sheet and whose second is a note.
            // The invoice number carries a letter above 127.
            string name = "edi-" + Guid.NewGuid().ToString("N");
            // The mapping's name is new for each run; it ties the rule below to the columns
            // Customer, Ref and Item of the CSV.
            UserMappings mapping = new UserMappings();
            mapping.Name = name;
            mapping.ImType = ImportType.Invoice.ToString();
            mapping.MappingType = "QuickBooks";
            mapping.Mappings["CustomerRefFullName"] = "Customer";
            mapping.Mappings["InvoiceRefNumber"] = "Ref";
            mapping.Mappings["ItemRefFullName"] = "Item";
            EDI.Message.Message message = new EDI.Message.Message();
            message.MessageDate = DateTime.Now;
            message.ArchiveDate = DateTime.Now;
            message.FromAddress = "Shop";
            message.ToAddress = Address;
            message.RefMessageId = "1";
            message.Subject = "Invoices";
            message.Body = string.Empty;
            message.Status = ((int)PROCESS_STATUS.READ).ToString();
            MessageController controller = new MessageController();
            Assert.True(controller.SaveMessage(message));
            foreach (string[] file in new[] { new[] { "invoice.csv", "Customer,Ref,Item\r\nAcme,INV-\u00fc7,Consulting\r\n" }, new[] { "note.txt", "Thanks\r\n" } })
            {
                MailAttachment attachment = new MailAttachment();
                // Both attachments take the highest message id, the message saved just above.
                attachment.MessageID = controller.GetMaxMessageId();
                attachment.AttachName = file[0];
                attachment.AttachFile = Path.GetTempFileName();
                File.WriteAllText(attachment.AttachFile, file[1]);
                attachment.Status = message.Status;
                message.MailAttachment.Add(attachment);
            }
            Assert.True(controller.SaveAttachment(message));
            // SQ043 inserts a rule matching attachments that contain ".csv", importing them as
            // Invoice with the mapping above. Only invoice.csv matches, so note.txt must not be
            // imported.
            DBConnection.MySqlDataAcess.ExecuteNonQuery(string.Format(SQLQueries.Queries.SQ043, "Invoices", string.Empty, string.Empty, string.Empty, string.Empty, ".csv", "Invoice", name, "Processed", "Failed", "Active", 0, 0));
            DBConnection.MySqlDataAcess.StoreEDIRegistry(true);
            string company = Path.Combine(Path.GetTempPath(), "edi-" + Guid.NewGuid().ToString("N") + ".qbw");
            string settingsFile = Path.Combine(Application.StartupPath, "Settings.xml");
            string settings = File.ReadAllText(settingsFile);
            string openFile = Environment.GetEnvironmentVariable("QB_COMPANY_FILE");
            Environment.SetEnvironmentVariable("QB_COMPANY_FILE", company);
            try
            {
                // Mappings are saved for the connected software, which is set first, inside the
                // try so the finally still restores the environment if the save fails.
                Mappings.GetInstance().ConnectedSoft = "QuickBooks";
                mapping.Save();
                DefaultAccountSettings accounts = new DefaultAccountSettings();
                accounts.File = company;
                accounts.Type = "Service";
                // An income account is set as well as the item type, since invoice lines need one.
                accounts.IncomeAccount = "Sales";
                accounts.save();
                using (Fixtures.MainWindow main = new Fixtures.MainWindow())
                using (new Fixtures.DialogCloser())
                {
                    Fixtures.MainWindow.ShowTab(main.Window, "tabPageConnection");
                    Control<Button>(main.Window, "buttonQuickBooksConnect").PerformClick();
                    // Opening the inbox passes its unread messages through the rules.
                    Fixtures.MainWindow.ShowTab(main.Window, "tabPageEDI");
                    // The inbox handler is called directly; opening the inbox runs its unread
                    // messages through the rules, as the comment above says.
                    Invoke(main.Window, "inboxToolStripMenuItem_Click", null, EventArgs.Empty);
                    // Exactly one invoice with that reference must exist, which shows the
                    // non-ASCII letter survived the import.
                    Assert.Equal(1, CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("Invoice", "INV-\u00fc7", company).Count);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("QB_COMPANY_FILE", openFile);
                File.WriteAllText(settingsFile, settings);
                File.Delete(company);
            }
        }

        #endregion

        #region Rules and error paths

        [Fact]
        public void RuleConditionsMatchTheTradingPartnerSubjectAndAttachment()
        {
            // The partner's e-mail is the test address; its id is read back to be passed as the
            // rule's partner condition.
            DBConnection.MySqlDataAcess.ExecuteNonQuery("INSERT INTO trading_partner_schema (TPName, MailProtocolID, EmailID) VALUES ('Acme', 1, '" + Address + "')");
            string partner = DBConnection.MySqlDataAcess.ExecuteScaler("SELECT TradingPartnerID FROM trading_partner_schema").ToString();
            EDI.Message.Message message = new EDI.Message.Message();
            // The address is uppercased and wrapped in a display form, so the partner check must
            // find the address inside the brackets without regard to case.
            message.FromAddress = "ediuser [" + Address.ToUpper() + "]";
            message.Subject = "Order 42";
            MailAttachment attachment = new MailAttachment();
            attachment.AttachName = "ORDERS.CSV";

            // An empty partner id matches any sender.
            Assert.True(message.IsTradingPartner(partner, "r") && message.IsTradingPartner(string.Empty, "r"));
            // Subject match and attachment match ignore case; ".csv" matches "ORDERS.CSV".
            Assert.True(message.IsSubjectMatch("order", "r") && message.IsSubjectEqual("Order 42", "r") && attachment.IsAttachmentMatch(".csv", "r"));
            // Subject equality compares case: "order 42" does not equal "Order 42".
            Assert.False(message.IsSubjectEqual("order 42", "r"));
            message.FromAddress = "other [other@edi.test]";
            Assert.False(message.IsTradingPartner(partner, "r"));
        }

        [Fact]
        public void Pop3RefusesAWrongPassword()
        {
            Pop3MailClient client = new Pop3MailClient(MailHost, 110, false, MailUser, "wrong");
            // The wrong password makes Connect throw Pop3Exception, not return.
            Assert.Throws<EDI.Message.Pop3Exception>(() => client.Connect());
        }

        [Fact]
        public void SendingWithoutMailSetupIsRefused()
        {
            SendMessage message = new SendMessage(0);
            message.textBoxTo.Text = Address;
            // No mail setup has been saved in this test's database, so Send throws
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => new Outlook().Send(message));
        }

        #endregion
    }
}

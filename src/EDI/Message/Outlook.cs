/*
 * Moves mail between a POP3/SMTP account and the application's message store.
 * POP3ConnectionDetails loads the server, port, credentials and SSL flag from the first mail-setup
 * row into fields that every later connection and the SMTP credentials reuse, so it (or the
 * Username and Password setters) must run first. Incoming mail is read by opening a client with
 * Connect, calling Save for each index and closing with Disconnect. Save parses the raw text with
 * POP3Message, stores the message and its attachments, then deletes it from the server. Outgoing
 * mail is built by Create from a form or a data row, sent over SMTP and then marked sent; drafts
 * and the inbox, outbox and sent lists go through MessageController.
 */
using System;
using System.IO;
using System.Configuration;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data;
using System.Net.Mail;
using System.Text.RegularExpressions;
using BriveVel;
using MySql.Data.MySqlClient;

namespace EDI.Message
{
    /// <summary>
    /// Provides the utilities for various operations performed in mail processing module
    /// </summary>
    public class Outlook
    {
        /// <summary>
        /// Expected first token of a successful POP3 reply; GetMessageCount compares it exactly.
        /// </summary>
        private const string OK = "+OK";
        /// <summary>
        /// Connection settings filled by POP3ConnectionDetails; m_username and m_password can also
        /// be set through the write-only properties, and both Send overloads reuse them as SMTP
        /// credentials.
        /// </summary>
        private string m_popServer;
        private int m_port;
        private string m_username;
        private string m_password;
        private bool m_isSSL;
        private string m_Connected;

        /// <summary>
        /// Constructor class for Outlook class with no paramter.
        /// </summary>
        public Outlook()
        { }

        /// <summary>
        /// This constructor contains the use of software we are connecting from.
        /// </summary>
        /// <param name="connectedSoftware"></param>
        public Outlook(string connectedSoftware)
        {
            m_Connected = connectedSoftware;
        }
        /// <summary>
        /// Write only property for the class to set the password
        /// </summary>
        public string Password
        {
            set { m_password = value; }
        }

        /// <summary>
        /// Write only property for the class to set the username
        /// </summary>
        public string Username
        {
            set { m_username = value; }
        }

        /// <summary>
        /// Gets all the details for the pop server from database so that the server can be connected.
        /// </summary>
        internal void POP3ConnectionDetails()
        {
            using (DataSet ds = MailSettings.MailSetup.GetMailSetupDetails())
            {
                // With a null set or no rows the fields keep their previous values and no error is
                // raised.
                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    // Settings are read by column position from row 0 of the first table: 5 host,
                    // 2 port, 7 user name, 9 password, 4 SSL flag.
                    m_popServer = ds.Tables[0].Rows[0].ItemArray[5].ToString();
                    m_port = Convert.ToInt32(ds.Tables[0].Rows[0].ItemArray[2]);
                    m_username = ds.Tables[0].Rows[0].ItemArray[7].ToString();
                    m_password = ds.Tables[0].Rows[0].ItemArray[9].ToString();
                    m_isSSL = Convert.ToBoolean(ds.Tables[0].Rows[0].ItemArray[4]);
                    // The check runs after all fields are assigned, so an empty password still
                    // leaves the other settings in place when the exception is thrown.
                    if (m_password == String.Empty)
                    {
                        throw new System.ArgumentNullException("Password empty");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the number of messages in the pop server.
        /// </summary>
        /// <returns></returns>
        internal int GetMessageCount()
        {
            // A separate connection is opened and closed just for the count.
            Pop3MailClient client = new Pop3MailClient(m_popServer, m_port, m_isSSL, m_username, m_password);
            try
            {
                client.Connect();
            }
            catch
            { }
            string[] messagecount = client.GetMessageCount().Split(' ');
            try
            {
                client.Disconnect();
            }
            catch
            { }
            // The reply is split on single spaces and counted only if it has exactly three tokens
            // starting with +OK; for "+OK 3 1200" the result is 3, and any other shape, such as an
            // error reply, gives 0.
            if (messagecount.Length == 3 && messagecount[0] == OK)
            {
                return Convert.ToInt32(messagecount[1]);
            }
            return 0;
        }

        /// <summary>
        /// Connects the client to the server and fetches the message at the valid index
        /// </summary>
        /// <param name="messageNo">index to fetch the message</param>
        /// <returns></returns>
        internal POP3Message FetchFromServer(int messageNo)
        {
            // Opens and closes its own connection for one message; unlike Save it neither stores
            // nor deletes anything on the server.
            Pop3MailClient client = new Pop3MailClient(m_popServer, m_port, m_isSSL, m_username, m_password);
            client.Connect();
            
                String retVal;
                client.GetRawEmail(messageNo, out retVal);
                POP3Message message = new POP3Message(retVal);
                // The client is disconnected only after the raw text has been read and parsed; if
                // either step throws, Disconnect is not reached.
                client.Disconnect();
                return message;
        }
        /// <summary>
        /// Connects to the server.
        /// </summary>
        /// <returns></returns>
        internal Pop3MailClient Connect()
        {
            // The returned client stays connected; callers pass it to Save for each message and
            // end with Disconnect.
            Pop3MailClient client = new Pop3MailClient(m_popServer, m_port, m_isSSL, m_username, m_password);
            client.Connect();
            return client;
        }

        /// <summary>
        /// Saves the message downloaded from pop server in database.
        /// </summary>
        /// <param name="pop3MailClient">connected client</param>
        /// <param name="index">index of message position</param>
        internal void Save(Pop3MailClient pop3MailClient, int index)
        {
            // Expects a client already connected by Connect; index is the message position on the
            // server.
            MessageController controller = new MessageController();
            String retVal = string.Empty;
            pop3MailClient.GetRawEmail(index, out retVal);
            POP3Message message = new POP3Message(retVal);
            Message formMessage = new Message();
            formMessage.MessageDate = message.GetMessageDate();
            formMessage.ArchiveDate = DateTime.Now;
            formMessage.FromAddress = message.GetFromAddress();
            formMessage.ToAddress = message.GetToAddress();
            formMessage.Cc = message.GetCcAddress();
            formMessage.RefMessageId = "1";
            formMessage.Subject = message.GetSubject();
            formMessage.Body = message.GetBody();
            // Received mail is stored with READ status; each attachment below gets the same
            // status.
            formMessage.Status = ((int)PROCESS_STATUS.READ).ToString();
            formMessage.ReadFlag = 0;
            // The message row is saved before any attachment because the attachments carry the id
            // that this save assigns.
            controller.SaveMessage(formMessage);
            List<string> attachmentNames = message.GetAttachmentName();
            List<string> attachments = message.GetAttachment();
            // Attachments are written only when both lists were parsed and have equal length,
            // since names and contents are paired by index; if either is null or the counts
            // differ, the message is kept without attachments.
            if (attachmentNames != null && attachments != null)
            {
                if (attachmentNames.Count == attachments.Count)
                {
                    // Files go to the Recieve folder under the configured logs path, which
                    // GetDirectory creates if absent.
                    string attachmentPath = GetDirectory("\\Recieve");
                    // The id of the row saved just above.
                    int messageId = formMessage.MessageID;
                    for (int counter = 0; counter < attachmentNames.Count; counter++)
                    {
                        // A part without a name is not stored.
                        if (attachmentNames[counter] == String.Empty)
                            continue;
                        MailAttachment mailAttachment = new MailAttachment();
                        mailAttachment.MessageID = messageId;
                        mailAttachment.AttachName = attachmentNames[counter];
                        // GetAttachmentWritePath keeps only the file-name part and throws for
                        // names that would leave the folder; such an exception stops Save before
                        // the message is deleted from the server.
                        string fileWritePath = GetAttachmentWritePath(attachmentPath, attachmentNames[counter]);
                        // The content was decoded with Encoding.Default, so it is turned back into
                        // bytes with the same encoding when written.
                        File.WriteAllBytes(fileWritePath, System.Text.Encoding.Default.GetBytes(attachments[counter]));
                        mailAttachment.AttachFile = fileWritePath;
                        mailAttachment.Status = ( (int)PROCESS_STATUS.READ).ToString();
                        formMessage.MailAttachment.Add(mailAttachment);
                    }
                    // All attachment rows for the message are stored in one call after the loop.
                    controller.SaveAttachment(formMessage);
                }
            }
            // Deletion is the last step, so a message whose parsing, saving or file writing throws
            // is left on the server.
            pop3MailClient.DeleteEmail(index);
        }

        /// <summary>
        /// Disconnects the client from server.
        /// </summary>
        /// <param name="pop3MailClient">connected client</param>
        internal void Disconnect(Pop3MailClient pop3MailClient)
        {
            pop3MailClient.Disconnect();
        }

        /// <summary>
        /// Saves draft to database
        /// </summary>
        /// <param name="sendMessage"></param>
        /// <returns></returns>
        internal bool SaveDraft(SendMessage sendMessage)
        {
            // Copies the form fields into a Message with DRAFT status.
            Message mailMessage = new Message();
            mailMessage.MessageID = sendMessage.MessageId;
            mailMessage.MessageDate = sendMessage.MessageDate;
            mailMessage.ArchiveDate = DateTime.Now;
            mailMessage.ToAddress = sendMessage.textBoxTo.Text;
            mailMessage.Cc = sendMessage.textBoxCc.Text;
            mailMessage.FromAddress = " ";
            mailMessage.RefMessageId = sendMessage.RefMessageId;
            mailMessage.Subject = sendMessage.textBoxSubject.Text;
            mailMessage.Body = sendMessage.richTextBoxBody.Text;
            mailMessage.Status = ((int)PROCESS_STATUS.DRAFT).ToString();
            // A MessageId of 0 marks a draft not yet stored: it is inserted and the new id is
            // written back to the form, so the next save of the same form updates that row instead
            // of inserting another.
            if (sendMessage.MessageId == 0)
            {
                bool saved = new MessageController().SaveMessage(mailMessage);
                // The draft takes the id of its own new row.
                sendMessage.MessageId = mailMessage.MessageID;
                return saved;
            }
            else
            {
                return (new MessageController().UpdateMessage(mailMessage));
            }
        }

        /// <summary>
        /// Validation function for email addresses. 
        /// Sees if each email addresses supplied in the comma seperated to, cc and bcc lists are valid.
        /// </summary>
        /// <param name="emailAddresess"></param>
        /// <returns></returns>
        internal bool CheckEmailAddresses(string emailAddresess)
        {
            // Every entry must pass CommonUtilities.IsEmail, and one failure makes the whole list
            // invalid; a list that splits into no entries returns true.
            string[] mailAddresess = GetMailAddresses(emailAddresess);
            foreach (string address in mailAddresess)
            {
                if (!CommonUtilities.IsEmail(address.Trim()))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Splits the semicolon, comma or space seperated address list into single email addresses.
        /// </summary>
        /// <param name="emailAddresess"></param>
        /// <returns></returns>
        internal string[] GetMailAddresses(string emailAddresess)
        {
            string[] mailAddresess = null;
            while (emailAddresess.Contains("\""))
            {
                emailAddresess = emailAddresess.Remove(emailAddresess.IndexOf('\"'), emailAddresess.IndexOf('\"', emailAddresess.IndexOf('\"') + 1) - emailAddresess.IndexOf('\"') + 1).Replace(',', ' ');
            }

            // The separator is chosen by priority: semicolon if present, else comma, else space.
            // Angle brackets become spaces in every case, tabs only in the first two.
            if (emailAddresess.Contains(";"))
            {
            mailAddresess = Regex.Split(emailAddresess.Replace('<', ' ').Replace('>', ' ').Replace('\t', ' '), ";");
            }
            else if (emailAddresess.Contains(","))
            {
                mailAddresess = Regex.Split(emailAddresess.Replace('<', ' ').Replace('>', ' ').Replace('\t', ' '), ",");
            }
            else
            {
                mailAddresess = Regex.Split(emailAddresess.Replace('<', ' ').Replace('>', ' ').Trim(), " ");
            }
            for (int i = 0; i < mailAddresess.Length; i++)
            {
                string address = mailAddresess[i];
                if (address.Contains(","))
                {
                    address = address.Substring(address.LastIndexOf(',') + 1, address.Length - address.LastIndexOf(',') - 1).Trim();
                }
                mailAddresess[i] = address.Trim();
            }
            // Empty entries, such as those from repeated spaces or a trailing separator, are
            // dropped.
            mailAddresess = Array.FindAll(mailAddresess, delegate(string entry) { return entry.Length > 0; });
            return mailAddresess;
        }

        /// <summary>
        /// Gets attachments from database and writes them to the send path.
        /// </summary>
        /// <param name="mailMessage"></param>
        /// <param name="messageId"></param>
        internal void GetAttachments(ref MailMessage mailMessage, int messageId)
        {
            // Reads the stored files of an outbox message; each row gives the file name in column
            // 0 and the content bytes in column 1.
            DataSet ds = new MessageController().GetAttachmentFiles(messageId, (int)PROCESS_TYPE.OUTBOX, 0, 0);
            // Files are written under the Send folder from GetDirectory, through
            // GetAttachmentWritePath.
            string attachmentPath = GetDirectory("\\Send");
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    byte[] blob = (byte[])row.ItemArray[1];
                    string fileWritePath = GetAttachmentWritePath(attachmentPath, row.ItemArray[0].ToString());
                    // An existing file at the same path is removed before the stored bytes are
                    // written.
                    if (File.Exists(fileWritePath))
                    {
                        File.Delete(fileWritePath);
                    }
                    File.WriteAllBytes(fileWritePath, blob);
                    // The Attachment refers to the written file by path; both Send overloads
                    // dispose the MailMessage after sending.
                    Attachment attactchedFile = new Attachment(fileWritePath);
                    mailMessage.Attachments.Add(attactchedFile);
                }
            }
        }

        /// <summary>
        /// Builds the write path from the folder and only the file-name part of the name, then
        /// checks the result; for "..\\x.txt" the name becomes "x.txt". Empty, "." and ".." names,
        /// and any path whose full form does not start with the full folder path plus a separator,
        /// throw ArgumentException.
        /// </summary>
        private static string GetAttachmentWritePath(string attachmentPath, string attachmentName)
        {
            string separator = Path.DirectorySeparatorChar.ToString();
            string fileName = Path.GetFileName(attachmentName);
            string fileWritePath = attachmentPath.EndsWith(separator) ? attachmentPath + fileName : attachmentPath + separator + fileName;
            // A trailing separator is trimmed and exactly one appended, so the prefix check cannot
            // match a sibling folder whose name merely begins with the same text.
            string basePath = Path.GetFullPath(attachmentPath).TrimEnd(Path.DirectorySeparatorChar) + separator;
            if (String.IsNullOrEmpty(fileName) || fileName == "." || fileName == ".." || !Path.GetFullPath(fileWritePath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid attachment name: " + attachmentName);
            }
            return fileWritePath;
        }

        /// <summary>
        /// Returns a folder for attachment files, creating it if needed. The LOGS setting is
        /// treated as relative only when it starts with a directory separator: it is then prefixed
        /// with the startup path and the argument is appended. Any other LOGS value is used
        /// unchanged, without the argument.
        /// </summary>
        internal string GetDirectory(string directory)
        {
            string appLogsPath = ConfigurationManager.AppSettings.Get("LOGS");

            if (appLogsPath.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                appLogsPath = Application.StartupPath + appLogsPath + directory;

                // Attachments file path correction
                try
                {
                    // A "Program Files" segment is redirected to the shared documents folder,
                    // chosen by whether the OS name contains "XP". With startup path "C:\\Program
                    // Files\\App", LOGS "\\Logs" and "\\Send", a non-XP system gets
                    // "C:\\Users\\Public\\Documents\\App\\Logs\\Send"; an exception here leaves
                    // the path unchanged.
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        appLogsPath = appLogsPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    }
                    else
                    {
                        appLogsPath = appLogsPath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                }
                catch
                {
                }
            }

            if (!Directory.Exists(appLogsPath))
            {
                Directory.CreateDirectory(appLogsPath);
            }
            return appLogsPath;
        }

        /// <summary>
        /// Sets the email addresses into MailAddressCollection from the string.
        /// </summary>
        /// <param name="mailAddressOf"></param>
        /// <param name="addressString"></param>
        internal void SetAddresses(MailAddressCollection mailAddressOf, string addressString)
        {
            // An empty string adds nothing. The whole list is validated before any address is
            // added, so an invalid list leaves the collection unchanged and throws
            // ArgumentException with a text looked up through MessageCodes.
            if (addressString != string.Empty)
            {
                if (CheckEmailAddresses(addressString))
                {

                    // The list is split again here because CheckEmailAddresses returns only a
                    // flag.
                    string[] tempAddress = GetMailAddresses(addressString);
                    foreach (string address in tempAddress)
                    {
                        MailAddress mAdd = new MailAddress(address.Trim());
                        mailAddressOf.Add(mAdd);
                    }
                }
                else
                {
                    throw new System.ArgumentException(MessageCodes.GetValue("ZaldaBex ER013"));
                }
            }
        }

        /// <summary>
        /// Creates the mail message object from the inputs provided.
        /// </summary>
        /// <param name="messageId"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="cc"></param>
        /// <param name="subject"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        internal MailMessage Create(int messageId, string from, string to, string cc, string subject, string body, string displayName)
        {
            // The configured sender is used as From, ReplyTo and Sender.
            MailAddress fromAddress = new MailAddress(from, displayName);
            MailMessage mailMessage = new MailMessage();
            mailMessage.Subject = subject;
            mailMessage.Body = body;
            mailMessage.From = fromAddress;
            mailMessage.ReplyTo = fromAddress;
            mailMessage.Sender = fromAddress;
            // Only the To list has square brackets turned into spaces; POP3Message stores received
            // addresses with [ ] in place of < >, and GetMailAddresses strips only angle brackets.
            SetAddresses(mailMessage.To, to.Replace("[", " ").Replace("]", " ").Trim());
            SetAddresses(mailMessage.CC, cc);
            // Stored attachments for messageId are written to disk and attached last, after both
            // address lists have passed validation.
            GetAttachments(ref mailMessage, messageId);
            return mailMessage;
        }

        /// <summary>
        /// Overloaded function which accepts sendmessage form object.
        /// </summary>
        /// <param name="sendMessage"></param>
        public bool Send(BriveVel.SendMessage sendMessage)
        {
            // Requires exactly one mail-setup row; otherwise ArgumentNullException is thrown.
            // Columns 6, 3, 7 and 8 are used as the SMTP host, port, sender display name and
            // sender address.
            using (DataSet ds = MailSettings.MailSetup.GetMailSetupDetails())
            {
                if (ds.Tables[0].Rows.Count == 1)
                {
                    String host = ds.Tables[0].Rows[0].ItemArray[6].ToString();
                    int portValue = Convert.ToInt32(ds.Tables[0].Rows[0].ItemArray[3].ToString());
                    string displayName = ds.Tables[0].Rows[0].ItemArray[7].ToString();
                    SmtpClient smtpClient = new SmtpClient(host, portValue);
                    string from = ds.Tables[0].Rows[0].ItemArray[8].ToString();
                    // Form fields are trimmed before Create validates and adds the addresses; an
                    // invalid To or Cc list throws here, before anything is stored or sent.
                    MailMessage mail = Create(sendMessage.MessageId, from, sendMessage.textBoxTo.Text.Trim(), sendMessage.textBoxCc.Text.Trim(), sendMessage.textBoxSubject.Text.Trim(), sendMessage.richTextBoxBody.Text.Trim(), displayName);
                    MessageController controller = new MessageController();
                    // The stored message is updated from the built MailMessage before the send is
                    // attempted.
                    controller.UpdateMessage(sendMessage.MessageId, mail);
                    // These are the POP3 credential fields, so POP3ConnectionDetails or the
                    // Username and Password setters must have run beforehand.
                    System.Net.NetworkCredential credentials = new System.Net.NetworkCredential(m_username, m_password);
                    smtpClient.Credentials = credentials;
                    try
                    {
                        smtpClient.Send(mail);
                    }
                    finally
                    {
                        // Disposing the message also disposes its attachments, whether or not Send
                        // throws.
                        mail.Dispose();
                    }
                    // Statuses change to SENT only after Send returns; an SMTP exception
                    // propagates and leaves them unchanged.
                    controller.ChangeMessageStatus(sendMessage.MessageId, (int)PROCESS_STATUS.SENT);
                    controller.ChangeAttachmentStatus(sendMessage.MessageId, (int)PROCESS_STATUS.SENT);
                    return true;
                }
                else
                {
                    throw new ArgumentNullException();
                }
            }
        }


        /// <summary>
        /// Send method overloading.For sending the rawdata.
        /// </summary>
        /// <param name="dataRow"></param>
        public bool Send(DataRow dataRow)
        {
            // Same flow as the form overload, with a null check on the settings set; the row
            // supplies message id, To, Cc, subject and body in columns 0 to 4.
            using (DataSet ds = MailSettings.MailSetup.GetMailSetupDetails())
            {
                if (ds != null && ds.Tables[0].Rows.Count == 1)
                {
                    string host = ds.Tables[0].Rows[0].ItemArray[6].ToString();
                    int portValue = Convert.ToInt32(ds.Tables[0].Rows[0].ItemArray[3].ToString());
                    string displayName = ds.Tables[0].Rows[0].ItemArray[7].ToString();
                    SmtpClient smtpClient = new SmtpClient(host, portValue);
                    string from = ds.Tables[0].Rows[0].ItemArray[8].ToString();
                    int messageId = Convert.ToInt32(dataRow.ItemArray[0].ToString());
                    string to = dataRow.ItemArray[1].ToString();
                    string cc = dataRow.ItemArray[2].ToString();
                    string subject = dataRow.ItemArray[3].ToString();
                    string body = dataRow.ItemArray[4].ToString();
                    // Unlike the form overload these values are not trimmed, though
                    // GetMailAddresses still trims each address.
                    MailMessage mail = Create(messageId, from, to, cc, subject, body, displayName);
                    MessageController controller = new MessageController();
                    controller.UpdateMessage(messageId, mail);
                    System.Net.NetworkCredential credentials = new System.Net.NetworkCredential(m_username, m_password);
                    smtpClient.Credentials = credentials;
                    try
                    {
                        smtpClient.Send(mail);
                    }
                    finally
                    {
                        mail.Dispose();
                    }
                    controller.ChangeMessageStatus(messageId, (int)PROCESS_STATUS.SENT);
                    controller.ChangeAttachmentStatus(messageId, (int)PROCESS_STATUS.SENT);
                    return true;
                }
                else
                {
                    throw new ArgumentNullException();
                }
            }
        }

        /// <summary>
        /// Shows the inbox to the inbox messages.
        /// </summary>
        /// <returns></returns>
        internal DataSet ShowInbox()
        {
            // Passes the inbox type and three status filters to MessageController.ShowMessages;
            // the outbox and sent lists below use the same call with other type and filter values.
            MessageController messageController = new MessageController();
            return messageController.ShowMessages((int)PROCESS_TYPE.INBOX, (int)Enums.MessageStatus.Processed, (int)Enums.MessageStatus.Failed, (int)EDI.Constant.StatusType.Processing);
        }

        /// <summary>
        /// Shows the outbox to the inbox messages.
        /// </summary>
        /// <returns></returns>
        internal DataSet ShowOutbox()
        {
            MessageController messageController = new MessageController();
            return messageController.ShowMessages((int)PROCESS_TYPE.OUTBOX, 0, 0, 0);
        }

        /// <summary>
        /// Shows the sent items to the inbox messages.
        /// </summary>
        /// <returns></returns>
        internal DataSet ShowSentItems()
        {
            MessageController messageController = new MessageController();
            return messageController.ShowMessages((int)PROCESS_TYPE.SENT, 8, 0, 0);
        }
        /// <summary>
        /// Provided for web service
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public string UpdateMail(int result)
        {
            // Returns an empty string for any result value; the argument is not read.
            return string.Empty;
        }
    }
}

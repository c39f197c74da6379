// Stand-in for Microsoft Outlook (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Outlook. See Application.
using System;
using System.Globalization;
using System.IO;
using System.Net.Mail;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// A mail item. Save writes it into Drafts; Send, there being no mail transport, writes it
    /// into the Outbox, where it stays.
    /// </summary>
    public class MailItem
    {
        private Application m_application;
        private Recipients m_recipients = new Recipients();
        private Attachments m_attachments = new Attachments();
        private string m_subject = string.Empty;
        private MAPIFolder m_saveSentMessageFolder;

        internal MailItem(Application application)
        {
            m_application = application;
        }

        /// <summary>The recipients.</summary>
        public Recipients Recipients
        {
            get { return m_recipients; }
        }

        /// <summary>The attached files.</summary>
        public Attachments Attachments
        {
            get { return m_attachments; }
        }

        /// <summary>The subject line.</summary>
        public string Subject
        {
            get { return m_subject; }
            set { m_subject = value ?? string.Empty; }
        }

        /// <summary>The folder a copy of the item goes to once it has been sent.</summary>
        public MAPIFolder SaveSentMessageFolder
        {
            get { return m_saveSentMessageFolder; }
            set { m_saveSentMessageFolder = value; }
        }

        /// <summary>Writes the item into the Drafts folder.</summary>
        public void Save()
        {
            WriteTo(m_application.DefaultFolder(OlDefaultFolders.olFolderDrafts));
        }

        /// <summary>Writes the item into the Outbox folder.</summary>
        public void Send()
        {
            WriteTo(m_application.DefaultFolder(OlDefaultFolders.olFolderOutbox));
        }

        /// <summary>Writes the item as an .eml file (MIME, attachments included) into the folder.</summary>
        private void WriteTo(MAPIFolder folder)
        {
            Directory.CreateDirectory(folder.FolderPath);
            using (MailMessage message = new MailMessage())
            {
                message.From = new MailAddress("outlook@localhost");
                foreach (string address in m_recipients.Addresses)
                {
                    message.To.Add(address);
                }
                message.Subject = m_subject;
                message.Body = string.Empty;
                foreach (string file in m_attachments.Files)
                {
                    message.Attachments.Add(new System.Net.Mail.Attachment(file));
                }
                SmtpClient writer = new SmtpClient();
                writer.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                writer.PickupDirectoryLocation = folder.FolderPath;
                writer.Send(message);
            }
        }
    }
}

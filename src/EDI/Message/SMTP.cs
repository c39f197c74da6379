/*
 * Builds a fixed test mail message and sends it through an SMTP server on port 25 with the default
 * client settings.
 */
namespace EDI.Message
{
    public class SMTP
    {
        public System.Net.Mail.MailMessage Create()
        {
            //Create the mail message
            return new System.Net.Mail.MailMessage(
                new System.Net.Mail.MailAddress("sender@mailhost.example"),
                new System.Net.Mail.MailAddress("recipient@mailhost.example"))
            {
                Subject = "Test smtp message",
                Body = "Hi test smtp message body"
            };
        }
        public void SendMail()
        {
            System.Net.Mail.SmtpClient client = new System.Net.Mail.SmtpClient("mail.mailhost.example",25);
            // Send blocks until the server accepts the message, and nothing here catches its
            // exceptions.
            client.Send(this.Create());
        }
    }
}

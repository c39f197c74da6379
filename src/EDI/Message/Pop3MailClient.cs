using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;

namespace EDI.Message
{
    /// <summary>
    /// POP3 client (RFC 1939) over a TcpClient, wrapped in an SslStream when SSL is set. It logs in
    /// with USER/PASS on Connect; deletions take effect when Disconnect sends QUIT.
    /// </summary>
    public class Pop3MailClient
    {
        #region Local Variable

        private const string OK = "+OK";
        private string m_popServer;
        private int m_port;
        private bool m_useSSL;
        private string m_username;
        private string m_password;
        private TcpClient m_client;
        private Stream m_stream;
        private StreamReader m_reader;

        #endregion

        #region Constructor

        public Pop3MailClient(string popServer, int port, bool useSSL, string username, string password)
        {
            m_popServer = popServer;
            m_port = port;
            m_useSSL = useSSL;
            m_username = username;
            m_password = password;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Opens the connection, reads the greeting and logs in. A refused command throws
        /// Pop3Exception with the server's reply.
        /// </summary>
        public void Connect()
        {
            m_client = new TcpClient(m_popServer, m_port);
            m_stream = m_client.GetStream();
            if (m_useSSL)
            {
                SslStream sslStream = new SslStream(m_stream, false);
                sslStream.AuthenticateAsClient(m_popServer);
                m_stream = sslStream;
            }
            m_reader = new StreamReader(m_stream, Encoding.Default);
            ReadResponse();
            SendCommand("USER " + m_username);
            SendCommand("PASS " + m_password);
        }

        /// <summary>
        /// Sends QUIT, which makes the server remove the messages marked for deletion, and closes
        /// the connection.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                SendCommand("QUIT");
            }
            finally
            {
                m_client.Close();
                m_client = null;
            }
        }

        /// <summary>
        /// Returns the server's STAT reply, "+OK count size".
        /// </summary>
        public string GetMessageCount()
        {
            return SendCommand("STAT");
        }

        /// <summary>
        /// Retrieves message messageNo (counted from 1) as its raw text, lines joined by CRLF.
        /// </summary>
        public bool GetRawEmail(int messageNo, out string emailText)
        {
            SendCommand("RETR " + messageNo);
            StringBuilder message = new StringBuilder();
            string line = m_reader.ReadLine();
            while (line != null && line != ".")
            {
                // A line starting with the termination octet is sent with it doubled.
                if (line.StartsWith(".."))
                {
                    line = line.Substring(1);
                }
                message.Append(line).Append("\r\n");
                line = m_reader.ReadLine();
            }
            emailText = message.ToString();
            return true;
        }

        /// <summary>
        /// Marks message messageNo for deletion.
        /// </summary>
        public bool DeleteEmail(int messageNo)
        {
            SendCommand("DELE " + messageNo);
            return true;
        }

        #endregion

        #region Private Methods

        private string SendCommand(string command)
        {
            if (m_client == null)
            {
                throw new Pop3Exception("Not connected to " + m_popServer);
            }
            byte[] bytes = Encoding.ASCII.GetBytes(command + "\r\n");
            m_stream.Write(bytes, 0, bytes.Length);
            m_stream.Flush();
            return ReadResponse();
        }

        private string ReadResponse()
        {
            string response = m_reader.ReadLine();
            if (response == null || !response.StartsWith(OK))
            {
                throw new Pop3Exception(response);
            }
            return response;
        }

        #endregion
    }
}

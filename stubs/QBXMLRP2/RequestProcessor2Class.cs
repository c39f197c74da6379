// Stand-in for QuickBooks Desktop (a host program that cannot run here) as reached through the
// qbXML Request Processor, namespace Interop.QBXMLRP2. It has no accounting rules: it keeps the
// company data as an XML file at the company-file path given to BeginSession, answers HostQueryRq
// from that file, stores each *AddRq record with a new ListID or TxnID and EditSequence, applies
// *ModRq and answers *QueryRq with the stored records (see QBXMLMessage).
// BeginSession with an empty file name opens the company file "open in QuickBooks": the file the
// environment variable QB_COMPANY_FILE names, else Company.qbw in the folder QuickBooks under the
// user's application data; that one is made as a new company when it is not there yet.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Interop.QBXMLRP2
{
    /// <summary>
    /// The request processor: one connection, any number of sessions, each on one company file.
    /// </summary>
    public class RequestProcessor2Class : RequestProcessor2
    {
        #region Private Members

        private const int E_NOT_CONNECTED = unchecked((int)0x80040408);
        private const int E_FILE_NOT_FOUND = unchecked((int)0x80040418);
        private const int E_BAD_TICKET = unchecked((int)0x80040402);

        private bool m_connected;
        private Dictionary<string, string> m_sessions = new Dictionary<string, string>();

        #endregion

        #region Methods

        /// <summary>Opens the connection to QuickBooks.</summary>
        public void OpenConnection2(string appID, string appName, QBXMLRPConnectionType connType)
        {
            lock (m_sessions)
            {
                m_connected = true;
            }
        }

        /// <summary>
        /// Begins a session on the company file qbFileName, or on the company file open in
        /// QuickBooks when it is empty, and returns the session's ticket.
        /// </summary>
        public string BeginSession(string qbFileName, QBFileMode reqFileMode)
        {
            lock (m_sessions)
            {
                if (!m_connected)
                {
                    throw new COMException("The application has not opened a connection to QuickBooks.", E_NOT_CONNECTED);
                }
                bool openInQuickBooks = string.IsNullOrEmpty(qbFileName);
                string path = openInQuickBooks ? OpenCompanyFileName() : qbFileName;
                try
                {
                    path = CompanyFile.Open(path, openInQuickBooks).Path;
                }
                catch (Exception exception)
                {
                    throw new COMException("Could not open the QuickBooks company data file \"" + path + "\": " + exception.Message, E_FILE_NOT_FOUND);
                }
                string ticket = "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";
                m_sessions.Add(ticket, path);
                return ticket;
            }
        }

        /// <summary>
        /// Processes one qbXML request message in the session of the ticket and returns the
        /// response message.
        /// </summary>
        public string ProcessRequest(string ticket, string inputRequest)
        {
            CompanyFile company = CompanyFile.Open(SessionFile(ticket), false);
            lock (company)
            {
                return QBXMLMessage.Process(company, inputRequest);
            }
        }

        /// <summary>Ends the session of the ticket. A ticket with no session has nothing to end.</summary>
        public void EndSession(string ticket)
        {
            lock (m_sessions)
            {
                if (ticket != null)
                {
                    m_sessions.Remove(ticket);
                }
            }
        }

        /// <summary>Closes the connection and ends its sessions.</summary>
        public void CloseConnection()
        {
            lock (m_sessions)
            {
                m_sessions.Clear();
                m_connected = false;
            }
        }

        /// <summary>Returns the full path of the company file of the ticket's session.</summary>
        public string GetCurrentCompanyFileName(string ticket)
        {
            return SessionFile(ticket);
        }

        /// <summary>The company file of the ticket's session; a ticket with no session throws.</summary>
        private string SessionFile(string ticket)
        {
            lock (m_sessions)
            {
                string path;
                if (ticket == null || !m_sessions.TryGetValue(ticket, out path))
                {
                    throw new COMException("The ticket parameter is invalid: no session was begun with it.", E_BAD_TICKET);
                }
                return path;
            }
        }

        /// <summary>The company file that is open in QuickBooks (see the note at the top of this file).</summary>
        private static string OpenCompanyFileName()
        {
            string path = Environment.GetEnvironmentVariable("QB_COMPANY_FILE");
            if (string.IsNullOrEmpty(path))
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QuickBooks");
                Directory.CreateDirectory(folder);
                path = Path.Combine(folder, "Company.qbw");
            }
            return path;
        }

        #endregion
    }
}

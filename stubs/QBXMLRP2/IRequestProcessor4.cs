// Stand-in for QuickBooks Desktop (a host program that cannot run here) as reached through the
// qbXML Request Processor, namespace Interop.QBXMLRP2. See RequestProcessor2Class.
namespace Interop.QBXMLRP2
{
    /// <summary>
    /// The request processor's calls: open a connection, begin a session on a company file, send
    /// qbXML requests in it, and end both again.
    /// </summary>
    public interface IRequestProcessor4
    {
        /// <summary>Opens the connection of the application appName to QuickBooks.</summary>
        void OpenConnection2(string appID, string appName, QBXMLRPConnectionType connType);

        /// <summary>
        /// Begins a session on the company file qbFileName (the company file open in QuickBooks
        /// when empty) and returns its ticket.
        /// </summary>
        string BeginSession(string qbFileName, QBFileMode reqFileMode);

        /// <summary>Sends one qbXML request message in the session and returns the response message.</summary>
        string ProcessRequest(string ticket, string inputRequest);

        /// <summary>Ends the session of the ticket.</summary>
        void EndSession(string ticket);

        /// <summary>Closes the connection; its sessions end with it.</summary>
        void CloseConnection();

        /// <summary>Returns the full path of the company file the session of the ticket works on.</summary>
        string GetCurrentCompanyFileName(string ticket);
    }
}

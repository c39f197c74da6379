// Stand-in for QuickBooks Desktop (a host program that cannot run here) as reached through the
// qbXML Request Processor, namespace Interop.QBXMLRP2. See RequestProcessor2Class.
using System;

namespace Interop.QBXMLRP2
{
    /// <summary>
    /// A request that cannot be carried out; its status code and message become the response's
    /// statusCode and statusMessage.
    /// </summary>
    internal class QBStatusException : Exception
    {
        private int m_statusCode;

        public QBStatusException(int statusCode, string message)
            : base(message)
        {
            m_statusCode = statusCode;
        }

        /// <summary>The qbXML status code, such as 3100 for a name already in use.</summary>
        public int StatusCode
        {
            get { return m_statusCode; }
        }
    }
}

// Replacement for the Jet 4.0 / ACE 12.0 OLE DB providers (Windows only) behind System.Data.OleDb,
// compiled into the program as source so that it stands in for the framework's classes (CS0436):
// the error the provider reports.
using System.Runtime.InteropServices;

namespace System.Data.OleDb
{
    /// <summary>
    /// An error of the provider: a file, table or column it cannot find or read, or a statement it
    /// cannot parse. ErrorCode is E_FAIL (-2147467259), as the providers give for such errors.
    /// </summary>
    public sealed class OleDbException : ExternalException
    {
        private const int E_FAIL = unchecked((int)0x80004005);

        internal OleDbException(string message)
            : base(message, E_FAIL)
        {
        }
    }
}

// Replacement for the SSH library Tamir.SharpSsh (not served), namespace Tamir.SharpSsh.jsch, with
// the members the program calls; it hands the work on to SSH.NET (Renci.SshNet).
namespace Tamir.SharpSsh.jsch
{
    /// <summary>Makes SSH sessions.</summary>
    public class JSch
    {
        /// <summary>A new, not yet connected session of user on host:port.</summary>
        public Session getSession(string username, string host, int port)
        {
            return new Session(username, host, port);
        }
    }
}

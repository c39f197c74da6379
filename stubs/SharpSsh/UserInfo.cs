// Replacement for the SSH library Tamir.SharpSsh (not served), namespace Tamir.SharpSsh.jsch, with
// the members the program calls; it hands the work on to SSH.NET (Renci.SshNet).
namespace Tamir.SharpSsh.jsch
{
    /// <summary>
    /// What a session asks its user: whether to trust a host key (promptYesNo) and, when no
    /// password was set, the password (promptPassword, then getPassword).
    /// </summary>
    public interface UserInfo
    {
        string getPassphrase();
        string getPassword();
        bool promptPassword(string message);
        bool promptPassphrase(string message);
        bool promptYesNo(string message);
        void showMessage(string message);
    }
}

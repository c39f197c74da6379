// Replacement for the SSH library Tamir.SharpSsh (not served), namespace Tamir.SharpSsh.jsch, with
// the members the program calls; it hands the work on to SSH.NET (Renci.SshNet).
using System;
using System.Collections.Generic;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace Tamir.SharpSsh.jsch
{
    /// <summary>
    /// An SSH session: password (or keyboard-interactive) login, local port forwarding. A host key
    /// is trusted only when the UserInfo says yes to it; without a UserInfo it is rejected.
    /// </summary>
    public class Session
    {
        #region Private Members

        private string m_username;
        private string m_host;
        private int m_port;
        private string m_password;
        private UserInfo m_userInfo;
        private SshClient m_client;
        private List<ForwardedPortLocal> m_forwardedPorts = new List<ForwardedPortLocal>();

        #endregion

        #region Constructor

        internal Session(string username, string host, int port)
        {
            m_username = username;
            m_host = host;
            m_port = port;
        }

        #endregion

        #region Methods

        /// <summary>Sets the host to connect to.</summary>
        public void setHost(string host)
        {
            m_host = host;
        }

        /// <summary>Sets the login password.</summary>
        public void setPassword(string password)
        {
            m_password = password;
        }

        /// <summary>Sets who answers the session's questions.</summary>
        public void setUserInfo(UserInfo userInfo)
        {
            m_userInfo = userInfo;
        }

        /// <summary>Connects and logs in; a failure throws.</summary>
        public void connect()
        {
            string password = m_password;
            if (password == null && m_userInfo != null && m_userInfo.promptPassword("Password for " + m_username + "@" + m_host))
            {
                password = m_userInfo.getPassword();
            }
            password = password ?? string.Empty;
            KeyboardInteractiveAuthenticationMethod keyboard = new KeyboardInteractiveAuthenticationMethod(m_username);
            keyboard.AuthenticationPrompt += delegate(object sender, AuthenticationPromptEventArgs e)
            {
                foreach (AuthenticationPrompt prompt in e.Prompts)
                {
                    prompt.Response = password;
                }
            };
            ConnectionInfo connection = new ConnectionInfo(m_host, m_port, m_username,
                new PasswordAuthenticationMethod(m_username, password), keyboard);
            SshClient client = new SshClient(connection);
            client.HostKeyReceived += delegate(object sender, HostKeyEventArgs e)
            {
                e.CanTrust = m_userInfo != null && m_userInfo.promptYesNo(
                    "The authenticity of host '" + m_host + "' can't be established.\n" + e.HostKeyName + " key fingerprint is "
                    + BitConverter.ToString(e.FingerPrint).Replace('-', ':').ToLowerInvariant() + ".\nAre you sure you want to continue connecting?");
            };
            client.Connect();
            m_client = client;
        }

        /// <summary>
        /// Forwards connections to port localPort of this machine (127.0.0.1) through the session
        /// to remoteHost:remotePort.
        /// </summary>
        public void setPortForwardingL(int localPort, string remoteHost, int remotePort)
        {
            if (m_client == null || !m_client.IsConnected)
            {
                throw new InvalidOperationException("The session is not connected.");
            }
            ForwardedPortLocal forwardedPort = new ForwardedPortLocal("127.0.0.1", (uint)localPort, remoteHost, (uint)remotePort);
            m_client.AddForwardedPort(forwardedPort);
            forwardedPort.Start();
            m_forwardedPorts.Add(forwardedPort);
        }

        /// <summary>True while the session is connected.</summary>
        public bool isConnected()
        {
            return m_client != null && m_client.IsConnected;
        }

        /// <summary>Stops the forwarded ports and closes the session.</summary>
        public void disconnect()
        {
            if (m_client == null)
            {
                return;
            }
            foreach (ForwardedPortLocal forwardedPort in m_forwardedPorts)
            {
                if (forwardedPort.IsStarted)
                {
                    forwardedPort.Stop();
                }
            }
            m_forwardedPorts.Clear();
            if (m_client.IsConnected)
            {
                m_client.Disconnect();
            }
            m_client.Dispose();
            m_client = null;
        }

        #endregion
    }
}

// Stand-in for Microsoft Outlook (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Outlook. See Application.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>The recipients of a mail item.</summary>
    public class Recipients
    {
        private List<string> m_addresses = new List<string>();

        /// <summary>Adds a recipient by address.</summary>
        public void Add(string Name)
        {
            m_addresses.Add(Name);
        }

        internal List<string> Addresses
        {
            get { return m_addresses; }
        }
    }
}

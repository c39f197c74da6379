// Stand-in for Microsoft Outlook (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Outlook. See Application.
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>The files attached to a mail item.</summary>
    public class Attachments
    {
        private List<string> m_files = new List<string>();

        /// <summary>
        /// Attaches the file Source; a file that is not there throws, as Outlook does. Type,
        /// Position and DisplayName do not change how the file is kept.
        /// </summary>
        public void Add(object Source, object Type, object Position, object DisplayName)
        {
            string path = (string)Source;
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Cannot find this file. Verify the path and file name are correct.", path);
            }
            m_files.Add(Path.GetFullPath(path));
        }

        internal List<string> Files
        {
            get { return m_files; }
        }
    }
}

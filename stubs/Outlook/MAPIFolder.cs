// Stand-in for Microsoft Outlook (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Outlook. See Application.
namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>A folder of the mail store: a folder on disk holding one .eml file an item.</summary>
    public class MAPIFolder
    {
        private string m_name;
        private string m_path;

        internal MAPIFolder(string name, string path)
        {
            m_name = name;
            m_path = path;
        }

        /// <summary>The folder's name, such as Outbox.</summary>
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>Where the folder is on disk.</summary>
        internal string FolderPath
        {
            get { return m_path; }
        }
    }
}

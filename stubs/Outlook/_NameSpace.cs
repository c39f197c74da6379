// Stand-in for Microsoft Outlook (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Outlook. See Application.
namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>The MAPI namespace: the mail store and its folders.</summary>
    public class _NameSpace
    {
        private Application m_application;

        internal _NameSpace(Application application)
        {
            m_application = application;
        }

        /// <summary>The given default folder of the mail store.</summary>
        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            return m_application.DefaultFolder(FolderType);
        }
    }
}

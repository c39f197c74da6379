// Stand-in for Microsoft Outlook (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Outlook. It has no mail transport: its mail folders are folders on
// disk, under the folder the environment variable OUTLOOK_STORE names, else Outlook under the
// user's application data, and a mail item that is saved or sent is written into one of them as
// an .eml file with its recipients, subject and attachments.
using System;
using System.IO;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// The Outlook application: makes mail items and gives its MAPI namespace.
    /// </summary>
    public class Application
    {
        /// <summary>A new, empty item of the given type; only mail items are known.</summary>
        public object CreateItem(OlItemType ItemType)
        {
            return new MailItem(this);
        }

        /// <summary>The namespace of the mail store; "MAPI" is the only one.</summary>
        public _NameSpace GetNamespace(string Type)
        {
            return new _NameSpace(this);
        }

        /// <summary>The folder of the mail store that holds the given default folder.</summary>
        internal MAPIFolder DefaultFolder(OlDefaultFolders folder)
        {
            string store = Environment.GetEnvironmentVariable("OUTLOOK_STORE");
            if (string.IsNullOrEmpty(store))
            {
                store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Outlook");
            }
            string name;
            switch (folder)
            {
                case OlDefaultFolders.olFolderOutbox:
                    name = "Outbox";
                    break;
                case OlDefaultFolders.olFolderSentMail:
                    name = "Sent Items";
                    break;
                default:
                    name = "Drafts";
                    break;
            }
            return new MAPIFolder(name, Path.Combine(store, name));
        }
    }
}

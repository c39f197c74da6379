namespace BriveVel
{
    /// <summary>
    /// The folders of the EDI mailbox.
    /// </summary>
    public enum MailboxFolders
    {
        Inbox,
        Outbox,
        SentItems
    }
}

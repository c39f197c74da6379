namespace BriveVel
{
    /// <summary>
    /// Names of the columns of the EDI mailbox grid.
    /// </summary>
    public enum MailboxColumns
    {
        To,
        From,
        Subject,
        Date,
        Status,
        MessageID,
        ReadFlag
    }
}

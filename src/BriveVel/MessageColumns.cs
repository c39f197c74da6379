namespace BriveVel
{
    /// <summary>
    /// Columns of the message_schema table that the mailbox grid shows.
    /// </summary>
    public enum MessageColumns
    {
        MessageID,
        MessageDate,
        FromAddress,
        ToAddress,
        Subject,
        ReadFlag
    }
}

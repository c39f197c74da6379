namespace BriveVel
{
    /// <summary>
    /// Columns of the message_status table.
    /// </summary>
    public enum MessageStatusColumns
    {
        StatusId,
        Name
    }
}

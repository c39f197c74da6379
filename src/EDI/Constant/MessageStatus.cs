namespace EDI.Constant
{
    /// <summary>
    /// Status ids of messages and attachments, as kept in the message_status table.
    /// </summary>
    public enum MessageStatus
    {
        Draft = 1,
        Archived = 2,
        Received = 3,
        Sent = 4,
        Delivered = 5,
        NotRecognized = 6,
        Error = 7
    }
}

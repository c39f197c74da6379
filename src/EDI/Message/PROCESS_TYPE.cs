namespace EDI.Message
{
    /// <summary>
    /// The status id that selects each mailbox folder: the outbox holds drafts and exports, the
    /// inbox received mail and the sent items sent mail.
    /// </summary>
    public enum PROCESS_TYPE
    {
        OUTBOX = 1,
        INBOX = 3,
        SENT = 4
    }
}

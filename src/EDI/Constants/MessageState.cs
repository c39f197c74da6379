namespace EDI.Constants
{
    /// <summary>
    /// Status ids set on a message and its attachment after an import from the mailbox.
    /// </summary>
    public enum MessageState
    {
        Processed = 5,
        Failure = 7
    }
}

namespace EDI.Message
{
    /// <summary>
    /// Status ids given to mail as it is received, saved as a draft or sent.
    /// </summary>
    public enum PROCESS_STATUS
    {
        DRAFT = 1,
        READ = 3,
        SENT = 4
    }
}

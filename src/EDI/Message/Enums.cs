namespace EDI.Message
{
    /// <summary>
    /// The message statuses a message rule can set, by the names the rules store.
    /// </summary>
    public class Enums
    {
        public enum MessageStatus
        {
            Draft = 1,
            Archived = 2,
            Received = 3,
            Sent = 4,
            Processed = 5,
            NotRecognized = 6,
            Failed = 7
        }
    }
}

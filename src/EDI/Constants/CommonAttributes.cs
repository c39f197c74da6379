namespace EDI.Constants
{
    /// <summary>
    /// Values shared by the mailbox imports.
    /// </summary>
    public class CommonAttributes
    {
        /// <summary>
        /// Status ids set on a message and its attachment after an import from the mailbox.
        /// </summary>
        public enum StausType
        {
            Success = 5,
            Fail = 7
        }
    }
}

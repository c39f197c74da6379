namespace EDI.Constant
{
    /// <summary>
    /// Values shared by the mapping grids and the mailbox imports.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Text of the mapping grid's "no column" choice.
        /// </summary>
        public const string NONEFIELD = "<None>";

        /// <summary>
        /// Status ids set on a message once its attachment has been imported.
        /// </summary>
        public enum MessageStatus
        {
            Imported = 5,
            Error = 7
        }
    }
}

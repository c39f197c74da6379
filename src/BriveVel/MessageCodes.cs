namespace BriveVel
{
    /// <summary>
    /// Looks up the text shown for a message code. The program ships no message table, so the
    /// code itself is the text.
    /// </summary>
    public static class MessageCodes
    {
        /// <summary>
        /// Returns the text for the code; with no message table this is the code.
        /// </summary>
        public static string GetValue(string code)
        {
            return code;
        }
    }
}

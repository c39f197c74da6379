namespace BriveVel
{
    /// <summary>
    /// qbXML values the imports compare against.
    /// </summary>
    public static class QBConstants
    {
        /// <summary>
        /// The two spellings of a true IsTaxIncluded value.
        /// </summary>
        public const string IsTaxIncluded_TRUE = "true";
        public const string IsTaxIncluded_1 = "1";
    }
}

namespace TransactionImporter
{
    /// <summary>
    /// Constants the mapping form shows in its message boxes.
    /// </summary>
    public static class ApplicationConstants
    {
        /// <summary>
        /// Caption of the mapping form's message boxes, the same caption its other save methods
        /// pass as a literal.
        /// </summary>
        public const string PRODUCTNAME = "Zed Axis";
    }
}

namespace BriveVel
{
    /// <summary>
    /// How an import treats a row value it cannot use: ask the user (StopOnError) or leave the value out silently (ExcludeError).
    /// </summary>
    public enum ImportErrorType
    {
        StopOnError,
        ExcludeError
    }
}

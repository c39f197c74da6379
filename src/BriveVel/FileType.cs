namespace BriveVel
{
    /// <summary>
    /// Extensions of the files the import screen reads, compared upper-case without the dot.
    /// </summary>
    public enum FileType
    {
        XLS,
        XLSX,
        CSV,
        XML,
        IIF,
        QIF,
        QFX,
        OFX,
        QBO
    }
}

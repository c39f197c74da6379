namespace BriveVel
{
    /// <summary>
    /// Value names of the Import registry key that keeps the last import settings.
    /// </summary>
    public enum Import
    {
        HeaderRow,
        Location,
        MappingName,
        TextFileOption
    }
}

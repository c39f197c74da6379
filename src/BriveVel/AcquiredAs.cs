namespace BriveVel
{
    /// <summary>
    /// qbXML values of the fixed asset AcquiredAs.
    /// </summary>
    public enum AcquiredAs
    {
        New,
        Old
    }
}

namespace BriveVel
{
    /// <summary>
    /// qbXML values of the customer JobStatus.
    /// </summary>
    public enum JobStatus
    {
        Awarded,
        Closed,
        InProgress,
        None,
        NotAwarded,
        Pending
    }
}

namespace BriveVel
{
    /// <summary>
    /// qbXML values of the sick and vacation hours AccrualPeriod.
    /// </summary>
    public enum AccrualPeriod
    {
        BeginningOfYear,
        EveryHourOnPaycheck,
        EveryPaycheck
    }
}

namespace BriveVel
{
    /// <summary>
    /// qbXML values of the employee payroll UseTimeDataToCreatePaychecks.
    /// </summary>
    public enum UseTimeDataToCreatePaychecks
    {
        NotSet,
        UseTimeData,
        DoNotUseTimeData
    }
}

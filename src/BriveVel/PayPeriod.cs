namespace BriveVel
{
    /// <summary>
    /// qbXML values of the employee payroll PayPeriod.
    /// </summary>
    public enum PayPeriod
    {
        Daily,
        Weekly,
        Biweekly,
        Semimonthly,
        Monthly,
        Quarterly,
        Yearly
    }
}

namespace BriveVel
{
    /// <summary>
    /// qbXML values of EmployeeType.
    /// </summary>
    public enum EmployeeType
    {
        Officer,
        Owner,
        Regular,
        Statutory
    }
}

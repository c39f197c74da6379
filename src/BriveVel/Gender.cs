namespace BriveVel
{
    /// <summary>
    /// qbXML values of Gender.
    /// </summary>
    public enum Gender
    {
        Male,
        Female
    }
}

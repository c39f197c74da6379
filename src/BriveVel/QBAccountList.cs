namespace BriveVel
{
    /// <summary>
    /// qbXML element names that the export collections look for; each member is spelled as its element.
    /// </summary>
    public enum QBAccountList
    {
        AccountRet,
        FullName
    }
}

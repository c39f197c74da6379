namespace BriveVel
{
    /// <summary>
    /// qbXML element names that the export collections look for; each member is spelled as its element.
    /// </summary>
    public enum QBOtherList
    {
        OtherNameRet,
        Name,
        ListID,
        IsActive,
        CompanyName,
        Salutation,
        FirstName,
        MiddleName,
        LastName,
        OtherNameAddress,
        Addr1,
        Addr2,
        Addr3,
        Addr4,
        Addr5,
        City,
        State,
        PostalCode,
        Country,
        Note,
        Phone,
        AltPhone,
        Fax,
        Email,
        Contact,
        AltContact,
        AccountNumber,
        Notes,
        ExternalGUID
    }
}

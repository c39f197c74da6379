namespace BriveVel
{
    /// <summary>
    /// qbXML element names that the export collections look for; each member is spelled as its element.
    /// </summary>
    public enum QBVendorList
    {
        VendorRet,
        Name,
        ListID,
        IsActive,
        CompanyName,
        Salutation,
        FirstName,
        MiddleName,
        LastName,
        VendorAddress,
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
        NameOnCheck,
        AccountNumber,
        Notes,
        VendorTypeRef,
        FullName,
        TermsRef,
        CreditLimit,
        VendorTaxIndent,
        IsVendorEligibleFor1099,
        Balance,
        BillingRateRef,
        ExternalGUID,
        PrefillAccountRef,
        CurrencyRef,
        DataExtRet
    }
}

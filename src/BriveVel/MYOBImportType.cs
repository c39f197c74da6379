namespace BriveVel
{
    /// <summary>
    /// The MYOB record types a mapping can import; a mapping stores the member name as its ImportType.
    /// </summary>
    public enum MYOBImportType
    {
        MYOBQuote,
        MYOBOrder,
        MYOBInvoice
    }
}

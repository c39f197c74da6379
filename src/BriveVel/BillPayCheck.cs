namespace BriveVel
{
    /// <summary>
    /// qbXML element names that the export collections look for; each member is spelled as its element.
    /// </summary>
    public enum BillPayCheck
    {
        BillPaymentCheckRet,
        TxnID,
        TxnNumber,
        PayeeEntityRef,
        FullName,
        APAccountRef,
        TxnDate,
        BankAccountRef,
        Amount,
        CurrencyRef,
        ExchangeRate,
        AmountInHomeCurrency,
        RefNumber,
        Memo,
        Address,
        Addr1,
        Addr2,
        City,
        State,
        PostalCode,
        Country,
        IsToBePrinted,
        AppliedToTxnRet
    }
}

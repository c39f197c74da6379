namespace BriveVel
{
    /// <summary>
    /// qbXML element names that the export collections look for; each member is spelled as its element.
    /// </summary>
    public enum BillPayCreditCardList
    {
        BillPaymentCreditCardRet,
        TxnID,
        TxnNumber,
        PayeeEntityRef,
        APAccountRef,
        TxnDate,
        CreditCardAccountRef,
        Amount,
        CurrencyRef,
        ExchangeRate,
        AmountInHomeCurrency,
        RefNumber,
        Memo,
        AppliedToTxnRet
    }
}

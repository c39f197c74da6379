namespace BriveVel
{
    /// <summary>
    /// qbXML element names that the export collections look for; each member is spelled as its element.
    /// </summary>
    public enum QBReceivePayments
    {
        ReceivePaymentRet,
        TxnID,
        CustomerRef,
        FullName,
        ARAccountRef,
        TxnDate,
        RefNumber,
        TotalAmount,
        CurrencyRef,
        ExchangeRate,
        TotalAmountInHomeCurrency,
        PaymentMethodRef,
        Memo,
        DepositToAccountRef,
        UnusedCredits,
        UnusedPayment,
        AppliedToTxnRet,
        Amount,
        DiscountAmount
    }
}

namespace BriveVel
{
    /// <summary>
    /// qbXML element names that the export collections look for; each member is spelled as its element.
    /// </summary>
    public enum QBCreditCardChargeList
    {
        CreditCardChargeRet,
        TxnID,
        AccountRef,
        FullName,
        PayeeEntityRef,
        TxnDate,
        Amount,
        CurrencyRef,
        ExchangeRate,
        AmountInHomeCurrency,
        RefNumber,
        Memo,
        IsTaxIncluded,
        SalesTaxCodeRef,
        ExpenseLineRet,
        TxnLineID,
        CustomerRef,
        ClassRef,
        BillableStatus,
        ItemLineRet,
        ItemRef,
        Desc,
        Quantity,
        UnitOfMeasure,
        Cost,
        ItemGroupLineRet,
        ItemGroupRef
    }
}

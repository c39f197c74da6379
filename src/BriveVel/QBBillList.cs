namespace BriveVel
{
    /// <summary>
    /// qbXML element names that the export collections look for; each member is spelled as its element.
    /// </summary>
    public enum QBBillList
    {
        BillRet,
        TxnID,
        VendorRef,
        FullName,
        APAccountRef,
        TxnDate,
        DueDate,
        AmountDue,
        CurrencyRef,
        ExchangeRate,
        AmountDueInHomeCurrency,
        RefNumber,
        TermsRef,
        Memo,
        IsTaxIncluded,
        SalesTaxCodeRef,
        IsPaid,
        LinkedTxn,
        OpenAmount,
        ExpenseLineRet,
        TxnLineID,
        AccountRef,
        Amount,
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
        ItemGroupRef,
        BillQueryRq
    }
}

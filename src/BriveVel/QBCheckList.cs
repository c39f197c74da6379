namespace BriveVel
{
    /// <summary>
    /// qbXML element names that the export collections look for; each member is spelled as its element.
    /// </summary>
    public enum QBCheckList
    {
        CheckRet,
        TxnID,
        AccountRef,
        FullName,
        PayeeEntityRef,
        RefNumber,
        TxnDate,
        Amount,
        CurrencyRef,
        ExchangeRate,
        AmountInHomeCurrency,
        Memo,
        Address,
        Addr1,
        Addr2,
        Addr3,
        Addr4,
        Addr5,
        IsToBePrinted,
        IsTaxIncluded,
        LinkedTxn,
        TxnLineID,
        CustomerRef,
        ClassRef,
        SalesTaxCodeRef,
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

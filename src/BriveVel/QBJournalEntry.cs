namespace BriveVel
{
    /// <summary>
    /// qbXML element names that the export collections look for; each member is spelled as its element.
    /// </summary>
    public enum QBJournalEntry
    {
        JournalEntryRet,
        TxnID,
        TxnNumber,
        TxnDate,
        RefNumber,
        IsAdjustment,
        IsHomeCurrencyAdjustment,
        IsAmountEnteredInHomeCurrecny,
        FullName,
        ExchangeRate,
        JournalDebitLine,
        TxnLineID,
        AccountRef,
        Amount,
        Memo,
        EntityRef,
        ClassRef,
        ItemSalesTaxRef,
        BillableStatus,
        JournalCreditLine
    }
}

namespace BriveVel
{
    /// <summary>
    /// qbXML element names that the export collections look for; each member is spelled as its element.
    /// </summary>
    public enum QBPriceLevelList
    {
        PriceLevelRet,
        ListID,
        TimeCreated,
        TimeModified,
        EditSequence,
        Name,
        IsActive,
        PriceLevelType,
        PriceLevelFixedPercentage,
        CurrencyRef,
        PriceLevelPerItemRet,
        ItemRef,
        FullName,
        CustomPrice,
        CustomPricePercent
    }
}

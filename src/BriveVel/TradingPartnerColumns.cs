namespace BriveVel
{
    /// <summary>
    /// Columns of the trading_partner_schema table that the message rules look up.
    /// </summary>
    public enum TradingPartnerColumns
    {
        TradingPartnerID,
        EmailID
    }
}

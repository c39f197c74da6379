namespace TradingPartnerDetails
{
    /// <summary>
    /// SSH user info for a trading partner's store reached through an SSH tunnel: it accepts the
    /// host key and the password given to the session.
    /// </summary>
    public class MyUserInfo : BriveVel.AutomaticSendRecieve.MyUserInfo
    {
    }
}

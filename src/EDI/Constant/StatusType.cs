namespace EDI.Constant
{
    /// <summary>
    /// Status id of an online-store order saved to the inbox and waiting to be imported.
    /// </summary>
    public enum StatusType
    {
        Processing = 10
    }
}

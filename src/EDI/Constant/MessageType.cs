namespace EDI.Constant
{
    /// <summary>
    /// Status id of an inbound message whose attachment has been imported; the inbox lists it.
    /// </summary>
    public enum MessageType
    {
        Inbound = 5
    }
}

namespace Streams
{
    /// <summary>
    /// qbXML request names passed to the QBCommonUtilities query builders; each member is spelled as its element.
    /// </summary>
    public enum QBXmlMsgsRs
    {
        InvoiceQueryRq
    }
}

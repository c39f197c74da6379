// Stand-in for QuickBooks Desktop (a host program that cannot run here) as reached through the
// qbXML Request Processor, namespace Interop.QBXMLRP2. See RequestProcessor2Class.
namespace Interop.QBXMLRP2
{
    /// <summary>
    /// Where the QuickBooks the connection goes to runs. Only a local QuickBooks Desktop is known.
    /// </summary>
    public enum QBXMLRPConnectionType
    {
        localQBD = 1
    }
}

// Stand-in for QuickBooks Desktop (a host program that cannot run here) as reached through the
// qbXML Request Processor, namespace Interop.QBXMLRP2. See RequestProcessor2Class.
namespace Interop.QBXMLRP2
{
    /// <summary>
    /// The request processor as its class exposes it; made by new RequestProcessor2Class().
    /// </summary>
    public interface RequestProcessor2 : IRequestProcessor4
    {
    }
}

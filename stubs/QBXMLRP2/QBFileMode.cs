// Stand-in for QuickBooks Desktop (a host program that cannot run here) as reached through the
// qbXML Request Processor, namespace Interop.QBXMLRP2. See RequestProcessor2Class.
namespace Interop.QBXMLRP2
{
    /// <summary>
    /// How a session asks for the company file to be opened. The stand-in opens its company file
    /// the same way for every mode.
    /// </summary>
    public enum QBFileMode
    {
        qbFileOpenDoNotCare = 2,
        /// <summary>Older name of qbFileOpenDoNotCare.</summary>
        omDontCare = qbFileOpenDoNotCare
    }
}

// Stand-in for QuickBooks Desktop (a host program that cannot run here) as reached through the
// qbXML Request Processor. QBXMLRP2Lib is the type library's own name for the namespace that the
// rest of the code reaches as Interop.QBXMLRP2; its file modes are the same values.
namespace QBXMLRP2Lib
{
    /// <summary>
    /// The file modes under the type library's namespace name, so that they can be passed to
    /// Interop.QBXMLRP2.IRequestProcessor4.BeginSession.
    /// </summary>
    public static class QBFileMode
    {
        public const Interop.QBXMLRP2.QBFileMode qbFileOpenDoNotCare = Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare;
    }
}

/*
 * Gives QBCommonUtilities a public constructor that sets no state.
 */
namespace Streams
{
    public partial class QBCommonUtilities
    {
        public QBCommonUtilities()
        {
        }
    }
}

/*
 * Ordered list of subtotal entries; adds nothing to Collection.
 */
using System.Collections.ObjectModel;

namespace BriveVel
{
    public class ItemSubtotalQBEntryCollection : Collection<ItemSubtotalQBEntry>
    {
        public ItemSubtotalQBEntryCollection()
        {
        }
    }
}

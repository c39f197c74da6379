/*
 * Holds InventoryAdjustmentEntry objects and looks one up by RefNumber with a linear scan.
 */
using System.Collections.ObjectModel;

namespace BriveVel
{
    public class InventoryAdjustmentEntryCollection : Collection<InventoryAdjustmentEntry>
    {
        /// <summary>
        /// Finds Existing InventoryAdjustmentEntry
        /// </summary>
        /// <param name="refNumber"></param>
        /// <returns></returns>
        public InventoryAdjustmentEntry FindInventoryAdjustmentEntry(string refNumber)
        {
            // Returns the first entry whose RefNumber equals refNumber by ordinal comparison, or
            // null if none matches. A null refNumber matches an entry whose RefNumber is null.
            foreach (var i in this)
            {
                if (i.RefNumber == refNumber)
                {
                    return i;
                }
            }
            return null;
        }
    }
}

using System;
using System.Collections.ObjectModel;

namespace BriveVel
{
    /// <summary>
    /// Linear searches that return the first match, or null when nothing matches; duplicates after
    /// the first are never returned.
    /// </summary>
    public class PurchaseOrderQBEntryCollection : Collection<PurchaseOrderQBEntry>
    {
        /// <summary>
        /// Find Purchase order entry against DateTime
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public PurchaseOrderQBEntry FindPurchaseOrderEntry(DateTime date)
        {
            foreach (PurchaseOrderQBEntry entry in this)
            {
                // Compares calendar dates only, so the time of day is ignored.
                if (entry.PurchaseOrderDate.Date == date.Date)
                {
                   return entry;
                }
            }//end of each
            return null;
        }
        /// <summary>
        /// Find Purchase order entry against Reference no.
        /// </summary>
        /// <param name="refNumber"></param>
        /// <returns></returns>
        public PurchaseOrderQBEntry FindPurchaseOrderEntry(string refNumber)
        {
            foreach (PurchaseOrderQBEntry entry in this)
            {
                // Exact, case-sensitive match; a null refNumber matches entries whose RefNumber is
                // null.
                if (entry.RefNumber == refNumber)
                {
                    return entry;
                }
            }//end of each
            return null;

        }
        /// <summary>
        /// Find Purchase order entry against date and Reference No.
        /// </summary>
        /// <param name="date"></param>
        /// <param name="refNumber"></param>
        /// <returns></returns>
        public PurchaseOrderQBEntry FindPurchaseOrderEntry(DateTime date, string refNumber)
        {
            // Both the RefNumber and the calendar date must match.
            foreach (PurchaseOrderQBEntry entry in this)
            {
                if (entry.RefNumber == refNumber)
                {
                    if (entry.PurchaseOrderDate.Date == date.Date)
                    {                       
                        return entry;
                    }
                }
            }//end of each
            return null;
        }
    }
}

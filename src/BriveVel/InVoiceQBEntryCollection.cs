/*
 * Stores invoice entries in insertion order and finds one by date, by reference number or by both;
 * every lookup scans linearly and returns the first match, or null when nothing matches.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace BriveVel
{
    public class InVoiceQBEntryCollection : Collection<InvoiceQBEntry>
    {
        /// <summary>
        /// Only the Date parts are compared, so the time of day is ignored on both sides: 14:30 and
        /// 09:00 on the same day match.
        /// </summary>
        public InvoiceQBEntry FindInvoiceEntry(DateTime date)
        {
            foreach (InvoiceQBEntry e in this)
            {
                if (e.InvoiceDate.Date == date.Date)
                {
                    return e;
                }
            }
            return null;
        }

        public InvoiceQBEntry FindInvoiceEntry(string refNumber)
        {
            foreach (InvoiceQBEntry e in this)
            {
                if (e.RefNumber == refNumber)
                {
                    return e;
                }
            }
            return null;
        }

        /// <summary>
        /// The reference number and the day must both match the same entry.
        /// </summary>
        public InvoiceQBEntry FindInvoiceEntry(DateTime date, string refNumber)
        {
            foreach (InvoiceQBEntry e in this)
            {
                if (e.RefNumber == refNumber)
                {
                    if (e.InvoiceDate.Date == date.Date)
                    {
                        return e;
                    }
                }
            }
            return null;
        }

    }
}

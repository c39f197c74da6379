/*
 * Keeps JournalQBEntry objects in insertion order and offers linear lookups by journal date, by
 * reference number, or by both. Each lookup returns the first matching entry, or null when nothing
 * matches.
 */
using System;
using System.Collections.ObjectModel;

namespace BriveVel
{
    public class JournalQBEntryCollection : Collection<JournalQBEntry>
    {
        /// <summary>
        /// Compares only the date part, so entries on the same day match whatever their time.
        /// </summary>
        public JournalQBEntry FindJournalEntry(DateTime date)
        {
            foreach (JournalQBEntry st in this)
            {
                if (st.JournalDate.Date == date.Date)
                {
                    return st;
                }
            }
            return null;
        }
        /// <summary>
        /// Uses case-sensitive ordinal equality. A null refNumber matches entries whose RefNumber
        /// is also null.
        /// </summary>
        public JournalQBEntry FindJournalEntry(string refNumber)
        {
            foreach (JournalQBEntry st in this)
            {
                if (st.RefNumber == refNumber)
                {
                    return st;
                }
            }
            return null;
        }
        /// <summary>
        /// Both the reference number and the calendar date must match the same entry.
        /// </summary>
        public JournalQBEntry FindJournalEntry(DateTime date, string refNumber)
        {
            foreach (JournalQBEntry st in this)
            {
                if (st.RefNumber == refNumber)
                {
                    if (st.JournalDate.Date == date.Date)
                    {
                        return st;
                    }
                }
            }
            return null;
        }
    }
}

/*
 * Keeps estimate entries in insertion order and finds one by date, by reference number, or by
 * both. Each lookup scans from the start and returns the first match, or null when nothing
 * matches.
 */
using System;
using System.Xml.Serialization;

namespace BriveVel
{
    /// <summary>
    /// Summary description for EstimateQBEntryCollection.
    /// </summary>
    ///
	public class EstimateQBEntryCollection:System.Collections.ObjectModel.Collection<EstimateQBEntry>
    {
		#region Public Methods	

		/// <summary>
		/// Only the calendar day of EstimateDate is compared, so the time of day is ignored.
		/// </summary>
		public EstimateQBEntry FindEstimateEntry(DateTime date)
		{
			foreach(EstimateQBEntry entry in this)
			{
				if (entry.EstimateDate.Date==date.Date )
				{
					return entry;
				}
			}
			return null;
		}
        /// <summary>
        /// String == is ordinal and case-sensitive, and a null refNumber matches an entry whose
        /// RefNumber is null.
        /// </summary>
        public EstimateQBEntry FindEstimateEntry(string refNumber)
        {
            foreach (EstimateQBEntry entry in this)
            {
                if (entry.RefNumber == refNumber )
                {
                    return entry;
                }
            }
            return null;
        }
        /// <summary>
        /// An entry must match both the reference number and the day.
        /// </summary>
        public EstimateQBEntry FindEstimateEntry(DateTime date, string refNumber)
        {
            foreach (EstimateQBEntry entry in this)
            {
                if (entry.RefNumber == refNumber)
                {
                    if (entry.EstimateDate.Date == date.Date)
                    {
                        return entry;
                    }
                }
            }
            return null;
        }

      		
		#endregion

	}
}

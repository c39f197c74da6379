/*
 * Holds CreditCardChargeEntry objects and finds one by charge date, by reference number, or by
 * both. Each lookup scans in insertion order and returns the first match. If nothing matches it
 * returns null, and duplicates later in the list are never reached.
 */
using System;
using System.Collections.ObjectModel;
namespace BriveVel.CreditModule
{
    public class CreditCardChargeEntryCollection : Collection<CreditCardChargeEntry>
    {
        public CreditCardChargeEntry FindCreditCardChargeEntry(DateTime date)
        {
            foreach (CreditCardChargeEntry Credit in this)
            {
                // Compares calendar days only, because .Date drops the time. An entry at 18:30
                // matches a query at 00:00 on the same day.
                if (Credit.CreditCardChargeDate.Date == date.Date)
                {
                    return Credit;
                }
            }
            return null;
        }
        /// <summary>
        /// Find CreditCardCharge Base On RefNumber
        /// </summary>
        /// <param name="refNumber"></param>
        /// <returns></returns>
        public CreditCardChargeEntry FindCreditCardChargeEntry(string refNumber)
        {
            foreach (CreditCardChargeEntry Credit in this)
            {
                // Uses ordinal, case-sensitive string equality, so "a1" does not match "A1". A
                // null refNumber matches entries whose RefNumber was never set.
                if (Credit.RefNumber == refNumber)
                {
                    return Credit;
                }
            }
            return null;
        }
        /// <summary>
        /// FindCreditCardChargeEntry based on refnumber and CreditCardCharge Date
        /// </summary>
        /// <param name="date"></param>
        /// <param name="refNumber"></param>
        /// <returns></returns>
        public CreditCardChargeEntry FindCreditCardChargeEntry(DateTime date, string refNumber)
        {
            foreach (CreditCardChargeEntry Credit in this)
            {
                // Both conditions must hold: the reference number matches first, then the calendar
                // day of CreditCardChargeDate.
                if (Credit.RefNumber == refNumber)
                {
                    if (Credit.CreditCardChargeDate.Date == date.Date)
                    {
                        return Credit;
                    }
                }
            }
            return null;
        }
    }
}

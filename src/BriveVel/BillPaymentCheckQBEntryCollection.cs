/*
 * Searches a list of bill payment checks in insertion order. It returns the first entry matching a
 * date, a reference number, or both, or null when none matches.
 */
using System;
using System.Collections.ObjectModel;

namespace BriveVel
{
    public class BillPaymentCheckQBEntryCollection : Collection<BillPaymentCheckQBEntry>
    {
        public BillPaymentCheckQBEntry FindBillPaymentCheckQBEntry(DateTime date)
        {
            foreach (BillPaymentCheckQBEntry billPayment in this)
            {
                // Compares only the calendar date, so time of day is ignored. An entry whose
                // BillDate was never set holds DateTime.MinValue.
                if (billPayment.BillDate.Date == date.Date)
                {
                    return billPayment;
                }
            }
            return null;
        }
        public BillPaymentCheckQBEntry FindBillPaymentCheckQBEntry(string refNumber)
        {
            foreach (BillPaymentCheckQBEntry billPayment in this)
            {
                // Ordinal, case-sensitive comparison; a null refNumber matches entries whose
                // RefNumber is null.
                if (billPayment.RefNumber == refNumber)
                {
                    return billPayment;
                }
            }
            return null;
        }
        public BillPaymentCheckQBEntry FindBillPaymentCheckQBEntry(DateTime date,string refNumber)
        {
            foreach (BillPaymentCheckQBEntry billPayment in this)
            {
                if (billPayment.RefNumber == refNumber)
                {
                    if (billPayment.BillDate.Date == date.Date)
                    {
                        return billPayment;
                    }
                }
            }
            return null;
        }
    }
}

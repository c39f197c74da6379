/*
 * A collection of quote entries that can also be searched for the first entry with a given invoice
 * number.
 */
using System.Collections.ObjectModel;


namespace MYOBEntities
{
    public class MYOBQuoteEntryCollection : Collection<MYOBQuoteEntry>
    {
        /// <summary>
        /// Scans in insertion order and returns the first exact, case-sensitive match, or null if
        /// none matches.
        /// </summary>
        public MYOBQuoteEntry FindMYOBQuoteEntry(string invoiceNumber)
        {
            foreach (MYOBQuoteEntry myobQuote in this)
            {
                if (myobQuote.InvoiceNumber == invoiceNumber)
                {
                    return myobQuote;
                }
            }
            return null;
        }

    }
}

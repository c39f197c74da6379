
/*
 * Keeps MYOBInvoiceEntry objects in insertion order and finds one by invoice number using a linear
 * scan.
 */
namespace MYOBEntities
{
    public class MYOBInvoiceEntryCollection : System.Collections.ObjectModel.Collection<MYOBInvoiceEntry>
    {
        /// <summary>
        /// Finds the MYOB invoice entry.
        /// </summary>
        /// <param name="invoiceNumber">The invoice number.</param>
        public MYOBInvoiceEntry FindMYOBInvoiceEntry(string invoiceNumber)
        {
            foreach (MYOBInvoiceEntry myob in this)
            {
                // String == is ordinal and case-sensitive. The first match wins on duplicates, and
                // a null number matches only a null InvoiceNumber.
                if (myob.InvoiceNumber == invoiceNumber)
                {
                    return myob;
                }
            }
            // Returns null when no entry matches, including when the collection is empty.
            return null;
        }
    }
}

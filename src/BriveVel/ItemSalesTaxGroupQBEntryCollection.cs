/*
 * Ordered list of sales tax group entries with no behavior beyond Collection.
 */
using System.Collections.ObjectModel;

namespace BriveVel
{
    public class ItemSalesTaxGroupQBEntryCollection : Collection<ItemSalesTaxGroupQBEntry>
    {
        public ItemSalesTaxGroupQBEntryCollection()
        {
        }
    }
}

/*
 * Ordered, typed list of ItemDiscountQBEntry objects with unchanged Collection<T> behavior.
 */
using System.Collections.ObjectModel;
namespace BriveVel
{
    public class ItemDiscountQBEntryCollection : Collection<ItemDiscountQBEntry>
    {

    }
}

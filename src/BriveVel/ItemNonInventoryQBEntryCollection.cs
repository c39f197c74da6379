/*
 * Typed list that holds non-inventory item entries and adds no members.
 */
namespace BriveVel
{
    using System.Collections.ObjectModel;

    public class ItemNonInventoryQBEntryCollection : Collection<ItemNonInventoryQBEntry>
    {
    }
}

using System.Collections.ObjectModel;

namespace BriveVel
{
    /// <summary>
    /// The inventory assembly items of one import, one entry per item name.
    /// </summary>
    public class ItemInventoryAssemblyQBEntryCollection : Collection<ItemInventoryAssemblyQBEntry>
    {
        public ItemInventoryAssemblyQBEntryCollection() { }

        /// <summary>
        /// Returns the entry already made for this name, or null when the name is new. The
        /// comparison is ordinal, so case and spaces must match.
        /// </summary>
        public ItemInventoryAssemblyQBEntry FindItemInventoryAssemblyEntry(string name)
        {
            foreach (ItemInventoryAssemblyQBEntry item in this)
            {
                if (item.Name == name)
                {
                    return item;
                }
            }
            return null;
        }
    }
}

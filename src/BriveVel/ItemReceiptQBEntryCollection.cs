using System.Collections.ObjectModel;
using System.Xml.Serialization;


namespace BriveVel
{
    /// <summary>
    /// Collection class for Objects of BriveVel.ItemReceiptQBEntry.
    /// </summary>
    public  class ItemReceiptQBEntryCollection :Collection <ItemReceiptQBEntry>
    {
        /// <summary>
        ///
        /// <para>Allows to find and existing BriveVel.ItemReceiptQBEntry 
        /// based on the value of a corresponding RefNumber field</para>
        ///
        /// </summary>
        /// <param name="refNumber">Reference string parameter</param>
        /// <returns>Item if found; otherwise null/Nothing</returns>
        public ItemReceiptQBEntry FindItemReceiptEntry(string refNumber)
        {
            // Linear scan that returns the first entry whose RefNumber matches by ordinal string
            // equality. A null refNumber matches the first entry with no RefNumber.
            foreach (ItemReceiptQBEntry item in this)
            {
                if (item.RefNumber == refNumber)
                {
                    return item;
                }
            }
            return null;
        }


        /// <summary>
        /// Constructor which create object of BriveVel.ItemReceiptQBEntryCollection
        /// </summary>
        public ItemReceiptQBEntryCollection()
        {
        }
    }
}

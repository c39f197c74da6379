/*
 * Typed collection of ItemServiceQBEntry objects that adds nothing beyond the base Collection.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;


namespace BriveVel
{
    public  class ItemServiceQBEntryCollection :Collection <ItemServiceQBEntry>
    {
        public ItemServiceQBEntryCollection()
        {
        }

       
    }
}

/*
 * Typed list of VendorQBEntry objects, adding only a parameterless constructor.
 */
using System.Collections.ObjectModel;

namespace BriveVel
{
    public class VendorQBEntryCollection : Collection<VendorQBEntry>
    {

        public VendorQBEntryCollection()
        { }
    }
}

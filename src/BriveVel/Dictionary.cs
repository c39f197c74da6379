using System.Collections.Generic;
using System.Collections;

namespace BriveVel
{
    public partial class Dictionary : BaseDictionary
    {
        /// <summary>
        /// Non-generic table: keys and values are object, so reads need casts.
        /// </summary>
        private Hashtable hashTable;
    }
}

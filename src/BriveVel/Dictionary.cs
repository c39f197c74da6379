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

        /// <summary>
        /// Fills hashTable with every code of keyValues, each keyed by its name and holding its
        /// number, so GetKeyValue("NTC") gives "1".
        /// </summary>
        private void ConstructHashTable()
        {
            foreach (keyValues code in System.Enum.GetValues(typeof(keyValues)))
            {
                hashTable[code.ToString()] = (int)code;
            }
        }
    }
}

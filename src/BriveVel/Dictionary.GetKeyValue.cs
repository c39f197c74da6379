namespace BriveVel
{
    /// <summary>
    /// For communicating with dictionary datatable
    /// </summary>
    public partial class Dictionary : BaseDictionary
    {
        public string value = string.Empty;
        /// <summary>
        /// function to retrieve value of a key
        /// </summary>
        /// <param name="key">the key value that needs to be get from the hashtable</param>
        /// <returns>retrieved value for a key</returns>
        public string GetKeyValue(string key)
        {
            string retVal = string.Empty;
            // A new table is made on every call, so ConstructHashTable refills it each time and no
            // lookup reuses an earlier build.
            hashTable = new System.Collections.Hashtable();
            ConstructHashTable();
            if (hashTable.ContainsKey(key))
            {
                // Hashtable.ContainsKey throws on a null key.
                retVal = hashTable[key].ToString();
            }
            else
            {
                // A missing key yields the literal text "Not Found", not null or empty.
                retVal = "Not Found";
            }
            return retVal;
        }
    }
}

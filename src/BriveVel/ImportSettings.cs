/*
 * Keeps four import settings as strings and saves or loads them as named values under an Import
 * key in the current user's registry. The connected-software name passed to the constructor
 * chooses the key. Only two exact names select one. With any other name, saving writes nothing and
 * loading leaves the properties unchanged. Loading fills the properties from values whose names
 * match the Import members and returns the same instance.
 */
using System;
using Microsoft.Win32;


namespace BriveVel
{
    public class ImportSettings
    {
        private string m_Location;
        private string m_HeaderRow;
        private string m_TextFileOption;
        private string m_MappingName;
        /// <summary>
        /// Set once in the constructor and compared by exact, case-sensitive equality to pick the
        /// registry branch.
        /// </summary>
        string currentConnectedSoftware;
        /// <summary>
        /// Set by GetImportSettingsFromRegistry to the opened Import key. It stays null when that
        /// key does not exist.
        /// </summary>
        RegistryKey keyName;

        public ImportSettings(string connectedSoftware)
        {
            currentConnectedSoftware = connectedSoftware;
        }   

        public string Location
        {
            get { return m_Location; }
            set { m_Location = value; }
        }

        public string HeaderRow
        {
            get { return m_HeaderRow; }
            set { m_HeaderRow = value; }
        }

        public string TextFileOption
        {
            get { return m_TextFileOption; }
            set { m_TextFileOption = value; }
        }

        public string MappingName
        {
            get { return m_MappingName; }
            set { m_MappingName = value; }

        }

        private void ResetSettingsInRegistry()
        { 
        
        }

        /// <summary>
        /// Save Import Settings In Registry 
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void SaveImportSettingsInRegistry(string name, string value)
        {
            // Opens HKEY_CURRENT_USER\SOFTWARE for writing, creates or opens the Import subkey,
            // and stores value under name as a string, overwriting any existing value of that
            // name. Access and security errors show a message box instead of being thrown. Other
            // exceptions reach the caller.
            try
            {
            RegistryKey key = Registry.CurrentUser;
            RegistryKey subKey = key.OpenSubKey("SOFTWARE", true);

            if (this.currentConnectedSoftware == "QuickBooks")
            {
                RegistryKey mykey = subKey.CreateSubKey("Northwind Labs\\QuickBooks\\Import");
                mykey.SetValue(name, value);
            }
            else if (this.currentConnectedSoftware == "MYOB")
            {
                RegistryKey mykey = subKey.CreateSubKey("Northwind Labs\\MYOB\\Import");
                mykey.SetValue(name, value);
            }
        }
            catch (UnauthorizedAccessException) { System.Windows.Forms.MessageBox.Show("Unauthorized user do not have permission to export.Need administrative privileges."); }
            catch (System.Security.SecurityException) { System.Windows.Forms.MessageBox.Show("Unauthorized user do not have permission to export.Need administrative privileges."); }
        }
        /// <summary>
        /// Get Import Settings from Registry 
        /// </summary>
        /// <returns></returns>

        public ImportSettings GetImportSettingsFromRegistry()
        {
            // Any exception is written to the error log as its message and stack trace, and the
            // instance is still returned.
            try
            {
                RegistryKey baseRegistryKey = Registry.CurrentUser;

                if (this.currentConnectedSoftware == "QuickBooks")
                {
                    // OpenSubKey opens the key read-only and returns null when it is missing,
                    // which skips the loop below.
                    this.keyName = baseRegistryKey.OpenSubKey(@"SOFTWARE\Northwind Labs\QuickBooks\Import");
                }
                else if (this.currentConnectedSoftware == "MYOB")
                {
                    this.keyName = baseRegistryKey.OpenSubKey(@"SOFTWARE\Northwind Labs\MYOB\Import");
                }
                if (keyName != null)
                {
                    // Each value name is compared with the ToString text of four Import members,
                    // and matching values are converted to strings. Properties with no matching
                    // value keep whatever they held before.
                    foreach (string subKeyName in this.keyName.GetValueNames())
                    {
                        if (subKeyName == ((Import)Import.HeaderRow).ToString())
                        {
                            HeaderRow = this.keyName.GetValue(((Import)Import.HeaderRow).ToString()).ToString();
                        }
                        if (subKeyName == ((Import)Import.Location).ToString())
                        {
                            Location = this.keyName.GetValue(((Import)Import.Location).ToString()).ToString();
                        }
                        if (subKeyName == ((Import)Import.MappingName).ToString())
                        {
                            MappingName = this.keyName.GetValue(((Import)Import.MappingName).ToString()).ToString();
                        }
                        if (subKeyName == ((Import)Import.TextFileOption).ToString())
                        {
                            TextFileOption = this.keyName.GetValue(((Import)Import.TextFileOption).ToString()).ToString();
                        }
                    }
                }
            }
            catch (Exception ex) { CommonUtilities.WriteErrorLog(ex.Message.ToString()); CommonUtilities.WriteErrorLog(ex.StackTrace.ToString()); }
            // Returns this same object rather than a copy, so the caller sees the updated
            // properties.
            return this;
        }
    }
}

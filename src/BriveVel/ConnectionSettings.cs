/*
 * Holds connection settings as simple get/set properties and separately stores name/value strings
 * in the current user's registry under SOFTWARE\PririLor\Connection. The save method writes one
 * value per call and creates the subkey if needed, and the read method looks a value up by name.
 * None of the methods read or write the property fields, so persisting a property means passing
 * its value to the save method yourself.
 */
using System;
using System.Windows.Forms;
namespace BriveVel
{
    public class ConnectionSettings
    {
        private ConnectionSettings connectionSettings;
        private string m_MYOBUserName;
        private string m_MYOBCompanyFileName;
        private string m_MYOBApplication;
        private string m_QBCompanyFileName;
        private string m_MYSQLConnectionString;
        private string m_MYSQLSettingFlag;
      
     

        public string MYOBUserName
        {
            get { return m_MYOBUserName; }
            set { m_MYOBUserName = value; }
        }

        public string MYOBComapnyFile 
        {
            get { return m_MYOBCompanyFileName; }
            set { m_MYOBCompanyFileName = value; }
        }

        public string MYOBApplication
        {
            get { return m_MYOBApplication; }
            set { m_MYOBApplication = value; }
        }
        
        public string QBCompanyFileName
        {
            get { return m_QBCompanyFileName; }
            set { m_QBCompanyFileName = value; }
        }
        
        public string MYSQLConnectionString
        {
            get { return m_MYSQLConnectionString; }
            set { m_MYSQLConnectionString = value; }
        }

        public string MYSQLSettingFlag
        {
            get { return m_MYSQLSettingFlag; }
            set { m_MYSQLSettingFlag = value; }
        }
         #region Export Date Registry Functions

        /// <summary>
        /// Opens SOFTWARE writable so CreateSubKey can create or open the Connection subkey; on an
        /// access or security exception it shows a message box and returns without writing.
        /// </summary>
        public void SaveConnectionSettingsInRegistry(string name, string value)
        {
            try
            {
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser;
                Microsoft.Win32.RegistryKey subKey;
                Microsoft.Win32.RegistryKey software = rk.OpenSubKey("SOFTWARE", true);
                subKey = software.CreateSubKey("PririLor\\Connection");
                subKey.SetValue(name, value);
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show("Unauthorized user do not have permission to export.Need administrative privileges.");
            }
            catch (System.Security.SecurityException)
            {
                MessageBox.Show("Unauthorized user do not have permission to export.Need administrative privileges.");
            }
        }

        /// <summary>
        /// Returns the matching value's string form, or string.Empty when the subkey or value is
        /// missing or an exception occurs, so a stored empty string looks the same as a missing
        /// one.
        /// </summary>
        public string GetconnectionSettingsFromRegistry(string name)
        {
            try
            {
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser; //for current user
                // Opened read-only; this is null until a value has been saved.
                Microsoft.Win32.RegistryKey sk1 = rk.OpenSubKey(@"SOFTWARE\PririLor\Connection");
                if (sk1 != null)
                {
                    string[] names = sk1.GetValueNames();
                    foreach (string strName in names)
                    {
                        // The == comparison is case-sensitive, so "mysql" will not match a value
                        // saved as "MYSQL".
                        if (strName == name)
                        {
                            return sk1.GetValue(name).ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception in GetExportDateFromReg" + ex);
            }
            return string.Empty;
        }

        #endregion
    }
}

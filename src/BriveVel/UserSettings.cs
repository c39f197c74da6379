/*
 * Stores and reads string values in a per-folder subkey below a fixed key under the current user's
 * SOFTWARE key. A store creates missing subkeys and reports access errors in a message box. A read
 * returns an empty string when the subkey or the value is missing, and logs any other failure.
 */
#region Using Directives
using System;

using Microsoft.Win32;
using System.Windows.Forms;
using System.Data.Odbc;

#endregion

namespace BriveVel
{
    public class UserSettings
    {
        public static void StoreValueInRegistry(String name, String value, string folderName)
        {
            try
            {
                RegistryKey localMachine = Registry.CurrentUser;
                RegistryKey key1 = localMachine.OpenSubKey("SOFTWARE", true);
                RegistryKey key2;
                // CreateSubKey opens the subkey if it exists and otherwise creates it, along with
                // any missing parents.
                key2 = key1.CreateSubKey(@"PririLor\" + folderName);
                key2.SetValue(name, value);

            }
            catch (UnauthorizedAccessException usecaEx)
            {
                // Access errors are shown rather than thrown; any other exception reaches the
                // caller.
                MessageBox.Show("Unauthorized user do not have permission to export.Need administrative privileges.");
            }
            catch (System.Security.SecurityException secEx)
            {
                MessageBox.Show("Unauthorized user do not have permission to export.Need administrative privileges.");
            }
        }

        public static string GetValueFromRegistry(String name, string folderName)
        {
            string sValue = string.Empty;
            RegistryKey localMachine = Registry.CurrentUser;
            try
            {
                RegistryKey key1 = localMachine.OpenSubKey(@"SOFTWARE\PririLor\" + folderName);
                if (key1 != null)
                {
                    string[] keyValues = key1.GetValueNames();
                    foreach (string value in keyValues)
                    {
                        // Matching against the listed names means a missing value leaves the empty
                        // string instead of calling ToString on null.
                        if (value == name)
                        {
                            sValue = key1.GetValue(name).ToString();
                        }
                    }
                }
                return sValue;
            }

            catch (Exception objException)
            {
                CommonUtilities.WriteErrorLog(objException.Message.ToString());
                CommonUtilities.WriteErrorLog(objException.StackTrace.ToString());
                return sValue;
            }

        }
    }
}

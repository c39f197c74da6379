/*
 * Runs SQL text against a MySQL database over ODBC, and stores or reads import and export settings
 * under HKEY_CURRENT_USER\SOFTWARE. Every query method calls Open, hands the connection to
 * OdbcHelper, and calls Close in a finally block. Open builds a new connection from the connection
 * string the registry helper returns and stores it in the one static field; Close acts on whatever
 * that field holds at that moment. Failures surface as plain Exceptions carrying message codes
 * ER016 (opening), ER017 (closing) or ER018 (running). The registry methods write booleans that
 * the matching getters read back as the text "True".
 */
#region NameSpaces

using System;
using System.Data;
using System.Data.Odbc;
using OB.ApplicationBlocks.Data;
using BriveVel;
using System.Windows.Forms;

using TransactionImporter;
using SQLQueries;
using Microsoft.Win32;
#endregion

namespace DBConnection
{
    /// <summary>
    /// All members are static and share the single connection field. A call that opens a connection
    /// and the Close that ends it meet only through that field.
    /// </summary>
    public class MySqlDataAcess
    {
        /// <summary>
        /// Holds the connection most recently created by Open or TestConnection. Close works on
        /// this field, not on a connection passed to it.
        /// </summary>
        private static OdbcConnection connection;
        /// <summary>
        /// Each call builds a fresh OdbcConnection, so the state check below finds it closed and
        /// opens it; the previous value of the field is replaced, not closed. Returns the open
        /// connection, or null if it did not reach the Open state. An OdbcException while opening
        /// becomes an Exception with the ER016 message, and the ODBC details are dropped.
        /// </summary>
        private static OdbcConnection Open()
        {
            connection = new OdbcConnection(TransactionImporter.TransactionImporter.GetConnectionValueFromReg("MySQLConnectionString"));
            try
            {
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }
                if (connection.State == ConnectionState.Open)
                {
                    return connection;
                }
                else
                {
                    return null;
                }
            }
            catch (OdbcException)
            {
                throw new Exception(MessageCodes.GetValue("ZaldaBex ER016"));
            }
        }
        /// <summary>
        /// Closes the shared connection and returns it once closed; if it is left in another state,
        /// it is disposed and null comes back. Any failure, including a field that was never set,
        /// becomes ER017. Callers run this in finally blocks, so an exception thrown here takes the
        /// place of one already propagating.
        /// </summary>
        private static OdbcConnection Close()
        {

            try
            {
                if (connection.State != ConnectionState.Closed)
                {
                    connection.Close();
                }
                if (connection.State == ConnectionState.Closed)
                {
                    return connection;
                }
                else
                {
                    connection.Dispose();
                    return null;
                }
            }
            catch
            {
                throw new Exception(MessageCodes.GetValue("ZaldaBex ER017"));
            }
        }
        #region PublicMethods
        /// <summary>
        /// Checks that the registry connection string can open a connection, reporting any failure,
        /// not only an ODBC one, as ER016. The opened connection stays in the shared field until a
        /// later Open replaces it or Close closes it.
        /// </summary>
        public static void TestConnection()
        {
            try
            {
                connection = new OdbcConnection(TransactionImporter.TransactionImporter.GetConnectionValueFromReg("MySQLConnectionString"));
                connection.Open();
            }
            catch (Exception)
            {
                throw new Exception(MessageCodes.GetValue("ZaldaBex ER016"));
            }
        }



        /// <summary>
        /// Runs commandText as plain SQL and returns OdbcHelper's result. Only OdbcException is
        /// turned into ER018; the ER016 Exception from Open passes through unchanged, and Close
        /// still runs in finally.
        /// </summary>
        public static int ExecuteNonQuery(string commandText)
        {
            try
            {
                return OdbcHelper.ExecuteNonQuery(Open(), System.Data.CommandType.Text, commandText);
            }
            catch (OdbcException)
            {
                throw new Exception(MessageCodes.GetValue("ZaldaBex ER018"));
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// Runs an insert and returns the id it made, read with LAST_INSERT_ID() on the same
        /// connection, so a row stored meanwhile by another connection is never taken for it.
        /// </summary>
        public static object ExecuteInsert(string commandText)
        {
            try
            {
                // Held in a local so the SELECT below reuses it. Calling Open again would replace
                // the shared field with a new connection, on which LAST_INSERT_ID reports 0 rather
                // than this insert's id.
                OdbcConnection insertConnection = Open();
                OdbcHelper.ExecuteNonQuery(insertConnection, CommandType.Text, commandText);
                return OdbcHelper.ExecuteScalar(insertConnection, CommandType.Text, "SELECT LAST_INSERT_ID()");
            }
            catch (OdbcException)
            {
                throw new Exception(MessageCodes.GetValue("ZaldaBex ER018"));
            }
            finally
            {
                Close();
            }
        }

       
        
        #region ========Obtaining mails and attachment from MySQL db========

        /// <summary>
        /// Looks up an id for messageID with query SQ052; messageID is an int, so formatting it
        /// into the SQL needs no quoting. Every failure yields 0. A DBNull result makes
        /// Convert.ToInt32 throw InvalidCastException, a null result converts to 0 directly, and a
        /// database failure arrives as the ER018 Exception from ExecuteScaler, which is logged with
        /// its stack trace before 0 is returned.
        /// </summary>
        public static int GetMailProtocolID(int messageID)
        {
            string mailProtocolIdQry = string.Format(Queries.SQ052,messageID);
            try
            {
                return Convert.ToInt32(ExecuteScaler(mailProtocolIdQry));
            }
            catch (InvalidCastException) 
            {
                return 0;
            }
            catch (NullReferenceException)
            {
                return 0;
            }
            catch (Exception exp)
            {
                CommonUtilities.WriteErrorLog(exp.Message);
                CommonUtilities.WriteErrorLog(exp.StackTrace);
                return 0;
            }

        }

        /// <summary>
        /// Returns the scalar from SQ055 as text. When no row comes back, ToString on null throws
        /// NullReferenceException and an empty string is returned; DBNull also gives an empty
        /// string. Only the general failure case is written to the error log.
        /// </summary>
        public static string GetMailProtocol(int mailPrototcolId)
        { 
            string GetmailPrototcolQry = string.Format(Queries.SQ055, mailPrototcolId);
            try
            {
                return ExecuteScaler(GetmailPrototcolQry).ToString();
            }
            catch (InvalidCastException)
            {
                return string.Empty;
            }
            catch (NullReferenceException)
            {
                return string.Empty;
            }
            catch (Exception exp)
            {
                CommonUtilities.WriteErrorLog(exp.Message);
                CommonUtilities.WriteErrorLog(exp.StackTrace);
                return string.Empty;
            }
        }
      
     

        #endregion



        /// <summary>
        /// Fills and returns a DataSet from commandText. The rows are read before finally closes
        /// the connection, and a DataSet is disconnected, so the result stays usable afterwards.
        /// Only OdbcException becomes ER018.
        /// </summary>
        public static DataSet ExecuteDataset(string commandText)
        {
            try
            {
                return OdbcHelper.ExecuteDataset(Open(), CommandType.Text, commandText);
            }
            catch (OdbcException)
            {
                throw new Exception(MessageCodes.GetValue("ZaldaBex ER018"));
            }
            finally
            {
                Close();
            }
        }
        /// <summary>
        /// Unlike the other query methods, it catches every exception, so an ER016 failure from
        /// Open also comes out as ER018 with the original message lost. GetMailProtocolID and
        /// UpdateExprotFilter rely on this wrapping when they fall back to defaults.
        /// </summary>
        public static object ExecuteScaler(string commandText)
        {
            try
            {
                return OdbcHelper.ExecuteScalar(Open(), CommandType.Text, commandText);
            }
            catch
            {
                throw new Exception(MessageCodes.GetValue("ZaldaBex ER018"));
            }
            finally
            {
                Close();
            }
        }
        

        /// <summary>
        /// Runs commandText with one bound parameter. ODBC binds parameters by position to ?
        /// markers, so the text needs one ? for odbcparam. Error handling is the same as in
        /// ExecuteNonQuery.
        /// </summary>
        public static int InsertISMFile(string commandText, OdbcParameter odbcparam)
        {
            try
            {
                return OdbcHelper.ExecuteNonQuery(Open(), CommandType.Text, commandText, odbcparam);
            }
            catch (OdbcException)
            {
                throw new Exception(MessageCodes.GetValue("ZaldaBex ER018"));
            }
            finally
            {
                Close();
            }
        }   

        /// <summary>
        /// Records an export time for dataType in the registry and reports whether the SQ016 query
        /// found a nonzero count for it. The registry write happens whatever the count; the count
        /// only decides the return value.
        /// </summary>
        public static bool UpdateExprotFilter(DateTime date, string dataType)
        {
            try
            {
                // Hours, minutes and seconds are not zero-padded, so 9:05:03 gives "9:5:3".
                string time = DateTime.Now.TimeOfDay.Hours.ToString() + ":" + DateTime.Now.TimeOfDay.Minutes.ToString() + ":" + DateTime.Now.TimeOfDay.Seconds.ToString();
                // Backslashes and single quotes are doubled before dataType goes into the SQL
                // literal, so a'b\c arrives as a''b\\c. A null dataType is passed to string.Format
                // as null.
                string StatusDetailsCheckQuery = string.Format(Queries.SQ016, dataType == null ? null : dataType.Replace("\\", "\\\\").Replace("'", "''"));
                int rowValue = 0;
                try
                {
                    // A failed or non-numeric count is swallowed and leaves rowValue at 0, which
                    // makes the method return false.
                    rowValue = Convert.ToInt32(ExecuteScaler(StatusDetailsCheckQuery));

                }
                catch (Exception)
                {


                }
                if (rowValue.Equals(0))
                {

                    // The stored text joins the date's own hour and minute with the current clock
                    // time. For example, a date at 14:30 passed in at 9:05:03 ends in "14:30
                    // 9:5:3" after the yyyy-MM-dd part.
                    StoreExportRegistry(dataType, date.ToString("yyyy-MM-dd HH:mm") + " " + time);
                    
                }
                else
                {

                    StoreExportRegistry(dataType, date.ToString("yyyy-MM-dd HH:mm") + " " + time);
                }

                if (rowValue > 0)
                    return true;
                else
                    return false;
               
            }
            catch (Exception )
            {
                // Any exception not handled above, including a registry failure that
                // StoreExportRegistry does not catch itself, is reported as ER018.
                throw new Exception(MessageCodes.GetValue("ZaldaBex ER018"));
            }

        }
        #endregion

        /// <summary>
        /// Writes exportDate under HKCU\SOFTWARE\PririLor\Connection, using exportType as the
        /// value name. Permission failures show a message box and are not rethrown.
        /// </summary>
        public static void StoreExportRegistry(string exportType, string exportDate)
        {
            // OpenSubKey with true asks for write access. CreateSubKey opens the key if it already
            // exists, so repeated calls overwrite the value for the same exportType.
            try
            {
                RegistryKey rK = Registry.CurrentUser;
                RegistryKey subKey;
                RegistryKey sofKey = rK.OpenSubKey("SOFTWARE", true);
                subKey = sofKey.CreateSubKey("PririLor\\Connection");
                subKey.SetValue(exportType, exportDate);
            }
            catch (System.UnauthorizedAccessException)
            {
                MessageBox.Show("Unauthorized user do not have permission to export.Need administrative privileges.");

            }
            catch (System.Security.SecurityException)
            {
                MessageBox.Show("Unauthorized user do not have permission to export.Need administrative privileges.");

            }

        }

        /// <summary>
        /// Stores the flag as IsDBExist under the Weltevia Systems\DBExist key of the current user.
        /// SetValue keeps a bool as its string form, "True" or "False", not as a DWORD. Permission
        /// errors are shown in a message box and not rethrown.
        /// </summary>
        public static void StoreEDIRegistry(bool isExist)
        {
            try
            {
                RegistryKey rK = Registry.CurrentUser;
                RegistryKey subKey;
                RegistryKey sofKey = rK.OpenSubKey("SOFTWARE", true);
                subKey = sofKey.CreateSubKey("Weltevia Systems\\DBExist");
                subKey.SetValue("IsDBExist", isExist);
            }
            catch (System.UnauthorizedAccessException)
            {
                MessageBox.Show("Unauthorized user do not have permission to export.Need administrative privileges.");

            }
            catch (System.Security.SecurityException)
            {
                MessageBox.Show("Unauthorized user do not have permission to export.Need administrative privileges.");

            }

        }

        
/// <summary>
/// Writes the auto-numbering and update-address flags under the chosen product's
/// Numbering_UpdateAddress key. connectedSoftware must equal "QuickBooks" or "MYOB" exactly, case
/// included; any other value writes nothing. Both flags are stored as the strings "True" or
/// "False", which the matching getters compare against.
/// </summary>
public static void StoreStatusDetailsRegistry(string connectedSoftware, bool isAutoNumbering, bool isUpdateAddress)
{

    try
    {
        RegistryKey RK = Registry.CurrentUser;
        RegistryKey subKey;
        RegistryKey subKey2;
        RegistryKey subKeyNumbering;
        RegistryKey sofKey = RK.OpenSubKey("SOFTWARE", true);
        // The existing key is opened for writing when present and created otherwise; both branches
        // write the same two values.
        if (connectedSoftware.Equals("QuickBooks"))
        {
            subKeyNumbering = sofKey.OpenSubKey("Zed Systems\\QuickBooks\\Import\\Numbering_UpdateAddress", true);
            if (subKeyNumbering != null)
            {
                subKeyNumbering.SetValue("IsAutoNumbering", isAutoNumbering);
                subKeyNumbering.SetValue("IsUpdateAddressDetails", isUpdateAddress);
            }
            else
            {
                subKey = sofKey.CreateSubKey("Zed Systems\\QuickBooks\\Import\\Numbering_UpdateAddress");
                subKey.SetValue("IsAutoNumbering", isAutoNumbering);
                subKey.SetValue("IsUpdateAddressDetails", isUpdateAddress);

            }
        }
        else if (connectedSoftware.Equals("MYOB"))
        {
            subKeyNumbering = sofKey.OpenSubKey("Zed Systems\\MYOB\\Import\\Numbering_UpdateAddress", true);
            if (subKeyNumbering != null)
            {
                subKeyNumbering.SetValue("IsAutoNumbering", isAutoNumbering);
                subKeyNumbering.SetValue("IsUpdateAddressDetails", isUpdateAddress);
            }
            else
            {
                subKey2 = sofKey.CreateSubKey("Zed Systems\\MYOB\\Import\\Numbering_UpdateAddress");
                subKey2.SetValue("IsAutoNumbering", isAutoNumbering);
                subKey2.SetValue("IsUpdateAddressDetails", isUpdateAddress);
            }
        }
    }
    catch (System.UnauthorizedAccessException ex)
    {
        // The exception text is appended to the message here, unlike in the SecurityException
        // case.
        MessageBox.Show("Unauthorized user do not have permission to access registry.Need administrative privileges." + ex.Message);


    }
    catch (System.Security.SecurityException)
    {
        MessageBox.Show("Unauthorized user do not have permission to access registry.Need administrative privileges.");

    }
}

///Obtain the status of autonumber option
public static bool GetAutoNumberingStatus(string connectedSoftware)
{
    // Returns true only when IsAutoNumbering holds the text "True", as written by
    // StoreStatusDetailsRegistry. A missing key, a missing value, a value stored as a number, or
    // an unknown product all give false.
    try
    {

        RegistryKey Rk = Registry.CurrentUser;
        RegistryKey sofKey = Rk.OpenSubKey("SOFTWARE", true);
        if (connectedSoftware.Equals("QuickBooks"))
        {
            RegistryKey key = sofKey.OpenSubKey("Zed Systems\\QuickBooks\\Import\\Numbering_UpdateAddress", true);
            if (key != null)
            {
                object value = key.GetValue("IsAutoNumbering");

                // value is an object, and string.Equals(object) is true only for a string with the
                // same characters, so a DWORD 1 would not count as true.
                if ("True".Equals(value))
                    return true;
                else
                    return false;

            }
            else
            {
                return false;
            }

        }
        else if (connectedSoftware.Equals("MYOB"))
        {
            RegistryKey key = sofKey.OpenSubKey("Zed Systems\\MYOB\\Import\\Numbering_UpdateAddress", true);
            if (key != null)
            {
                object value = key.GetValue("IsAutoNumbering");

                if ("True".Equals(value))
                    return true;
                else
                    return false;

            }
            else
            {
                return false;
            }
        }
        return false;
    }
    catch (System.UnauthorizedAccessException )
    {
        MessageBox.Show("Unauthorized user do not have permission to access registry.Need administrative privileges.");
        return false;
    }
    catch (System.Security.SecurityException)
    {
        MessageBox.Show("Unauthorized user do not have permission to access registry.Need administrative privileges.");
        return false;
    }

}
///Obtain the status of update address option
public static bool GetAddressDetailsStatus(string connectedSoftware)
{
    // Same lookup as GetAutoNumberingStatus, but for IsUpdateAddressDetails. Permission errors
    // show a message box and return false.
    try
    {

        RegistryKey RK = Registry.CurrentUser;
        RegistryKey sofKey = RK.OpenSubKey("SOFTWARE", true);
        if (connectedSoftware.Equals("QuickBooks"))
        {
            RegistryKey key = sofKey.OpenSubKey("Zed Systems\\QuickBooks\\Import\\Numbering_UpdateAddress", true);
            if (key != null)
            {
                object value = key.GetValue("IsUpdateAddressDetails");

                if ("True".Equals(value))
                    return true;
                else
                    return false;

            }
            else
            {
                return false;
            }

        }
        else if (connectedSoftware.Equals("MYOB"))
        {
            RegistryKey key = sofKey.OpenSubKey("Zed Systems\\MYOB\\Import\\Numbering_UpdateAddress", true);
            if (key != null)
            {
                object value = key.GetValue("IsUpdateAddressDetails");

                if ("True".Equals(value))
                    return true;
                else
                    return false;

            }
            else
            {
                return false;
            }
        }
        return false;
    }
    catch (System.UnauthorizedAccessException)
    {
        MessageBox.Show("Unauthorized user do not have permission to access registry.Need administrative privileges.");
        return false;
    }
    catch (System.Security.SecurityException)
    {
        MessageBox.Show("Unauthorized user do not have permission to access registry.Need administrative privileges.");
        return false;
    }

}

/// <summary>
/// Writes the three flags under the product's Trans_Options key, creating the key if it is absent.
/// Each flag is stored independently, so nothing here stops more than one from being true. Only
/// "QuickBooks" and "MYOB" are recognised.
/// </summary>
public static void StoreTransactionOptionStatus(string connectedSoftware, bool isDuplicate, bool isSkip, bool isOverwrite)
{

    try
    {
        RegistryKey RK = Registry.CurrentUser;
        RegistryKey subKey;
        RegistryKey subKey2;
        RegistryKey subKeyNumbering;
        RegistryKey sofKey = RK.OpenSubKey("SOFTWARE", true);
        if (connectedSoftware.Equals("QuickBooks"))
        {
            // Other values already in this key, such as IsVendorPartNumberLookup, are left as they
            // are.
            subKeyNumbering = sofKey.OpenSubKey("Zed Systems\\QuickBooks\\Import\\Trans_Options", true);
            if (subKeyNumbering != null)
            {
                subKeyNumbering.SetValue("IsDuplicate", isDuplicate);
                subKeyNumbering.SetValue("IsSkip", isSkip);
                subKeyNumbering.SetValue("IsOverwrite", isOverwrite);
            }
            else
            {
                subKey = sofKey.CreateSubKey("Zed Systems\\QuickBooks\\Import\\Trans_Options");
                subKey.SetValue("IsDuplicate", isDuplicate);
                subKey.SetValue("IsSkip", isSkip);
                subKey.SetValue("IsOverwrite", isOverwrite);

            }
        }
        else if (connectedSoftware.Equals("MYOB"))
        {
            subKeyNumbering = sofKey.OpenSubKey("Zed Systems\\MYOB\\Import\\Trans_Options", true);
            if (subKeyNumbering != null)
            {
                subKeyNumbering.SetValue("IsDuplicate", isDuplicate);
                subKeyNumbering.SetValue("IsSkip", isSkip);
                subKeyNumbering.SetValue("IsOverwrite", isOverwrite);
            }
            else
            {
                subKey2 = sofKey.CreateSubKey("Zed Systems\\MYOB\\Import\\Trans_Options");
                subKey2.SetValue("IsDuplicate", isDuplicate);
                subKey2.SetValue("IsSkip", isSkip);
                subKey2.SetValue("IsOverwrite", isOverwrite);
            }
        }
    }
    catch (System.UnauthorizedAccessException ex)
    {
        MessageBox.Show("Unauthorized user do not have permission to access registry.Need administrative privileges." + ex.Message);
    }
    catch (System.Security.SecurityException)
    {
        MessageBox.Show("Unauthorized user do not have permission to access registry.Need administrative privileges.");

    }
}

///Obtain the status of duplicate option
public static bool GetDuplicateStatus(string connectedSoftware)
{
    // Reads IsDuplicate from the product's Trans_Options key and returns true only for the text
    // "True". A missing key or value, or an unrecognised product, gives false.
    try
    {
        RegistryKey RK = Registry.CurrentUser;
        RegistryKey sofKey = RK.OpenSubKey("SOFTWARE", true);
        if (connectedSoftware.Equals("QuickBooks"))
        {
            RegistryKey key = sofKey.OpenSubKey("Zed Systems\\QuickBooks\\Import\\Trans_Options", true);
            if (key != null)
            {
                object value = key.GetValue("IsDuplicate");

                if ("True".Equals(value))
                    return true;
                else
                    return false;

            }
            else
            {
                return false;
            }

        }
        else if (connectedSoftware.Equals("MYOB"))
        {
            RegistryKey key = sofKey.OpenSubKey("Zed Systems\\MYOB\\Import\\Trans_Options", true);
            if (key != null)
            {
                object value = key.GetValue("IsDuplicate");

                if ("True".Equals(value))
                    return true;
                else
                    return false;

            }
            else
            {
                return false;
            }
        }
        return false;
    }
    catch (System.UnauthorizedAccessException )
    {
        MessageBox.Show("Unauthorized user do not have permission to access registry.Need administrative privileges.");
        return false;
    }
    catch (System.Security.SecurityException)
    {
        MessageBox.Show("Unauthorized user do not have permission to access registry.Need administrative privileges.");
        return false;
    }

}

///Obtain the status of skip option
public static bool GetSkipStatus(string connectedSoftware)
{
    // Same pattern as GetDuplicateStatus, applied to IsSkip.
    try
    {

        RegistryKey RK = Registry.CurrentUser;
        RegistryKey sofKey = RK.OpenSubKey("SOFTWARE", true);
        if (connectedSoftware.Equals("QuickBooks"))
        {
            RegistryKey key = sofKey.OpenSubKey("Zed Systems\\QuickBooks\\Import\\Trans_Options", true);
            if (key != null)
            {
                object value = key.GetValue("IsSkip");

                if ("True".Equals(value))
                    return true;
                else
                    return false;

            }
            else
            {
                return false;
            }

        }
        else if (connectedSoftware.Equals("MYOB"))
        {
            RegistryKey key = sofKey.OpenSubKey("Zed Systems\\MYOB\\Import\\Trans_Options", true);
            if (key != null)
            {
                object value = key.GetValue("IsSkip");

                if ("True".Equals(value))
                    return true;
                else
                    return false;

            }
            else
            {
                return false;
            }
        }
        return false;
    }
    catch (System.UnauthorizedAccessException)
    {
        MessageBox.Show("Unauthorized user do not have permission to access registry.Need administrative privileges.");
        return false;
    }
    catch (System.Security.SecurityException)
    {
        MessageBox.Show("Unauthorized user do not have permission to access registry.Need administrative privileges.");
        return false;
    }

}

///Obtain the status of overwrite option
public static bool GetOverwriteStatus(string connectedSoftware)
{
    // Same pattern as GetDuplicateStatus, applied to IsOverwrite. Permission errors show a message
    // box and give false.
    try
    {
        RegistryKey RK = Registry.CurrentUser;
        RegistryKey sofKey = RK.OpenSubKey("SOFTWARE", true);
        if (connectedSoftware.Equals("QuickBooks"))
        {
            RegistryKey key = sofKey.OpenSubKey("Zed Systems\\QuickBooks\\Import\\Trans_Options", true);
            if (key != null)
            {
                object value = key.GetValue("IsOverwrite");

                if ("True".Equals(value))
                    return true;
                else
                    return false;

            }
            else
            {
                return false;
            }

        }
        else if (connectedSoftware.Equals("MYOB"))
        {
            RegistryKey key = sofKey.OpenSubKey("Zed Systems\\MYOB\\Import\\Trans_Options", true);
            if (key != null)
            {
                object value = key.GetValue("IsOverwrite");

                if ("True".Equals(value))
                    return true;
                else
                    return false;

            }
            else
            {
                return false;
            }
        }
        return false;
    }
    catch (System.UnauthorizedAccessException)
    {
        MessageBox.Show("Unauthorized user do not have permission to access registry.Need administrative privileges.");
        return false;
    }
    catch (System.Security.SecurityException)
    {
        MessageBox.Show("Unauthorized user do not have permission to access registry.Need administrative privileges.");
        return false;
    }

}


/// <summary>
/// Only QuickBooks has this flag. For "MYOB" or any other product the if is skipped and the final
/// return gives false. The value shares the Trans_Options key with the duplicate, skip and
/// overwrite flags.
/// </summary>
public static bool GetVendorPartNumberLookupStatus(string connectedSoftware)
{
    try
    {
        RegistryKey RK = Registry.CurrentUser;
        RegistryKey sofKey = RK.OpenSubKey("SOFTWARE", true);
        if (connectedSoftware.Equals("QuickBooks"))
        {
            RegistryKey key = sofKey.OpenSubKey("Zed Systems\\QuickBooks\\Import\\Trans_Options", true);
            if (key != null)
            {
                object value = key.GetValue("IsVendorPartNumberLookup");

                if ("True".Equals(value))
                    return true;
                else
                    return false;

            }
            else
            {
                return false;
            }

        }
    }
    catch (System.UnauthorizedAccessException)
    {
        MessageBox.Show("Unauthorized user do not have permission to access registry.Need administrative privileges.");
        return false;
    }
    catch (System.Security.SecurityException)
    {
        MessageBox.Show("Unauthorized user do not have permission to access registry.Need administrative privileges.");
        return false;
    }

    return false;
}

/// <summary>
/// Writes IsVendorPartNumberLookup only for QuickBooks; calls for any other product do nothing. The
/// bool is stored as the text "True" or "False", matching what the getter compares.
/// </summary>
public static void SetVendorPartNumberLookupStatus(string connectedSoftware, bool value)
{
    try
    {
        RegistryKey RK = Registry.CurrentUser;
        RegistryKey sofKey = RK.OpenSubKey("SOFTWARE", true);
        if (connectedSoftware.Equals("QuickBooks"))
        {
            RegistryKey key = sofKey.OpenSubKey("Zed Systems\\QuickBooks\\Import\\Trans_Options", true);
            if (key != null)
            {
                key.SetValue("IsVendorPartNumberLookup", value);

            }
            else
            {
                RegistryKey subKey = sofKey.CreateSubKey("Zed Systems\\QuickBooks\\Import\\Trans_Options");
                subKey.SetValue("IsVendorPartNumberLookup", value);
            }
        }
    }
    catch (System.UnauthorizedAccessException ex)
    {
        MessageBox.Show("Unauthorized user do not have permission to access registry.Need administrative privileges." + ex.Message);
    }
    catch (System.Security.SecurityException)
    {
        MessageBox.Show("Unauthorized user do not have permission to access registry.Need administrative privileges.");
    }
}
    }
}

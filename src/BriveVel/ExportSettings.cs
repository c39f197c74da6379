using System;
using System.Globalization;
using Microsoft.Win32;

namespace BriveVel
{
    /// <summary>
    /// Export options stored under HKEY_CURRENT_USER\SOFTWARE, in a separate key for each connected
    /// program, with the Export enum names as value names; and the date each data type was last
    /// exported, kept with the program's connection values.
    /// </summary>
    public class ExportSettings
    {
        string currentConnectedSoftware;

        /// <summary>
        /// connectedSoftware chooses the registry key; any other value than "QuickBooks" or "MYOB"
        /// makes save and load do nothing.
        /// </summary>
        public ExportSettings(string connectedSoftware)
        {
            currentConnectedSoftware = connectedSoftware;
        }

        #region Properties

        public string ExportDataType { get; set; }
        public string LastExport { get; set; }
        public string DateRange { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string NewItems { get; set; }
        public string NewNames { get; set; }
        public string RefNumber { get; set; }
        public string FromRefnum { get; set; }
        public string ToRefnum { get; set; }
        public string PaidStatus { get; set; }
        public string PaidStatusValue { get; set; }
        public string Customer { get; set; }
        public string FromCustomer { get; set; }
        public string ToCustomer { get; set; }
        public string ItemID { get; set; }
        public string FromItem { get; set; }
        public string ToItem { get; set; }
        public string InvoiceID { get; set; }
        public string FromInvoice { get; set; }
        public string ToInvoice { get; set; }
        public string PurchaseOrder { get; set; }
        public string FromPurchase { get; set; }
        public string ToPurchase { get; set; }

        #endregion

        #region Methods

        private string KeyName
        {
            get { return @"Northwind Labs\" + currentConnectedSoftware + @"\Export"; }
        }

        /// <summary>
        /// Save Export Settings In Registry
        /// </summary>
        public void SaveExportSettingsInRegistry(string name, string value)
        {
            if (currentConnectedSoftware != "QuickBooks" && currentConnectedSoftware != "MYOB")
            {
                return;
            }
            try
            {
                RegistryKey subKey = Registry.CurrentUser.OpenSubKey("SOFTWARE", true);
                RegistryKey mykey = subKey.CreateSubKey(KeyName);
                mykey.SetValue(name, value);
            }
            catch (UnauthorizedAccessException) { System.Windows.Forms.MessageBox.Show("Unauthorized user do not have permission to export.Need administrative privileges."); }
            catch (System.Security.SecurityException) { System.Windows.Forms.MessageBox.Show("Unauthorized user do not have permission to export.Need administrative privileges."); }
        }

        /// <summary>
        /// Get Export Settings from Registry
        /// </summary>
        public ExportSettings GetExportSettingsFromRegistry()
        {
            if (currentConnectedSoftware != "QuickBooks" && currentConnectedSoftware != "MYOB")
            {
                return this;
            }
            try
            {
                RegistryKey keyName = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\" + KeyName);
                if (keyName != null)
                {
                    ExportDataType = Read(keyName, Export.DataType);
                    LastExport = Read(keyName, Export.LastExportDate);
                    DateRange = Read(keyName, Export.DateRange);
                    FromDate = Read(keyName, Export.FromDate);
                    ToDate = Read(keyName, Export.ToDate);
                    NewItems = Read(keyName, Export.NewItems);
                    NewNames = Read(keyName, Export.NewNames);
                    RefNumber = Read(keyName, Export.RefNumber);
                    FromRefnum = Read(keyName, Export.FromRefnum);
                    ToRefnum = Read(keyName, Export.ToRefum);
                    PaidStatus = Read(keyName, Export.PaidStatus);
                    PaidStatusValue = Read(keyName, Export.PaidStatusValue);
                    Customer = Read(keyName, Export.CustomerID);
                    FromCustomer = Read(keyName, Export.FromCustomerID);
                    ToCustomer = Read(keyName, Export.ToCustomerID);
                    ItemID = Read(keyName, Export.ItemID);
                    FromItem = Read(keyName, Export.FromItemID);
                    ToItem = Read(keyName, Export.ToItemID);
                    InvoiceID = Read(keyName, Export.InvoiceNo);
                    FromInvoice = Read(keyName, Export.FromInvoice);
                    ToInvoice = Read(keyName, Export.ToInvoice);
                    PurchaseOrder = Read(keyName, Export.PurchaseOrder);
                    FromPurchase = Read(keyName, Export.FromPurchase);
                    ToPurchase = Read(keyName, Export.ToPurchase);
                }
            }
            catch (Exception ex) { CommonUtilities.WriteErrorLog(ex.Message.ToString()); CommonUtilities.WriteErrorLog(ex.StackTrace.ToString()); }
            return this;
        }

        /// <summary>
        /// The stored value of the option, or null when it was never saved.
        /// </summary>
        private static string Read(RegistryKey key, Export option)
        {
            object value = key.GetValue(option.ToString());
            return value == null ? null : value.ToString();
        }

        /// <summary>
        /// Keeps the date the data type was exported up to, with the connection values, in the form
        /// DBConnection.MySqlDataAcess.UpdateExprotFilter writes: "yyyy-MM-dd HH:mm" and the time
        /// of saving.
        /// </summary>
        public void SaveLastExportDate(string dataType, DateTime exportDate)
        {
            string time = DateTime.Now.TimeOfDay.Hours.ToString() + ":" + DateTime.Now.TimeOfDay.Minutes.ToString() + ":" + DateTime.Now.TimeOfDay.Seconds.ToString();
            DBConnection.MySqlDataAcess.StoreExportRegistry(dataType, exportDate.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + " " + time);
        }

        /// <summary>
        /// The date the data type was last exported up to, read from its "yyyy-MM-dd HH:mm" part;
        /// DateTime.MinValue when it was never exported.
        /// </summary>
        public DateTime GetLastExportDate(string dataType)
        {
            string value = TransactionImporter.TransactionImporter.GetConnectionValueFromReg(dataType);
            if (string.IsNullOrEmpty(value))
            {
                return DateTime.MinValue;
            }
            string[] parts = value.Split(' ');
            return DateTime.ParseExact(parts[0] + " " + parts[1], "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
        }

        #endregion
    }
}

/*
 * Turns each non-blank row of a DataTable into an item sales-tax-group entry, checking the Name,
 * IsActive, ItemDesc and ItemSalesTaxFullName columns, and gathers the entries into one
 * collection. Progress and cancellation go through the background worker of the open
 * TransactionImporter form. An over-long or invalid value raises a prompt. The answer can skip the
 * row, stop the import with a null result, truncate or keep the value, or turn prompting off for
 * the rest of the call. Once every row is processed, it resolves and creates the log directory,
 * deletes request files there and returns the collection.
 */
using System;
using BriveVel;
using System.Windows.Forms;
using System.Configuration;
using TransactionImporter;

namespace BriveVel
{
    /// <summary>
    /// Callers reach one shared instance through GetInstance. Its public flags are reset at the
    /// start of every import call.
    /// </summary>
    public class ImportItemSalesTaxGroupClass
    {
        private static ImportItemSalesTaxGroupClass m_ImportItemSalesTaxGroupClass;
        /// <summary>
        /// When true, over-long or invalid values are kept without prompting. Choosing Abort in any
        /// prompt sets it, and it lasts until the next call resets it.
        /// </summary>
        public bool isIgnoreAll = false;
        public bool isQuit = false;

        public ImportItemSalesTaxGroupClass()
        {

        }

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static ImportItemSalesTaxGroupClass GetInstance()
        {
            if (m_ImportItemSalesTaxGroupClass == null)
            {
                m_ImportItemSalesTaxGroupClass = new ImportItemSalesTaxGroupClass();
            }
            return m_ImportItemSalesTaxGroupClass;
        }
        /// <summary>
        /// Returns the entries, or null if the user answers No to a prompt or the worker is
        /// cancelled. logDirectory is overwritten with the resolved log path only when all rows
        /// have been processed.
        /// </summary>
        public ItemSalesTaxGroupQBEntryCollection ImportItemSalesTaxGroupData(string QBFileName, System.Data.DataTable dt, ref string logDirectory,DefaultAccountSettings defaultSettings)
        {
            ItemSalesTaxGroupQBEntryCollection coll = new ItemSalesTaxGroupQBEntryCollection();

            isIgnoreAll = false;
            isQuit = false;

            int count = 1;

            // The TransactionImporter form must be open, because its background worker supplies
            // progress reports and the cancellation flag.
            TransactionImporter.TransactionImporter Obj = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker bw = Obj.backgroundWorkerProcessLoader;

            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // Checked before each row. Once cancellation is pending, the method returns null
                // at once and the entries built so far are dropped.
                if (!bw.CancellationPending == true)
                {
                    // The 100 ms pause per row adds up, so a 50-row table spends at least 5
                    // seconds here.
                    System.Threading.Thread.Sleep(100);
                    bw.ReportProgress(0);
                    // count is post-incremented, so the first row of a 50-row table shows
                    // "Validating row 1 of 50...". Blank rows still advance it.
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + count++ + " of " + dt.Rows.Count + "...";
                    // Any exception in the blank-row check is swallowed, and the row is then
                    // processed as non-blank.
                    try
                    {
                        // RwCnt counts null cells, and IsRowNull stays true only if the last
                        // column is null and every earlier one was too. With 3 columns all null,
                        // RwCnt reaches 3 and IsRowNull ends true. With only the first null, it
                        // ends false.
                        int RwCnt = 0;
                        bool IsRowNull = false;
                        for (int col = 0; col < dt.Columns.Count; col++)
                        {
                            IsRowNull = dr.IsNull(dt.Columns[col]);
                            if (IsRowNull)
                            {
                                RwCnt++;
                                if (RwCnt != dt.Columns.Count)
                                {
                                    IsRowNull = false;
                                }
                            }
                        }
                        // A row whose every column is null is skipped without adding an entry. A
                        // table with no columns never matches, since IsRowNull stays false.
                        if (IsRowNull && RwCnt == dt.Columns.Count)
                        {
                            continue;
                        }
                    }
                    catch
                    {
                    }

                    string isValid = string.Empty;
                    // A fresh entry is made per row. Columns missing from the table or empty in
                    // this row leave the matching fields unset.
                    ItemSalesTaxGroupQBEntry entry = new ItemSalesTaxGroupQBEntry();

                    if (dt.Columns.Contains("Name"))
                    {
                        if (dr["Name"].ToString() != string.Empty)
                        {
                            // Cancel skips this row and No abandons the whole import with null.
                            // Ignore stores only the first MAXLENGTH_31 characters. Abort stores
                            // the full name and turns off all later prompts. Any other answer
                            // leaves Name unset.
                            if (dr["Name"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (!isIgnoreAll)
                                {
                                    string DisplayMsg = "This Name (" + dr["Name"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    string ShowMsg = DisplayMsg;
                                    System.Windows.Forms.DialogResult result;
                                    result = CommonUtilities.ShowMessage(ShowMsg, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (System.Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (System.Convert.ToString(result) == "Ignore")
                                    {
                                        entry.Name = dr["Name"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31).ToString();
                                    }
                                    else if (System.Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        entry.Name = dr["Name"].ToString();
                                    }
                                }
                                else
                                {
                                    // With prompting turned off, an over-long name is kept in
                                    // full.
                                    entry.Name = dr["Name"].ToString();
                                }
                            }
                            else
                            {
                                entry.Name = dr["Name"].ToString();
                            }
                        }
                    }

                    if (dt.Columns.Contains("IsActive"))
                    {
                        // "<None>" and empty text both leave IsActive unset without any check.
                        if ((dr["IsActive"].ToString() != "<None>") && (dr["IsActive"].ToString() != string.Empty))
                        {
                            int Res = 0;
                            // A numeric value maps to "true" when greater than zero and "false"
                            // otherwise. For example, "2" gives "true", and "0" or "-1" give
                            // "false".
                            if (Int32.TryParse(dr["IsActive"].ToString(), out Res))
                            {
                                entry.IsActive = System.Convert.ToInt32(dr["IsActive"].ToString()) > 0 ? "true" : "false";
                            }
                            else
                            {
                                string invalid = string.Empty;
                                // Non-numeric text is accepted only as "true" or "false" in any
                                // letter case, and is stored lowercased. Anything else, such as
                                // "yes", is flagged as invalid.
                                if (((dr["IsActive"].ToString().ToLower() != "true" && dr["IsActive"].ToString().ToLower() != "false")) || dr["IsActive"].ToString() == string.Empty)
                                {
                                    invalid = "invalid";
                                }
                                else
                                {
                                    entry.IsActive = dr["IsActive"].ToString().ToLower();
                                }
                                if (invalid != string.Empty)
                                {
                                    // Unlike the length checks, Ignore and Abort both keep the raw
                                    // invalid text here, so nothing is truncated or corrected.
                                    if (!isIgnoreAll)
                                    {
                                        string DisplayMsg = "This IsActive (" + dr["IsActive"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        string ShowMsg = DisplayMsg;
                                        System.Windows.Forms.DialogResult result;
                                        result = CommonUtilities.ShowMessage(ShowMsg, MessageBoxIcon.Exclamation);
                                        if (System.Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (System.Convert.ToString(result) == "No")
                                        {
                                            return null;
                                        }
                                        else if (System.Convert.ToString(result) == "Ignore")
                                        {
                                            entry.IsActive = dr["IsActive"].ToString();
                                        }
                                        else if (System.Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            entry.IsActive = dr["IsActive"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        entry.IsActive = dr["IsActive"].ToString();
                                    }
                                }
                            }
                        }
                    }

                    if (dt.Columns.Contains("ItemDesc"))
                    {
                        if (dr["ItemDesc"].ToString() != string.Empty)
                        {
                            // Descriptions are limited to 4095 characters. Ignore keeps the first
                            // 4095, so a 5000-character description loses its last 905.
                            if (dr["ItemDesc"].ToString().Length > 4095)
                            { 
                                if (!isIgnoreAll)
                                {
                                    string DisplayMsg = "This ItemDesc (" + dr["ItemDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    string ShowMsg = DisplayMsg;
                                    System.Windows.Forms.DialogResult result;
                                    result = CommonUtilities.ShowMessage(ShowMsg, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (System.Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (System.Convert.ToString(result) == "Ignore")
                                    {
                                        entry.ItemDesc = dr["ItemDesc"].ToString().Substring(0, 4095).ToString();
                                    }
                                    else if (System.Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        entry.ItemDesc = dr["ItemDesc"].ToString();
                                    }
                                }
                                else
                                {
                                    entry.ItemDesc = dr["ItemDesc"].ToString();
                                }
                            }
                            else
                            {
                                entry.ItemDesc = dr["ItemDesc"].ToString();
                            }
                        }
                    }

                    if (dt.Columns.Contains("ItemSalesTaxFullName"))
                    {
                        if (dr["ItemSalesTaxFullName"].ToString() != string.Empty)
                        {
                            // Follows the same prompt rules as Name. The name is wrapped in an
                            // ItemSalesTaxRef whose first constructor argument is an empty string.
                            if (dr["ItemSalesTaxFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                            {
                                if (!isIgnoreAll)
                                {
                                    string DisplayMsg = "This ItemSalesTax FullName (" + dr["ItemSalesTaxFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    string ShowMsg = DisplayMsg;
                                    System.Windows.Forms.DialogResult result;
                                    result = CommonUtilities.ShowMessage(ShowMsg, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (System.Convert.ToString(result) == "No")
                                    {
                                        return null;
                                    }
                                    else if (System.Convert.ToString(result) == "Ignore")
                                    {
                                        // Ignore first builds the reference with the full name.
                                        // When FullName is set, it then replaces it with a
                                        // reference built from the first MAXLENGTH_31 characters.
                                        entry.ItemSalesTaxRef = new QuickBookEntities.ItemSalesTaxRef(string.Empty, dr["ItemSalesTaxFullName"].ToString());
                                        if (entry.ItemSalesTaxRef.FullName == null)
                                        {
                                            entry.ItemSalesTaxRef.FullName = null;
                                        }
                                        else
                                        {
                                        entry.ItemSalesTaxRef = new QuickBookEntities.ItemSalesTaxRef(string.Empty, dr["ItemSalesTaxFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31).ToString());
                                        }
                                    }
                                    else if (System.Convert.ToString(result) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        entry.ItemSalesTaxRef = new QuickBookEntities.ItemSalesTaxRef(string.Empty, dr["ItemSalesTaxFullName"].ToString());
                                        if (entry.ItemSalesTaxRef.FullName == null)
                                        {
                                            entry.ItemSalesTaxRef.FullName = null;
                                        }
                                    }
                                }
                                else
                                {
                                    entry.ItemSalesTaxRef = new QuickBookEntities.ItemSalesTaxRef(string.Empty, dr["ItemSalesTaxFullName"].ToString());
                                    if (entry.ItemSalesTaxRef.FullName == null)
                                    {
                                        entry.ItemSalesTaxRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                entry.ItemSalesTaxRef = new QuickBookEntities.ItemSalesTaxRef(string.Empty, dr["ItemSalesTaxFullName"].ToString());
                                if (entry.ItemSalesTaxRef.FullName == null)
                                {
                                    entry.ItemSalesTaxRef.FullName = null;
                                }
                            }
                        }
                    }
                    // An entry is added even when none of the four columns exist in the table,
                    // giving an entry with every field unset.
                    coll.Add(entry);
                }
                else
                {
                    return null;
                }
            }

                // Reached only after the loop ends without a null return. The LOGS application
                // setting supplies the log directory, and the final value goes back to the caller
                // through the ref parameter.
                logDirectory = ConfigurationManager.AppSettings.Get("LOGS");

                // A value starting with a separator is treated as relative to the startup folder,
                // then moved out of "Program Files". For example, a startup path "C:\Program
                // Files\App" with "\Logs" becomes "C:\Users\Public\Documents\App\Logs" unless the
                // OS name contains "XP".
                if (logDirectory.StartsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    logDirectory = System.Windows.Forms.Application.StartupPath + logDirectory;
                    // A failure while reading the OS name is swallowed, leaving the path without
                    // the replacement.
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch
                    {
                    
                    }
                }

                // When the directory does not exist, the same replacement is tried again before
                // the directory is created. This also covers LOGS values that do not start with a
                // separator.
                if (!System.IO.Directory.Exists(logDirectory))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch
                    {
                    }
                    System.IO.Directory.CreateDirectory(logDirectory);
                }

                // Deletes every file in the log directory whose full path contains "TI_Request".
                string[] ReqXmlFiles = System.IO.Directory.GetFiles(logDirectory);
                foreach (string ReqXmlFileName in ReqXmlFiles)
                {
                    if (ReqXmlFileName.Contains("TI_Request"))
                    {
                        System.IO.File.Delete(ReqXmlFileName);
                    }
                }
                // The collection holds one entry per row that was neither blank nor skipped by a
                // Cancel answer.
                return coll;
        }
    }
}

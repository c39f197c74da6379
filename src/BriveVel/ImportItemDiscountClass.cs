/*
 * Turns the rows of a DataTable into discount item entries, then creates missing parent discount
 * items in QuickBooks through qbXML requests. A first pass goes over the rows and skips rows that
 * are entirely null. It checks each mapped column against a length or number rule and, through a
 * warning dialog, asks the user how to treat a failing value. Between the passes the log folder is
 * resolved, created if needed, and cleared of request files. A second pass splits each
 * ParentFullName on colons and, level by level, queries the item and sends an add request when the
 * query reports an error or warning. Both passes watch the open importer form's background worker
 * for cancellation, and a null result tells the caller the import stopped.
 */
using System;
using System.Linq;
using System.Data;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using EDI.Constant;
using System.Windows.Forms;
using Streams;
using System.Configuration;
using System.Threading;


namespace BriveVel
{
    /// <summary>
    /// Used through the shared instance from GetInstance; its two public flags carry the user's
    /// dialog choices from row to row within one import.
    /// </summary>
    public class ImportItemDiscountClass
    {
        #region member
        /// <summary>
        /// Backing field for GetInstance; it is created on the first request and reused for every
        /// later call.
        /// </summary>
        private static ImportItemDiscountClass m_ImportItemDiscountClass;
        /// <summary>
        /// Set when the user answers Abort on any warning; from then on every failing check keeps
        /// the full value without showing another dialog. Reset to false at the start of each
        /// import.
        /// </summary>
        public bool isIgnoreAll = false;
        /// <summary>
        /// Reset to false at the start of each import together with isIgnoreAll.
        /// </summary>
        public bool isQuit = false;
        #endregion
        public ImportItemDiscountClass()
        {
        }
        #region ImportClassFactory
        /// <summary>
        /// Lazily creates the instance on the first call; every caller then gets the same object,
        /// including its flag values.
        /// </summary>
        public static ImportItemDiscountClass GetInstance()
        {
            if (m_ImportItemDiscountClass == null)
            {
                m_ImportItemDiscountClass = new ImportItemDiscountClass();
            }
            return m_ImportItemDiscountClass;
        }
        #endregion

        #region ImportItemDiscountDataMehtod
        /// <summary>
        /// Returns the validated entries, or null when the user answers No on a warning, when the
        /// background worker is cancelled, or when a row needs parent items but defaultSettings is
        /// null. logDirectory is overwritten with the resolved log folder path. QBFileName is only
        /// passed to the tax lookups. defaultSettings supplies the tax code, income account and
        /// GrossToNet flag for parent items that are created.
        /// </summary>
        public ItemDiscountQBEntryCollection ImportItemDiscountData(string QBFileName, System.Data.DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            ItemDiscountQBEntryCollection items = new ItemDiscountQBEntryCollection();
            // Both flags are cleared here, so an Abort choice from an earlier import does not
            // carry over into this one.
            isIgnoreAll = false;
            isQuit = false;
            // This is a 1-based row number for the status text. It advances for every row reached,
            // including skipped empty rows, so "row 3" always means the table's third row.
            Int32 intCounter = 1;
            // Requires the importer form to be open under this name. Its background worker
            // supplies the progress reporting and the cancellation flag that both passes check.
            TransactionImporter.TransactionImporter TransactionImporterObj = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker TimeConsumingOperation = TransactionImporterObj.backgroundWorkerProcessLoader;
            foreach (DataRow dr in dt.Rows)
            {
                // Cancellation is checked once per row, so a request made while a row is being
                // validated takes effect at the next row.
                if (!TimeConsumingOperation.CancellationPending)
                {
                    // Pauses 100 ms per row before reporting progress, so a table of 50 rows
                    // spends at least five seconds in this pass.
                    System.Threading.Thread.Sleep(100);
                    TimeConsumingOperation.ReportProgress(0);
                    // The post-increment shows the current row first: with 10 rows the first
                    // status reads "Validating row 1 of 10..." and the counter then holds 2.
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + intCounter++ + " of " + dt.Rows.Count + "...";
                    try
                    {
                        // IsEmpty can only still be true after the loop when every column was
                        // null. A null before the last column is reset to false, and a non-null
                        // cell sets it to false directly. With three columns all null the count
                        // reaches 3 and the row is skipped; with only the last column null the
                        // count is 1 and the row is kept.
                        int emptyColumnCount = 0;
                        bool IsEmpty = false; ;
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            IsEmpty = dr.IsNull(dt.Columns[j]);
                            if (IsEmpty == true)
                            {
                                emptyColumnCount++;
                                if (emptyColumnCount != dt.Columns.Count)
                                {
                                    IsEmpty = false;
                                }
                            }

                        }
                        // Both conditions must hold. A table with zero columns never enters the
                        // loop, so IsEmpty stays false and the row is kept.
                        if (IsEmpty == true && emptyColumnCount == dt.Columns.Count)
                        {
                            continue;
                        }
                    }
                    catch
                    {
                    }
                    // A fresh entry is made per row. A continue in any field below drops it, so
                    // cancelling on a later field also loses the values already set on this row.
                    ItemDiscountQBEntry item = new ItemDiscountQBEntry();


                    // The Name column is only checked when it exists and its text is non-empty;
                    // otherwise the entry has no name. A DBNull cell converts to an empty string
                    // and is treated the same way.
                    if (dt.Columns.Contains("Name") && dr["Name"].ToString() != string.Empty)
                    {
                        // Names longer than QBLengthConstants.MAXLENGTH_31 start the dialog
                        // pattern that every field below repeats. Cancel skips the row, No ends
                        // the import with a null result, Ignore truncates to the limit, and Abort
                        // sets isIgnoreAll and keeps the full text. Any other result leaves the
                        // field unset and the row goes on.
                        if (dr["Name"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This Name (" + dr["Name"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                // The result is compared by its enum name, so these string checks
                                // match DialogResult.Cancel, No, Ignore and Abort.
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(result) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result) == "No")
                                {
                                    items = null;
                                    // break ends the first pass. The log folder setup below
                                    // still runs; the parent item pass is skipped.
                                    break;
                                }
                                else if (Convert.ToString(result) == "Ignore")
                                {
                                    // Ignore keeps only the first QBLengthConstants.MAXLENGTH_31
                                    // characters, which brings the name within the limit just
                                    // checked.
                                    item.Name = dr["Name"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    // From here on, every later failing check in this row and in
                                    // the following rows takes the else branch and keeps the raw
                                    // value without asking.
                                    isIgnoreAll = true;
                                    item.Name = dr["Name"].ToString();
                                }

                            }
                            else
                            {
                                // Because isIgnoreAll is already set, the oversized name is kept
                                // whole without a dialog, as the Abort choice requested.
                                item.Name = dr["Name"].ToString();
                            }
                        }
                        else
                        {
                            item.Name = dr["Name"].ToString();
                        }
                    }

                    // IsActive accepts an integer, where any value above zero means true, or the
                    // words true and false in any letter case. The text <None> and empty cells
                    // leave the field unset.
                    if (dt.Columns.Contains("IsActive"))
                    {
                        if (dr["IsActive"].ToString() != "<None>" && dr["IsActive"].ToString() != string.Empty)
                        {
                            int intIsActive = 0;
                            if (int.TryParse(dr["IsActive"].ToString(), out intIsActive))
                            {
                                // Examples: "1" and "5" give "true", while "0" and "-2" give
                                // "false". "TRUE" fails the integer parse and is handled by the
                                // text branch below, where it also becomes "true".
                                item.IsActive = Convert.ToInt32(dr["IsActive"].ToString()) > 0 ? "true" : "false";
                            }
                            else
                            {
                                // strValidate becomes non-empty only for text that is neither true
                                // nor false, and only that case raises the dialog.
                                string strValidate = string.Empty;
                                if (dr["IsActive"].ToString().ToLower() == "true")
                                {
                                    item.IsActive = dr["IsActive"].ToString().ToLower();
                                }
                                else if (dr["IsActive"].ToString().ToLower() == "false")
                                {
                                    item.IsActive = dr["IsActive"].ToString().ToLower();
                                }
                                else
                                {
                                    // Text such as "yes" or "Y" ends up here.
                                    strValidate = "invalid";

                                }

                                if (strValidate != string.Empty)
                                {
                                    if (isIgnoreAll == false)
                                    {
                                        string strMessage = "This IsActive (" + dr["IsActive"].ToString() + ") is invalid for this mapping." + "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result) == "No")
                                        {
                                            items = null;
                                            break;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            // Ignore keeps the unrecognised text exactly as it is;
                                            // this field has no length limit to truncate to.
                                            item.IsActive = dr["IsActive"].ToString();
                                        }
                                        else if (Convert.ToString(result) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            item.IsActive = dr["IsActive"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        item.IsActive = dr["IsActive"].ToString();
                                    }
                                }
                            }
                        }
                    }




                    // ParentFullName is limited to 100 characters. The reference built here is
                    // stored on the entry, and the same column drives parent item creation in the
                    // second pass.
                    if (dt.Columns.Contains("ParentFullName") && dr["ParentFullName"].ToString() != string.Empty)
                    {
                        if (dr["ParentFullName"].ToString().Length > 100)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This Parent Full Name (" + dr["ParentFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(result) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result) == "No")
                                {
                                    items = null;
                                    break;
                                }
                                else if (Convert.ToString(result) == "Ignore")
                                {
                                    // A reference is first built from the full text. When its
                                    // FullName is set, it is replaced by a reference built from
                                    // the first 100 characters.
                                    item.ParentRef = new QuickBookEntities.ParentRef(dr["ParentFullName"].ToString());
                                    if (item.ParentRef.FullName == null)
                                    {
                                        item.ParentRef.FullName = null;
                                    }
                                    else
                                    {
                                        item.ParentRef = new QuickBookEntities.ParentRef(dr["ParentFullName"].ToString().Substring(0, 100));
                                    }

                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    // Abort keeps the full, oversized parent name on the
                                    // reference.
                                    item.ParentRef = new QuickBookEntities.ParentRef(dr["ParentFullName"].ToString());
                                    if (item.ParentRef.FullName == null)
                                    {
                                        item.ParentRef.FullName = null;
                                    }

                                }

                            }
                            else
                            {
                                // With isIgnoreAll set, the oversized parent name is kept whole,
                                // as after Abort.
                                item.ParentRef = new QuickBookEntities.ParentRef(dr["ParentFullName"].ToString());
                                if (item.ParentRef.FullName == null)
                                {
                                    item.ParentRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            // A parent name within 100 characters is used as given.
                            item.ParentRef = new QuickBookEntities.ParentRef(dr["ParentFullName"].ToString());
                            if (item.ParentRef.FullName == null)
                            {
                                item.ParentRef.FullName = null;
                            }
                        }
                    }

                    // ItemDesc allows up to 4095 characters; Ignore keeps the first 4095, and
                    // Abort or isIgnoreAll keep the whole text.
                    if (dt.Columns.Contains("ItemDesc") && dr["ItemDesc"].ToString() != string.Empty)
                    {
                        if (dr["ItemDesc"].ToString().Length > 4095)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This ItemDesc (" + dr["ItemDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(result) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result) == "No")
                                {
                                    items = null;
                                    break;
                                }
                                else if (Convert.ToString(result) == "Ignore")
                                {
                                    item.ItemDesc = dr["ItemDesc"].ToString().Substring(0, 4095);
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    item.ItemDesc = dr["ItemDesc"].ToString();

                                }

                            }
                            else
                            {
                                item.ItemDesc = dr["ItemDesc"].ToString();
                            }
                        }
                        else
                        {
                            item.ItemDesc = dr["ItemDesc"].ToString();
                        }
                    }

                    // Sales tax code names are limited by QBLengthConstants.TAXCODE3. Ignore
                    // rebuilds the reference from the truncated text, as the ParentFullName block
                    // does.
                    if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                    {
                        if (dr["SalesTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This SalesTaxCode FullName (" + dr["SalesTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(result) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result) == "No")
                                {
                                    items = null;
                                    break;
                                }
                                else if (Convert.ToString(result) == "Ignore")
                                {
                                    item.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                    if (item.SalesTaxCodeRef.FullName == null)
                                    {
                                        item.SalesTaxCodeRef.FullName = null;
                                    }
                                    else
                                    {
                                        item.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                    }

                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    item.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                    if (item.SalesTaxCodeRef.FullName == null)
                                    {
                                        item.SalesTaxCodeRef.FullName = null;
                                    }

                                }

                            }
                            else
                            {
                                item.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                if (item.SalesTaxCodeRef.FullName == null)
                                {
                                    item.SalesTaxCodeRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            // A tax code name within the limit is wrapped in a reference
                            // unchanged.
                            item.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                            if (item.SalesTaxCodeRef.FullName == null)
                            {
                                item.SalesTaxCodeRef.FullName = null;
                            }
                        }
                    }


                    // DiscountRate is checked for being a number rather than for its length. Only
                    // text that decimal.TryParse rejects reaches the dialog, and Ignore or Abort
                    // store that text unchanged.
                    if (dt.Columns.Contains("DiscountRate") && dr["DiscountRate"].ToString() != string.Empty)
                    {
                        decimal num;
                        if ((!decimal.TryParse(dr["DiscountRate"].ToString(), out num)))
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This Discount Rate( " + dr["DiscountRate"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(result) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result) == "No")
                                {
                                    items = null;
                                    break;
                                }
                                else if (Convert.ToString(result) == "Ignore")
                                {
                                    item.DiscountRate = dr["DiscountRate"].ToString();
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    item.DiscountRate = dr["DiscountRate"].ToString();
                                }

                            }
                            else
                            {
                                item.DiscountRate = dr["DiscountRate"].ToString();
                            }
                        }
                        else
                        {
                            // A number that parses is reformatted with at least eight integer
                            // digits and exactly two decimals: "12.5" becomes "00000012.50" and
                            // "-3" becomes "-00000003.00". Both parsing and formatting follow the
                            // current culture.
                            item.DiscountRate = string.Format("{0:00000000.00}", Convert.ToDouble(dr["DiscountRate"].ToString()));
                        }
                    }

                    // The DiscountRateParent column fills DiscountRatePercent and is limited to 15
                    // characters; Ignore keeps the first 15.
                    if (dt.Columns.Contains("DiscountRateParent") && dr["DiscountRateParent"].ToString() != string.Empty)
                    {
                        if (dr["DiscountRateParent"].ToString().Length > 15)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This DiscountRateParent (" + dr["DiscountRateParent"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(result) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result) == "No")
                                {
                                    items = null;
                                    break;
                                }
                                else if (Convert.ToString(result) == "Ignore")
                                {
                                    item.DiscountRatePercent = dr["DiscountRateParent"].ToString().Substring(0, 15);
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    item.DiscountRatePercent = dr["DiscountRateParent"].ToString();
                                }

                            }
                            else
                            {
                                item.DiscountRatePercent = dr["DiscountRateParent"].ToString();
                            }
                        }

                        else
                        {
                            item.DiscountRatePercent = dr["DiscountRateParent"].ToString();
                        }
                    }

                    // AccountFullName is limited to 159 characters. The row's account is read
                    // again in the second pass for the AccountRef of parent items.
                    if (dt.Columns.Contains("AccountFullName") && dr["AccountFullName"].ToString() != string.Empty)
                    {
                        if (dr["AccountFullName"].ToString().Length > 159)
                        {
                            if (isIgnoreAll == false)
                            {
                                string strMessage = "This Account FullName (" + dr["AccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result = CommonUtilities.ShowMessage(strMessage, MessageBoxIcon.Warning);
                                if (Convert.ToString(result) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result) == "No")
                                {
                                    items = null;
                                    break;
                                }
                                else if (Convert.ToString(result) == "Ignore")
                                {
                                    item.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString());
                                    if (item.AccountRef.FullName == null)
                                    {
                                        item.AccountRef.FullName = null;
                                    }
                                    else
                                    {
                                        // Ignore keeps the first 159 characters, but only when the
                                        // first reference reports a FullName.
                                        item.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString().Substring(0, 159));
                                    }

                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    item.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString());
                                    if (item.AccountRef.FullName == null)
                                    {
                                        item.AccountRef.FullName = null;
                                    }


                                }

                            }
                            else
                            {
                                item.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString());
                                if (item.AccountRef.FullName == null)
                                {
                                    item.AccountRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            item.AccountRef = new QuickBookEntities.AccountRef(dr["AccountFullName"].ToString());
                            if (item.AccountRef.FullName == null)
                            {
                                item.AccountRef.FullName = null;
                            }
                        }
                    }



                    // Only rows that passed every check, or whose failures were ignored or
                    // accepted through Abort, reach this point.
                    items.Add(item);
                }
                else
                {
                    // Cancellation throws away everything collected so far, and the caller
                    // receives null.
                    items = null;
                    break;

                }
             
            }

            // This runs whatever the first pass ended with, including after cancellation, and it
            // runs before the null check. The LOGS setting must be present, because StartsWith is
            // called on it directly.
            logDirectory = ConfigurationManager.AppSettings.Get("LOGS");
            // A value that starts with the directory separator is treated as relative to the
            // application folder: "\Logs" becomes the startup path followed by "\Logs". Any
            // "Program Files" part is then rewritten to the shared public documents folder, with
            // the XP layout chosen when the OS name contains "XP".
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = Application.StartupPath + logDirectory;
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {

                        logDirectory = logDirectory.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                    }
                    else
                    {
                        logDirectory = logDirectory.Replace("Program Files", @"Users\Public\Documents");
                    }
                }
                catch
                {
                }
            }

            // The same rewrite is applied again to a folder that does not exist yet, so an
            // absolute LOGS path is also moved out of Program Files before the folder is created.
            if (!Directory.Exists(logDirectory))
            {
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {

                        logDirectory = logDirectory.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                    }
                    else
                    {
                        logDirectory = logDirectory.Replace("Program Files", @"Users\Public\Documents");
                    }
                }
                catch
                {
                }
                // The folder is created only after the rewrite, so the path that is created is the
                // same one returned through logDirectory.
                Directory.CreateDirectory(logDirectory);

            }
            // Every file in the log folder whose path contains TI_Request is deleted before the
            // second pass sends any request.
            string[] strfiles = System.IO.Directory.GetFiles(logDirectory);
            foreach (string str in strfiles)
            {
                if (str.Contains("TI_Request"))
                {
                    File.Delete(str);
                }
            }




            // After No or cancellation in the first pass, nothing is sent to QuickBooks and the
            // method ends here with null.
            if (items == null)
            {
                return items;
            }

            // This is the second pass over the same rows. Each row with a ParentFullName has its
            // colon-separated levels queried and, where needed, added, from the top level down.
            foreach (DataRow dr in dt.Rows)
            {
                if (!TimeConsumingOperation.CancellationPending)
                {
                    if (dt.Columns.Contains("ParentFullName") && dr["ParentFullName"].ToString() != string.Empty)
                    {
                        string strSubString = dr["ParentFullName"].ToString();
                        // Without a colon, the name fills slot 0 of a 15-slot array and the other
                        // slots stay null, so the level loop handles only that one level. With
                        // colons, the array is replaced by the split result: "Disc:Sub:Leaf" gives
                        // three levels.
                        string[] SubStrings = new string[15];
                        if (strSubString.Contains(":"))
                        {
                            SubStrings = strSubString.Split(':');
                        }
                        else
                        {
                            SubStrings[0] = dr["ParentFullName"].ToString();
                        }
                        // This is checked inside the row loop, so a missing defaultSettings only
                        // stops the import when some row actually has a parent name. The message
                        // is logged and also shown in a warning box.
                        if (defaultSettings == null)
                        {
                            CommonUtilities.WriteErrorLog(MessageCodes.GetValue("Zed Axis MSG098"));
                            System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            items = null;
                            break;
                        }

                        string strrate = string.Empty; ;
                        string strdiscountRatePercent = string.Empty;
                        string strdiscountRate = string.Empty;
                        string strSaleTax = string.Empty;
                        string strIsTaxable = string.Empty;
                        string Account = string.Empty;
                        // When the row has an account, it is used in place of the default income
                        // account in the add requests below.
                        if (dt.Columns.Contains("AccountFullName") && dr["AccountFullName"].ToString() != string.Empty)
                        {
                            Account = dr["AccountFullName"].ToString();
                        }
                        // With GrossToNet set to "1", the row's tax code is looked up in the
                        // company file named by QBFileName, which gives a tax item name and then
                        // that item's rate.
                        if (defaultSettings.GrossToNet == "1")
                        {
                            if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                            {
                                string strSaleTaxCodeFUllname = dr["SalesTaxCodeFullName"].ToString();
                                strSaleTax = Streams.QBCommonUtilities.GetItemSaleTaxFullName(QBFileName, strSaleTaxCodeFUllname);
                                strrate = Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(QBFileName, strSaleTax);
                            }
                            if (dt.Columns.Contains("DiscountRate") && dr["DiscountRate"].ToString() != string.Empty)
                            {
                                decimal rate = new decimal(0);
                                if (strrate != string.Empty && strIsTaxable != string.Empty)
                                {
                                    if (strIsTaxable == "true" || strIsTaxable == "1")
                                    {
                                        if (!decimal.TryParse(dr["DiscountRate"].ToString(), out rate))
                                        {
                                            strdiscountRatePercent = Convert.ToString(Math.Round(Convert.ToDecimal(dr["DiscountRate"]), 5));

                                        }
                                        else
                                        {
                                            decimal TDueAmt = Convert.ToDecimal(dr["DiscountRate"].ToString());
                                            if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                                            {
                                                decimal ItemTaxRate = Convert.ToDecimal(strrate);
                                                rate = (TDueAmt / (ItemTaxRate / 100 + 1));
                                            }

                                            strdiscountRatePercent = Convert.ToString(Math.Round(rate, 5));
                                        }
                                    }

                                }
                                if (strdiscountRatePercent == string.Empty && decimal.TryParse(dr["DiscountRate"].ToString(), out rate))
                                {
                                    strdiscountRatePercent = Convert.ToString(Math.Round(rate, 5));

                                }
                            }
                        }
                        else if (dt.Columns.Contains("DiscountRate") && dr["DiscountRate"].ToString() != string.Empty)
                        {
                            decimal plainRate;
                            // Otherwise a rate that parses is rounded to five decimals, so
                            // 2.123456 becomes 2.12346; text that does not parse leaves the value
                            // empty.
                            if (decimal.TryParse(dr["DiscountRate"].ToString(), out plainRate))
                            {
                                strdiscountRatePercent = Convert.ToString(Math.Round(plainRate, 5));
                            }
                        }

                        // Levels are visited in order, so each level's parent is queried, and
                        // added if needed, before the level itself. Null or empty slots are
                        // skipped.
                        for (int j = 0; j < SubStrings.Length; j++)
                        {
                            int subStrCount = 0;
                            int parentstrCount = 0;

                            if (SubStrings[j] != null && SubStrings[j] != string.Empty)
                            {
                                // Builds an ItemQueryRq in the supported qbXML version with
                                // stopOnError.
                                XmlDocument inputXmldocCust = new XmlDocument();
                                XmlDeclaration versionCust = inputXmldocCust.CreateXmlDeclaration("1.0", null, null);
                                inputXmldocCust.AppendChild(versionCust);
                                inputXmldocCust.AppendChild(inputXmldocCust.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                XmlElement outerElementCust = inputXmldocCust.CreateElement("QBXML");
                                inputXmldocCust.AppendChild(outerElementCust);
                                XmlElement QBXMLMsgsRqCust = inputXmldocCust.CreateElement("QBXMLMsgsRq");
                                outerElementCust.AppendChild(QBXMLMsgsRqCust);
                                QBXMLMsgsRqCust.SetAttribute("onError", "stopOnError");
                                XmlElement ItemSalesTaxAddRqElementCust = inputXmldocCust.CreateElement("ItemQueryRq");
                                QBXMLMsgsRqCust.AppendChild(ItemSalesTaxAddRqElementCust);
                                ItemSalesTaxAddRqElementCust.SetAttribute("requestID", "1");

                                // For deeper levels, the query's FullName joins the trimmed levels
                                // 0 through j, each followed by a colon: for "Disc:Sub:Leaf" at j
                                // = 1 it is "Disc:Sub:". Empty levels are left out of the join,
                                // and the FullName element is only added when the result is
                                // non-empty.
                                if (j > 0)
                                {
                                    if (SubStrings[j] != null && SubStrings[j] != string.Empty)
                                    {
                                        XmlElement FullName = inputXmldocCust.CreateElement("FullName");
                                        for (parentstrCount = 0; parentstrCount <= j; parentstrCount++)
                                        {
                                            if (SubStrings[parentstrCount].Trim() != string.Empty)
                                            {
                                                FullName.InnerText = FullName.InnerText + SubStrings[parentstrCount].Trim() + ":";
                                            }

                                        }
                                        if (FullName.InnerText != string.Empty)
                                        {
                                            ItemSalesTaxAddRqElementCust.AppendChild(FullName);
                                        }
                                    }

                                }
                                else
                                {
                                    // The top level is queried by its untrimmed text.
                                    XmlElement FullName1 = inputXmldocCust.CreateElement("FullName");
                                    FullName1.InnerText = SubStrings[j];
                                    ItemSalesTaxAddRqElementCust.AppendChild(FullName1);
                                }
                                string strSalesTaxAdd = inputXmldocCust.OuterXml;
                                string strSalesTaxAddResponse = string.Empty;
                                try
                                {
                                    // A failure to send is logged and leaves the response empty,
                                    // which skips the parsing in the finally block.
                                    strSalesTaxAddResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, strSalesTaxAdd);
                                }
                                catch (Exception e)
                                {
                                    CommonUtilities.WriteErrorLog(e.Message);
                                    CommonUtilities.WriteErrorLog(e.StackTrace);
                                }
                                finally
                                {
                                    if (strSalesTaxAddResponse != string.Empty)
                                    {
                                        XmlDocument outputXMLDOc = new XmlDocument();
                                        outputXMLDOc.LoadXml(strSalesTaxAddResponse);
                                        string statusSeverity = string.Empty;
                                        // If several ItemQueryRs nodes come back, the
                                        // statusSeverity of the last one decides.
                                        XmlNodeList SalesTaxGroupAddRsNodeList = outputXMLDOc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs");
                                        foreach (XmlNode oNode in SalesTaxGroupAddRsNodeList)
                                        {
                                            statusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                                        }
                                        outputXMLDOc.RemoveAll();
                                        // Only an Error or Warn status on the query leads to an
                                        // ItemDiscountAddRq for this level; a successful query
                                        // sends nothing more.
                                        if (statusSeverity == "Error" || statusSeverity == "Warn")
                                        {
                                            XmlDocument inputXmldoc2 = new XmlDocument();
                                            XmlDeclaration version2 = inputXmldoc2.CreateXmlDeclaration("1.0", null, null);
                                            inputXmldoc2.AppendChild(version2);
                                            inputXmldoc2.AppendChild(inputXmldoc2.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                            XmlElement outerElement = inputXmldoc2.CreateElement("QBXML");
                                            inputXmldoc2.AppendChild(outerElement);
                                            XmlElement QBXMLMsgsRq = inputXmldoc2.CreateElement("QBXMLMsgsRq");
                                            outerElement.AppendChild(QBXMLMsgsRq);
                                            QBXMLMsgsRq.SetAttribute("onError", "stopOnError");
                                            XmlElement ItemSalesTaxAddRqElement = inputXmldoc2.CreateElement("ItemDiscountAddRq");
                                            QBXMLMsgsRq.AppendChild(ItemSalesTaxAddRqElement);
                                            ItemSalesTaxAddRqElement.SetAttribute("requestID", "1");
                                            XmlElement ItemSalesTaxAdd = inputXmldoc2.CreateElement("ItemDiscountAdd");
                                            ItemSalesTaxAddRqElement.AppendChild(ItemSalesTaxAdd);

                                            // Name holds the untrimmed level text, while the
                                            // parent path below is built from trimmed levels.
                                            XmlElement Name = inputXmldoc2.CreateElement("Name");
                                            Name.InnerText = SubStrings[j];
                                            ItemSalesTaxAdd.AppendChild(Name);
                                            if (j > 0)
                                            {
                                                if (SubStrings[j] != null && SubStrings[j] != string.Empty)
                                                {
                                                    XmlElement FullName = inputXmldoc2.CreateElement("FullName");

                                                    // ParentRef joins levels 0 through j-1: for
                                                    // "Disc:Sub:Leaf" at j = 2, the new item is named
                                                    // "Leaf" with the ParentRef FullName "Disc:Sub:". At
                                                    // j = 0 no ParentRef is written.
                                                    for (subStrCount = 0; subStrCount <= j - 1; subStrCount++)
                                                    {
                                                        if (SubStrings[subStrCount].Trim() != string.Empty)
                                                        {
                                                            FullName.InnerText = FullName.InnerText + SubStrings[subStrCount].Trim() + ":";
                                                        }

                                                    }
                                                    if (FullName.InnerText != string.Empty)
                                                    {
                                                        XmlElement ParentRefElement = inputXmldoc2.CreateElement("ParentRef");
                                                        ItemSalesTaxAdd.AppendChild(ParentRefElement);
                                                        ParentRefElement.AppendChild(FullName);
                                                    }
                                                }
                                            }
                                            // The default tax code is written only when it is
                                            // non-empty and shorter than four characters;
                                            // otherwise the add request carries no
                                            // SalesTaxCodeRef.
                                            if (defaultSettings.TaxCode != string.Empty && defaultSettings.TaxCode.Length < 4)
                                            {
                                                XmlElement SalesTaxCodeRef = inputXmldoc2.CreateElement("SalesTaxCodeRef");
                                                ItemSalesTaxAdd.AppendChild(SalesTaxCodeRef);
                                                XmlElement FullName = inputXmldoc2.CreateElement("FullName");
                                                FullName.InnerText = defaultSettings.TaxCode;
                                                SalesTaxCodeRef.AppendChild(FullName);
                                            }
                                            // AccountRef is written only when a default income
                                            // account is configured. When the row also has an
                                            // account, that account takes the default's place. A
                                            // row account with no default income account is not
                                            // sent.
                                            if (defaultSettings.IncomeAccount != string.Empty)
                                            {
                                                XmlElement AccountRefElement1 = inputXmldoc2.CreateElement("AccountRef");
                                                ItemSalesTaxAdd.AppendChild(AccountRefElement1);
                                                XmlElement FullName1 = inputXmldoc2.CreateElement("FullName");
                                                if (Account != string.Empty)
                                                {
                                                    FullName1.InnerText = Account;
                                                }
                                                else
                                                {
                                                    FullName1.InnerText = defaultSettings.IncomeAccount;
                                                }
                                                AccountRefElement1.AppendChild(FullName1);
                                            }

                                            string strSalesTaxGroupAdd2 = inputXmldoc2.OuterXml;
                                            string strSalesTaxGroupAddResponse2 = string.Empty;
                                            try
                                            {
                                                // The add is sent in the same session. Any
                                                // exception, including a response that is not valid
                                                // XML, is logged, and the loop moves on to the next
                                                // level.
                                                strSalesTaxGroupAddResponse2 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, strSalesTaxGroupAdd2);
                                                XmlDocument outputXMLDOc2 = new XmlDocument();
                                                outputXMLDOc2.LoadXml(strSalesTaxGroupAddResponse2);
                                                string statusSeverity2 = string.Empty;
                                                string statusMessage = string.Empty;
                                                XmlNodeList SalesTaxGroupAddRsNodeList2 = outputXMLDOc2.SelectNodes("/QBXML/QBXMLMsgsRs/ItemDiscountAddRs");
                                                foreach (XmlNode oNode in SalesTaxGroupAddRsNodeList2)
                                                {
                                                    statusSeverity2 = oNode.Attributes["statusSeverity"].Value.ToString();
                                                    statusMessage = oNode.Attributes["statusMessage"].Value.ToString();
                                                }
                                                outputXMLDOc2.RemoveAll();
                                                // A rejected add shows its status message in a modal
                                                // ErrorSummary dialog and logs it, and then
                                                // processing goes on with the next level.
                                                if (statusSeverity2 == "Error" || statusSeverity2 == "Warn")
                                                {
                                                    ErrorSummary ErrObj = new ErrorSummary(statusMessage);
                                                    ErrObj.ShowDialog();
                                                    CommonUtilities.WriteErrorLog(statusMessage);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                CommonUtilities.WriteErrorLog(ex.Message);
                                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
                else
                {
                    // Cancellation in the second pass also returns null; parent items already
                    // added earlier in this pass are not undone here.
                    items = null;
                    break;

                }
            }
            // Returns the first-pass entries once every row's parent levels have been handled.
            return items;
        }
        #endregion
    }
}

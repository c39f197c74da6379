/*
 * Turns the rows of a DataTable into a collection of vendor entries for QuickBooks. Each mapped
 * column is checked against a length limit or a format rule, and when a value breaks the rule the
 * user is asked whether to skip the row, stop the import, cut the value or keep it.
 * ImportVendorData checks the TransactionImporter form's background worker for cancellation and
 * reports progress to it once per row. The public isIgnoreAll flag is shared by every row of one
 * call, so one Abort answer silences all later warnings in that import. After all rows are mapped,
 * the method resolves and prepares the log folder, deletes earlier request files and returns the
 * collection. GetInstance hands out one lazily created shared instance.
 */
using System;
using System.Linq;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using BriveVel;
using EDI.Constant;
using System.Configuration;



namespace BriveVel
{
    /// <summary>
    /// Holds the prompt state of an import in two public instance fields, so callers that reuse the
    /// object from GetInstance also share the flags left by the last import. The constructor is
    /// public and empty, so an instance created directly has its own separate flags.
    /// </summary>
    public class ImportVendorClass
    {
        /// <summary>
        /// Backing field for GetInstance. It is null until the first call creates the shared
        /// instance. Because it is static, every later call in the process gets that same object.
        /// </summary>
        private static ImportVendorClass m_ImportVendorClass;
        /// <summary>
        /// Becomes true when the user answers Abort to any warning in ImportVendorData. While it is
        /// true, every later length or format check keeps the raw value without a dialog, so
        /// over-long text is stored in full rather than cut. It is reset to false at the start of
        /// each ImportVendorData call, so it only lasts for one import.
        /// </summary>
        public bool isIgnoreAll;
        /// <summary>
        /// Public flag that ImportVendorData resets to false together with isIgnoreAll at the start
        /// of each import.
        /// </summary>
        public bool isQuit;

        public ImportVendorClass()
        {
        }
        #region Public mehtod
        /// <summary>
        /// Returns the one shared instance and creates it on the first call. Later calls return the
        /// same reference, and with it the same isIgnoreAll and isQuit values, so one caller can
        /// see the flags an earlier import left behind.
        /// </summary>
        public static ImportVendorClass GetInstance()
        {
            if (m_ImportVendorClass == null)
            {
                m_ImportVendorClass = new ImportVendorClass();
            }
            return m_ImportVendorClass;
        }
        /// <summary>
        /// Maps each row of dt to a VendorQBEntry and returns the entries in table order. Rows
        /// whose cells are all null are skipped, and so are rows the user cancels in a warning. It
        /// returns null if the worker has a cancellation pending when a row is reached, or if the
        /// user answers No to any warning; in both cases logDirectory keeps the value the caller
        /// passed. On success logDirectory is replaced with the resolved LOGS folder. A column that
        /// dt lacks is not mapped and never triggers a warning.
        /// </summary>
        public VendorQBEntryCollection ImportVendorData(string QBFileName, DataTable dt, ref string logDirectory, DefaultAccountSettings defaultSettings)
        {
            // Holds the finished entries. A row is added only after every one of its columns has
            // been mapped, so a row that the user skips with Cancel partway through leaves nothing
            // in this collection.
            VendorQBEntryCollection dtlColl = new VendorQBEntryCollection();
            // Both flags are cleared here so that an Abort chosen in an earlier import, possibly
            // through the shared GetInstance object, does not silence the warnings in this one.
            isIgnoreAll = false;
            isQuit = false;
            // One-based position shown in the status text. It is advanced before the empty-row
            // check, so a skipped empty row still uses up a number. In a 10-row table the first
            // row shows Validating row 1 of 10..., and a skipped third row still makes the fourth
            // row show 4 of 10.
            int rowCount = 1;
            // Finds the open form registered under the name TransactionImporter. That form must be
            // open when this method runs: without it the lookup gives null and reading the worker
            // on the next line throws a NullReferenceException.
            TransactionImporter.TransactionImporter transImport = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // This method only reads the worker's CancellationPending flag and calls
            // ReportProgress on it. Starting the worker and handling its events are left to the
            // form.
            BackgroundWorker bkWorker = transImport.backgroundWorkerProcessLoader;
            foreach (DataRow dr in dt.Rows)
            {
                // Cancellation is checked once per row, before any mapping. A cancel request
                // therefore takes effect at the next row and goes to the else branch, which
                // returns null and drops every entry collected so far.
                if (!bkWorker.CancellationPending)
                {
                    // Waits 100 milliseconds on every row. A 600-row table therefore spends at
                    // least 60 seconds in these waits alone, on top of any time the user spends on
                    // dialogs.
                    System.Threading.Thread.Sleep(100);
                    // Raises the worker's ProgressChanged with a percentage of 0, so the call
                    // carries no amount of progress. The position within the table is passed
                    // separately through the ValidateRowCount text on the shared CommonUtilities
                    // instance.
                    bkWorker.ReportProgress(0);
                    // The postfix rowCount++ puts the current value into the text and then
                    // increments it, so row n of the table shows n of dt.Rows.Count. The total is
                    // read from dt on every row, and it counts empty rows as well.
                    CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + rowCount++ + " of " + dt.Rows.Count + "...";
                    // The empty catch after this block swallows any exception thrown by the
                    // empty-row test. A row that causes one is then mapped as if it held data.
                    try
                    {
                        #region Checking Empty row
                        // EmptyCol counts the null cells in the row. isEmpty ends true only when
                        // that count reaches the number of columns.
                        int EmptyCol = 0;
                        bool isEmpty = false;
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            // IsNull is true only for DBNull cells. A cell that holds an empty
                            // string is not null, so a row of empty strings is not skipped here.
                            // Such a row is still mapped, but every column check below treats
                            // blank text as absent.
                            isEmpty = dr.IsNull(dt.Columns[j]);
                            if (isEmpty)
                            {
                                EmptyCol++;
                                // isEmpty is forced back to false until the null count equals the
                                // column count, so after the loop it is true only when every cell
                                // is null. With 3 columns all null, EmptyCol reaches 3 at j = 2
                                // and isEmpty stays true. If only column 1 holds a value, EmptyCol
                                // ends at 2 and isEmpty is false.
                                if (EmptyCol != dt.Columns.Count)
                                {
                                    isEmpty = false;
                                }
                            }
                        }

                        if (isEmpty)
                        {
                            if (EmptyCol == dt.Columns.Count)
                            {
                                // continue inside the try still moves the foreach on to the next
                                // row. No VendorQBEntry is created for an all-null row, but
                                // rowCount has already advanced past it.
                                continue;
                            }
                        }
                        #endregion
                    }
                    catch { }
                    // New holders for the opening-balance date parsing further down. They are
                    // created again for each row, so one row's parsed date cannot carry over into
                    // the next row.
                    DateTime outDate = new DateTime();
                    string strDate = string.Empty;
                    // One entry per row. Any field whose column is missing or blank is left at
                    // whatever a new VendorQBEntry holds.
                    VendorQBEntry dtl = new VendorQBEntry();
                    #region For Vendor Add

                    #region Mapping for Vendor General INFORMATION
                    // Columns.Contains keeps tables without this column from throwing on
                    // dr["Name"]. ToString on a DBNull cell gives an empty string, so null cells
                    // and blank cells are both skipped. Every text field below opens with the same
                    // two-part guard.
                    if (dt.Columns.Contains("Name") && dr["Name"].ToString() != string.Empty)
                    {
                        // The name may be at most 41 characters. A name of exactly 41 characters
                        // goes straight to the final else and is stored as it is; a 50-character
                        // name raises the warning.
                        if (dr["Name"].ToString().Length > 41)
                        {
                            // The dialog is shown only while isIgnoreAll is false. Once an earlier
                            // Abort has set it, the else branch below stores the full value
                            // without asking.
                            if (!isIgnoreAll)
                            {
                                string message = "This Name (" + dr["Name"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                // The answer is matched by its DialogResult name. The same
                                // four-way choice repeats for every checked field below. Cancel
                                // skips the whole row. No abandons the import. Ignore keeps the
                                // value cut to the limit. Abort keeps the full value and sets
                                // isIgnoreAll for the rest of this import. Any other answer
                                // matches none of the four names, so this field stays unset and
                                // the row goes on.
                                DialogResult result = CommonUtilities.ShowMessage(message, MessageBoxIcon.Warning);
                                if (Convert.ToString(result) == "Cancel")
                                {
                                    // continue ends this row's iteration, so dtl is discarded
                                    // together with every field already mapped for it. Later rows
                                    // are still processed, and they can still show warnings.
                                    continue;
                                }
                                else if (Convert.ToString(result) == "No")
                                {
                                    // Returning null here skips the log-folder handling after the
                                    // loop and discards every row already collected. The caller's
                                    // logDirectory keeps the value it had before the call.
                                    return null;
                                }
                                else if (Convert.ToString(result) == "Ignore")
                                {
                                    // Substring(0, 41) cannot throw, because this branch runs only
                                    // when the length is over 41. A 50-character name keeps its
                                    // characters 0 through 40 and loses the last 9.
                                    dtl.Name = dr["Name"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result) == "Abort")
                                {
                                    // From here on, every length and format warning in this row
                                    // and in later rows is skipped. The value kept here is the
                                    // full text, not the 41-character cut that Ignore would have
                                    // stored.
                                    isIgnoreAll = true;
                                    dtl.Name = dr["Name"].ToString();
                                }
                            }
                            else
                            {
                                // Reached only after an earlier Abort set isIgnoreAll. The
                                // over-long name is stored whole, exactly as Abort itself would
                                // store it.
                                dtl.Name = dr["Name"].ToString();
                            }
                        }
                        else
                        {
                            dtl.Name = dr["Name"].ToString();
                        }
                    }
                    // Flag-like columns such as this one are guarded differently from text
                    // columns. The outer test only checks that the column exists; blank and <None>
                    // values are filtered one level down, and they leave IsActive unset.
                    if (dt.Columns.Contains("IsActive"))
                    {
                        // The literal <None> counts the same as a blank cell, so either one leaves
                        // the field untouched and raises no warning.
                        if (dr["IsActive"].ToString() != "<None>" && dr["IsActive"].ToString() != string.Empty)
                        {
                            int result = 0;
                            // Integers map by their sign. Any value above 0 becomes true, and 0 or
                            // a negative value becomes false, so 1 and 7 give true while 0 and -2
                            // give false. Convert.ToInt32 parses the same text again, which cannot
                            // fail because TryParse has just accepted it.
                            if (int.TryParse(dr["IsActive"].ToString(), out result))
                            {
                                dtl.IsActive = Convert.ToInt32(dr["IsActive"].ToString()) > 0 ? "true" : "false";
                            }
                            else
                            {
                                string invalidtext = string.Empty;
                                // Text that is not a number is accepted only as true or false, in
                                // any letter case, and it is stored in lower case, so TRUE becomes
                                // true and False becomes false. Any other word, such as yes, is
                                // flagged as invalid.
                                if (dr["IsActive"].ToString().ToLower() == "true")
                                {
                                    dtl.IsActive = dr["IsActive"].ToString().ToLower();
                                }
                                else if (dr["IsActive"].ToString().ToLower() != "false")
                                {
                                    // invalidtext only serves as a marker: any non-empty value
                                    // leads to the warning below.
                                    invalidtext = "invalid";
                                }
                                else
                                {
                                    dtl.IsActive = dr["IsActive"].ToString().ToLower();
                                }
                                // Only flagged values reach the dialog. Unlike the length checks,
                                // Ignore and Abort here both store the original text as typed, for
                                // example yes, because there is nothing to cut.
                                if (invalidtext != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This IsActive (" + dr["IsActive"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result1) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result1) == "Ignore")
                                        {
                                            dtl.IsActive = dr["IsActive"].ToString();
                                        }
                                        else if (Convert.ToString(result1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            dtl.IsActive = dr["IsActive"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        // With isIgnoreAll already set, an invalid flag value is
                                        // stored as raw text without a dialog, in the same way as
                                        // Ignore and Abort above.
                                        dtl.IsActive = dr["IsActive"].ToString();
                                    }

                                }
                            }

                        }
                    }
                    // CompanyName follows the same pattern as Name, with the same 41-character
                    // limit.
                    if (dt.Columns.Contains("CompanyName") && dr["CompanyName"].ToString() != string.Empty)
                    {
                        if (dr["CompanyName"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This CompanyName (" + dr["CompanyName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // A 45-character company name kept under Ignore loses its last
                                    // 4 characters. Abort and the isIgnoreAll path keep all 45.
                                    dtl.CompanyName = dr["CompanyName"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.CompanyName = dr["CompanyName"].ToString();
                                }
                            }
                            else
                            {
                                dtl.CompanyName = dr["CompanyName"].ToString();
                            }
                        }
                        else
                        {
                            dtl.CompanyName = dr["CompanyName"].ToString();
                        }
                    }
                    // The salutation may be at most 15 characters, which is much tighter than the
                    // name fields.
                    if (dt.Columns.Contains("Salutation") && dr["Salutation"].ToString() != string.Empty)
                    {
                        if (dr["Salutation"].ToString().Length > 15)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This Salutation (" + dr["Salutation"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Under Ignore a 20-character salutation keeps its first 15
                                    // characters.
                                    dtl.Salutation = dr["Salutation"].ToString().Substring(0, 15);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.Salutation = dr["Salutation"].ToString();
                                }
                            }
                            else
                            {
                                dtl.Salutation = dr["Salutation"].ToString();
                            }

                        }
                        else
                        {
                            dtl.Salutation = dr["Salutation"].ToString();
                        }

                    }
                    // First and last names each allow 25 characters, and the middle name allows 5.
                    // Each is checked on its own, so one row can raise up to three name warnings
                    // in turn unless Abort is chosen at the first one.
                    if (dt.Columns.Contains("FirstName") && dr["FirstName"].ToString() != string.Empty)
                    {
                        if (dr["FirstName"].ToString().Length > 25)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This FirstName (" + dr["FirstName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // A 30-character first name is cut to 25 characters here. The
                                    // cut is by UTF-16 code unit, like all the Substring cuts in
                                    // this method.
                                    dtl.FirstName = dr["FirstName"].ToString().Substring(0, 25);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.FirstName = dr["FirstName"].ToString();
                                }
                            }
                            else
                            {
                                dtl.FirstName = dr["FirstName"].ToString();
                            }
                        }
                        else
                        {
                            dtl.FirstName = dr["FirstName"].ToString();
                        }
                    }
                    if (dt.Columns.Contains("MiddleName") && dr["MiddleName"].ToString() != string.Empty)
                    {
                        // The middle name may be at most 5 characters, so a longer middle name
                        // written out in full raises the warning.
                        if (dr["MiddleName"].ToString().Length > 5)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This MiddleName (" + dr["MiddleName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // A 7-letter middle name is cut to its first 5 letters under
                                    // Ignore.
                                    dtl.MiddleName = dr["MiddleName"].ToString().Substring(0, 5);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.MiddleName = dr["MiddleName"].ToString();
                                }
                            }
                            else
                            {
                                dtl.MiddleName = dr["MiddleName"].ToString();
                            }

                        }
                        else
                        {
                            dtl.MiddleName = dr["MiddleName"].ToString();
                        }
                    }
                    if (dt.Columns.Contains("LastName") && dr["LastName"].ToString() != string.Empty)
                    {
                        // The last name has the same 25-character limit as the first name and goes
                        // through the same four-way prompt.
                        if (dr["LastName"].ToString().Length > 25)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This LastName (" + dr["LastName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Under Ignore a 28-character last name keeps 25 characters;
                                    // Abort keeps all 28.
                                    dtl.LastName = dr["LastName"].ToString().Substring(0, 25);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.LastName = dr["LastName"].ToString();
                                }
                            }
                            else
                            {
                                dtl.LastName = dr["LastName"].ToString();
                            }

                        }
                        else
                        {
                            dtl.LastName = dr["LastName"].ToString();
                        }
                    }
                    #endregion
                    #region Mapping for Vendor Bill Address
                    // Address parts are collected on a separate VendorAddress object that is
                    // created new for each row. It is attached to the entry only after all ten
                    // parts have been examined, at the test further down.
                    QuickBookEntities.VendorAddress Vendoress = new QuickBookEntities.VendorAddress();
                    // Each of the five address lines allows 41 characters, with the same prompt as
                    // Name. A Cancel here skips the row even though the address has not yet been
                    // attached, so no partial address is left behind.
                    if (dt.Columns.Contains("VendorAddr1") && dr["VendorAddr1"].ToString() != string.Empty)
                    {
                        if (dr["VendorAddr1"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This Vendor Addr1 (" + dr["VendorAddr1"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // A 60-character first address line is cut to 41 characters
                                    // under Ignore.
                                    Vendoress.Addr1 = dr["VendorAddr1"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    Vendoress.Addr1 = dr["VendorAddr1"].ToString();
                                }
                            }
                            else
                            {
                                Vendoress.Addr1 = dr["VendorAddr1"].ToString();
                            }
                        }
                        else
                        {
                            Vendoress.Addr1 = dr["VendorAddr1"].ToString();
                        }
                    }
                    if (dt.Columns.Contains("VendorAddr2") && dr["VendorAddr2"].ToString() != string.Empty)
                    {
                        if (dr["VendorAddr2"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This Vendor Addr2 (" + dr["VendorAddr2"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    Vendoress.Addr2 = dr["VendorAddr2"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    Vendoress.Addr2 = dr["VendorAddr2"].ToString();
                                }
                            }
                            else
                            {
                                Vendoress.Addr2 = dr["VendorAddr2"].ToString();
                            }

                        }
                        else
                        {
                            Vendoress.Addr2 = dr["VendorAddr2"].ToString();
                        }
                    }
                    // The third address line goes through the same check as the first two, and its
                    // warning text names it as well.
                    if (dt.Columns.Contains("VendorAddr3") && dr["VendorAddr3"].ToString() != string.Empty)
                    {
                        if (dr["VendorAddr3"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This Vendor Add3 (" + dr["VendorAddr3"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    Vendoress.Addr3 = dr["VendorAddr3"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    Vendoress.Addr3 = dr["VendorAddr3"].ToString();
                                }
                            }
                            else
                            {
                                Vendoress.Addr3 = dr["VendorAddr3"].ToString();
                            }
                        }
                        else
                        {
                            Vendoress.Addr3 = dr["VendorAddr3"].ToString();
                        }
                    }
                    // The fourth and fifth address lines repeat the same 41-character limit and
                    // the same prompt. Each line gets its own warning, so a row with five long
                    // lines can raise five dialogs in a row.
                    if (dt.Columns.Contains("VendorAddr4") && dr["VendorAddr4"].ToString() != string.Empty)
                    {
                        if (dr["VendorAddr4"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This Vendor Add4 (" + dr["VendorAddr4"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    Vendoress.Addr4 = dr["VendorAddr4"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    Vendoress.Addr4 = dr["VendorAddr4"].ToString();
                                }
                            }
                            else
                            {
                                Vendoress.Addr4 = dr["VendorAddr4"].ToString();
                            }

                        }
                        else
                        {
                            Vendoress.Addr4 = dr["VendorAddr4"].ToString();
                        }
                    }
                    if (dt.Columns.Contains("VendorAddr5") && dr["VendorAddr5"].ToString() != string.Empty)
                    {
                        if (dr["VendorAddr5"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This Vendor Add5 (" + dr["VendorAddr5"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    Vendoress.Addr5 = dr["VendorAddr5"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    Vendoress.Addr5 = dr["VendorAddr5"].ToString();
                                }
                            }
                            else
                            {
                                Vendoress.Addr5 = dr["VendorAddr5"].ToString();
                            }

                        }
                        else
                        {
                            Vendoress.Addr5 = dr["VendorAddr5"].ToString();
                        }
                    }
                    if (dt.Columns.Contains("VendorCity") && dr["VendorCity"].ToString() != string.Empty)
                    {
                        // The city length is checked against the shared constant
                        // QBLengthConstants.MAXLENGTH_31 rather than a literal. Ignore cuts to the
                        // same constant, so changing the constant moves both the check and the
                        // cut.
                        if (dr["VendorCity"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This Vendor City (" + dr["VendorCity"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    Vendoress.City = dr["VendorCity"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    Vendoress.City = dr["VendorCity"].ToString();
                                }
                            }
                            else
                            {
                                Vendoress.City = dr["VendorCity"].ToString();
                            }

                        }
                        else
                        {
                            Vendoress.City = dr["VendorCity"].ToString();
                        }
                    }
                    if (dt.Columns.Contains("VendorState") && dr["VendorState"].ToString() != string.Empty)
                    {
                        // The state uses QBLengthConstants.MAXLENGTH_21, which is also the limit
                        // for the phone and fax fields.
                        if (dr["VendorState"].ToString().Length > QBLengthConstants.MAXLENGTH_21)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This Vendor State (" + dr["VendorState"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // The Ignore cut uses the same constant as the length test, so
                                    // the Substring length is always shorter than the text.
                                    Vendoress.State = dr["VendorState"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    Vendoress.State = dr["VendorState"].ToString();
                                }
                            }
                            else
                            {
                                Vendoress.State = dr["VendorState"].ToString();
                            }
                        }
                        else
                        {
                            Vendoress.State = dr["VendorState"].ToString();
                        }

                    }
                    if (dt.Columns.Contains("VendorPostalCode") && dr["VendorPostalCode"].ToString() != string.Empty)
                    {
                        // Postal codes allow 13 characters. This limit is a literal and is not
                        // tied to the QBLengthConstants values used for city and state.
                        if (dr["VendorPostalCode"].ToString().Length > 13)

                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This Vendor Postal Code (" + dr["VendorPostalCode"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // A 15-character postal code keeps its first 13 characters
                                    // under Ignore.
                                    Vendoress.PostalCode = dr["VendorPostalCode"].ToString().Substring(0, 13);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    Vendoress.PostalCode = dr["VendorPostalCode"].ToString();
                                }
                            }
                            else
                            {
                                Vendoress.PostalCode = dr["VendorPostalCode"].ToString();
                            }
                        }
                        else
                        {
                            Vendoress.PostalCode = dr["VendorPostalCode"].ToString();
                        }
                    }
                    if (dt.Columns.Contains("VendorCountry") && dr["VendorCountry"].ToString() != string.Empty)
                    {
                        // The country shares the city's QBLengthConstants.MAXLENGTH_31 limit, and
                        // the Ignore cut uses the same constant.
                        if (dr["VendorCountry"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This Vendor Country (" + dr["VendorCountry"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    Vendoress.Country = dr["VendorCountry"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    Vendoress.Country = dr["VendorCountry"].ToString();
                                }
                            }
                            else
                            {
                                Vendoress.Country = dr["VendorCountry"].ToString();
                            }
                        }
                        else
                        {
                            Vendoress.Country = dr["VendorCountry"].ToString();
                        }
                    }
                    if (dt.Columns.Contains("VendorNote") && dr["VendorNote"].ToString() != string.Empty)
                    {
                        // The address note allows 41 characters, the same limit as the address
                        // lines.
                        if (dr["VendorNote"].ToString().Length > 41)

                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This Vendor Note (" + dr["VendorNote"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    Vendoress.Note = dr["VendorNote"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    Vendoress.Note = dr["VendorNote"].ToString();
                                }
                            }
                            else
                            {
                                Vendoress.Note = dr["VendorNote"].ToString();
                            }
                        }
                        else
                        {
                            Vendoress.Note = dr["VendorNote"].ToString();
                        }
                    }
                    // The address is attached when any of its ten parts is non-null after mapping.
                    // Parts whose columns were absent or blank, or whose dialog gave an answer
                    // outside the four handled ones, keep the value the new VendorAddress started
                    // with. If none of the parts was set, dtl.VendorAddress gets nothing for this
                    // row.
                    if (Vendoress.Addr1 != null ||
                            Vendoress.Addr2 != null ||
                            Vendoress.Addr3 != null ||
                            Vendoress.Addr4 != null ||
                            Vendoress.Addr5 != null ||
                            Vendoress.City != null ||
                            Vendoress.Country != null ||
                            Vendoress.PostalCode != null ||
                            Vendoress.State != null ||
                            Vendoress.Note != null)
                    {
                        // This method adds at most one address object to each entry.
                        dtl.VendorAddress.Add(Vendoress);
                    }
                    #endregion
                    #region Mapping for Vendor Phone
                    // Phone, alternate phone and fax are all checked against
                    // QBLengthConstants.MAXLENGTH_21, and Ignore cuts each of them to that length.
                    // No check of the characters used is made, so any text within the limit is
                    // accepted.
                    if (dt.Columns.Contains("Phone") && dr["Phone"].ToString() != string.Empty)
                    {
                        if (dr["Phone"].ToString().Length > QBLengthConstants.MAXLENGTH_21)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This Phone (" + dr["Phone"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // The cut uses the same constant as the check, so Substring
                                    // always gets a length shorter than the value.
                                    dtl.Phone = dr["Phone"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.Phone = dr["Phone"].ToString();
                                }
                            }
                            else
                            {
                                dtl.Phone = dr["Phone"].ToString();
                            }
                        }
                        else
                        {
                            dtl.Phone = dr["Phone"].ToString();
                        }
                    }
                    // The alternate phone goes through the same check as Phone but gets its own
                    // warning. Answering Cancel here still discards the primary phone that was
                    // already mapped for this row.
                    if (dt.Columns.Contains("AltPhone") && dr["AltPhone"].ToString() != string.Empty)
                    {
                        if (dr["AltPhone"].ToString().Length > QBLengthConstants.MAXLENGTH_21)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This AltPhone (" + dr["AltPhone"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    dtl.AltPhone = dr["AltPhone"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.AltPhone = dr["AltPhone"].ToString();
                                }
                            }
                            else
                            {
                                dtl.AltPhone = dr["AltPhone"].ToString();
                            }

                        }
                        else
                        {
                            dtl.AltPhone = dr["AltPhone"].ToString();
                        }
                    }
                    // Fax gets the same treatment as the two phone fields.
                    if (dt.Columns.Contains("Fax") && dr["Fax"].ToString() != string.Empty)
                    {
                        if (dr["Fax"].ToString().Length > QBLengthConstants.MAXLENGTH_21)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This Fax (" + dr["Fax"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    dtl.Fax = dr["Fax"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_21);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.Fax = dr["Fax"].ToString();
                                }
                            }
                            else
                            {
                                dtl.Fax = dr["Fax"].ToString();
                            }

                        }
                        else
                        {
                            dtl.Fax = dr["Fax"].ToString();
                        }
                    }
                    if (dt.Columns.Contains("Email") && dr["Email"].ToString() != string.Empty)
                    {
                        // Email allows up to 1023 characters, far more than the other contact
                        // fields. No format check is made on it.
                        if (dr["Email"].ToString().Length > 1023)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This Email (" + dr["Email"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // A 1030-character email value keeps its first 1023 characters
                                    // under Ignore.
                                    dtl.Email = dr["Email"].ToString().Substring(0, 1023);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.Email = dr["Email"].ToString();
                                }
                            }
                            else
                            {
                                dtl.Email = dr["Email"].ToString();
                            }

                        }
                        else
                        {
                            dtl.Email = dr["Email"].ToString();
                        }
                    }
                    if (dt.Columns.Contains("Contact") && dr["Contact"].ToString() != string.Empty)
                    {
                        // The contact and alternate contact fields each allow 41 characters, the
                        // same as Name.
                        if (dr["Contact"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This Contact (" + dr["Contact"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    dtl.Contact = dr["Contact"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.Contact = dr["Contact"].ToString();
                                }
                            }
                            else
                            {
                                dtl.Contact = dr["Contact"].ToString();
                            }

                        }
                        else
                        {
                            dtl.Contact = dr["Contact"].ToString();
                        }
                    }
                    if (dt.Columns.Contains("AltContact") && dr["AltContact"].ToString() != string.Empty)
                    {
                        // The alternate contact is checked on its own, so a long contact and a
                        // long alternate contact raise two separate warnings.
                        if (dr["AltContact"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This AltContact (" + dr["AltContact"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    dtl.AltContact = dr["AltContact"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.AltContact = dr["AltContact"].ToString();
                                }
                            }
                            else
                            {
                                dtl.AltContact = dr["AltContact"].ToString();
                            }
                        }
                        else
                        {
                            dtl.AltContact = dr["AltContact"].ToString();
                        }
                    }
                    #endregion
                    #region Mapping for Payment Information
                    // The name printed on checks allows 41 characters, the same as Name.
                    if (dt.Columns.Contains("NameOnCheck") && dr["NameOnCheck"].ToString() != string.Empty)
                    {
                        if (dr["NameOnCheck"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This NameOnCheck (" + dr["NameOnCheck"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    dtl.NameOnCheck = dr["NameOnCheck"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.NameOnCheck = dr["NameOnCheck"].ToString();
                                }
                            }
                            else
                            {
                                dtl.NameOnCheck = dr["NameOnCheck"].ToString();
                            }

                        }
                        else
                        {
                            dtl.NameOnCheck = dr["NameOnCheck"].ToString();
                        }
                    }
                    if (dt.Columns.Contains("AccountNumber") && dr["AccountNumber"].ToString() != string.Empty)
                    {
                        // The account number allows 99 characters. A 120-character value keeps its
                        // first 99 under Ignore.
                        if (dr["AccountNumber"].ToString().Length > 99)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This Account Number (" + dr["AccountNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    dtl.AccountNumber = dr["AccountNumber"].ToString().Substring(0, 99);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.AccountNumber = dr["AccountNumber"].ToString();
                                }
                            }
                            else
                            {
                                dtl.AccountNumber = dr["AccountNumber"].ToString();
                            }

                        }
                        else
                        {
                            dtl.AccountNumber = dr["AccountNumber"].ToString();
                        }
                    }
                    if (dt.Columns.Contains("Notes") && dr["Notes"].ToString() != string.Empty)
                    {
                        // Notes allow 4095 characters, the largest text limit in this method. The
                        // whole over-long text is still placed inside the warning message.
                        if (dr["Notes"].ToString().Length > 4095)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This Notes (" + dr["Notes"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Under Ignore a 5000-character note keeps its first 4095
                                    // characters.
                                    dtl.Notes = dr["Notes"].ToString().Substring(0, 4095);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.Notes = dr["Notes"].ToString();
                                }
                            }
                            else
                            {
                                dtl.Notes = dr["Notes"].ToString();
                            }
                        }
                        else
                        {
                            dtl.Notes = dr["Notes"].ToString();
                        }


                    }
                    // Reference fields store the name inside a QuickBookEntities reference object
                    // rather than as plain text. The vendor type name allows 159 characters.
                    if (dt.Columns.Contains("VendorTypeFullName") && dr["VendorTypeFullName"].ToString() != string.Empty)
                    {
                        if (dr["VendorTypeFullName"].ToString().Length > 159)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This VendorType FullName (" + dr["VendorTypeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Under Ignore the reference is first built from the full
                                    // name. If the built object's FullName is not null, it is
                                    // built again from the first 159 characters, so the stored
                                    // name ends up cut. If FullName came out null, the object
                                    // stays as first built.
                                    dtl.VendorTypeRef = new QuickBookEntities.VendorTypeRef(dr["VendorTypeFullName"].ToString());
                                    if (dtl.VendorTypeRef.FullName == null)
                                    {
                                        dtl.VendorTypeRef.FullName = null;
                                    }
                                    else
                                    {
                                        dtl.VendorTypeRef = new QuickBookEntities.VendorTypeRef(dr["VendorTypeFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    // Abort keeps the reference built from the full name, with
                                    // nothing cut, and silences all further prompts for this
                                    // import.
                                    dtl.VendorTypeRef = new QuickBookEntities.VendorTypeRef(dr["VendorTypeFullName"].ToString());
                                    if (dtl.VendorTypeRef.FullName == null)
                                    {
                                        dtl.VendorTypeRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                // With isIgnoreAll set, the full name goes into the reference
                                // without a check or a cut.
                                dtl.VendorTypeRef = new QuickBookEntities.VendorTypeRef(dr["VendorTypeFullName"].ToString());
                                if (dtl.VendorTypeRef.FullName == null)
                                {
                                    dtl.VendorTypeRef.FullName = null;
                                }
                            }

                        }
                        else
                        {
                            // A name within the 159-character limit is wrapped as it is.
                            dtl.VendorTypeRef = new QuickBookEntities.VendorTypeRef(dr["VendorTypeFullName"].ToString());
                            if (dtl.VendorTypeRef.FullName == null)
                            {
                                dtl.VendorTypeRef.FullName = null;
                            }
                        }
                    }
                    // The terms name is checked against QBLengthConstants.MAXLENGTH_31 and then
                    // wrapped in a TermsRef in the same way as the vendor type.
                    if (dt.Columns.Contains("TermsFullName") && dr["TermsFullName"].ToString() != string.Empty)
                    {
                        if (dr["TermsFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This TermRef FullName  (" + dr["TermsFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    dtl.TermsRef = new QuickBookEntities.TermsRef(dr["TermsFullName"].ToString());
                                    if (dtl.TermsRef.FullName == null)
                                    {
                                        dtl.TermsRef.FullName = null;
                                    }
                                    else
                                    {
                                        // The second TermsRef replaces the first and holds the
                                        // name cut to QBLengthConstants.MAXLENGTH_31.
                                        dtl.TermsRef = new QuickBookEntities.TermsRef(dr["TermsFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                    }
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.TermsRef = new QuickBookEntities.TermsRef(dr["TermsFullName"].ToString());
                                    if (dtl.TermsRef.FullName == null)
                                    {
                                        dtl.TermsRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                dtl.TermsRef = new QuickBookEntities.TermsRef(dr["TermsFullName"].ToString());
                                if (dtl.TermsRef.FullName == null)
                                {
                                    dtl.TermsRef.FullName = null;
                                }
                            }

                        }
                        else
                        {
                            dtl.TermsRef = new QuickBookEntities.TermsRef(dr["TermsFullName"].ToString());
                            if (dtl.TermsRef.FullName == null)
                            {
                                dtl.TermsRef.FullName = null;
                            }
                        }
                    }

                    // The credit limit is checked for format, not length: decimal.TryParse under
                    // the current culture decides whether the text counts as a number.
                    if (dt.Columns.Contains("CreditLimit") && dr["CreditLimit"].ToString() != string.Empty)
                    {
                        decimal amount;
                        // Culture affects what passes. Under a culture whose decimal separator is
                        // a comma, 1234.5 is read differently than under one that uses a period,
                        // and the formatted result further down follows that reading.
                        if (!decimal.TryParse(dr["CreditLimit"].ToString(), out amount))
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This CreditLimit ( " + dr["CreditLimit"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // Ignore and Abort both keep the text as written, without
                                    // parsing or formatting, so a value such as 12k stays 12k.
                                    dtl.CreditLimit = dr["CreditLimit"].ToString();
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.CreditLimit = dr["CreditLimit"].ToString();
                                }
                            }
                            else
                            {
                                dtl.CreditLimit = dr["CreditLimit"].ToString();
                            }

                        }
                        else
                        {
                            dtl.CreditLimit = string.Format("{0:00000000.00}", Convert.ToDouble(dr["CreditLimit"].ToString()));
                        }

                    }
                    if (dt.Columns.Contains("VendorTaxIdent") && dr["VendorTaxIdent"].ToString() != string.Empty)
                    {
                        // The vendor tax identifier allows 15 characters and is checked only for
                        // length, not for its pattern.
                        if (dr["VendorTaxIdent"].ToString().Length > 15)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This VendorTaxIdent (" + dr["VendorTaxIdent"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // A 20-character identifier keeps its first 15 characters
                                    // under Ignore.
                                    dtl.VendorTaxIdent = dr["VendorTaxIdent"].ToString().Substring(0, 15);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.VendorTaxIdent = dr["VendorTaxIdent"].ToString();
                                }
                            }
                            else
                            {
                                dtl.VendorTaxIdent = dr["VendorTaxIdent"].ToString();
                            }
                        }
                        else
                        {
                            dtl.VendorTaxIdent = dr["VendorTaxIdent"].ToString();
                        }

                    }
                    // The 1099 eligibility flag follows the IsActive rules: blank and <None> are
                    // skipped, integers map by sign, true or false in any case is lowered, and any
                    // other text raises a warning.
                    if (dt.Columns.Contains("IsVendorEligibleFor1099"))
                    {
                        if (dr["IsVendorEligibleFor1099"].ToString() != "<None>" && dr["IsVendorEligibleFor1099"].ToString() != string.Empty)
                        {
                            int result = 0;
                            if (int.TryParse(dr["IsVendorEligibleFor1099"].ToString(), out result))
                            {
                                // For example 1 gives true and 0 gives false; the text is parsed
                                // under the same culture that TryParse just accepted.
                                dtl.IsVendorEligibleFor1099 = Convert.ToInt32(dr["IsVendorEligibleFor1099"].ToString()) > 0 ? "true" : "false";
                            }
                            else
                            {
                                string invalidtext = string.Empty;
                                if (dr["IsVendorEligibleFor1099"].ToString().ToLower() == "true")
                                {
                                    dtl.IsVendorEligibleFor1099 = dr["IsVendorEligibleFor1099"].ToString().ToLower();
                                }
                                else if (dr["IsVendorEligibleFor1099"].ToString().ToLower() != "false")
                                {
                                    invalidtext = "invalid";
                                }
                                else
                                {
                                    dtl.IsVendorEligibleFor1099 = dr["IsVendorEligibleFor1099"].ToString().ToLower();
                                }
                                if (invalidtext != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        // Ignore and Abort both keep the invalid text as typed,
                                        // because there is no length to cut.
                                        string strMessages = "This IsVendorEligibleFor1099 (" + dr["IsVendorEligibleFor1099"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result1) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result1) == "Ignore")
                                        {
                                            dtl.IsVendorEligibleFor1099 = dr["IsVendorEligibleFor1099"].ToString();
                                        }
                                        else if (Convert.ToString(result1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            dtl.IsVendorEligibleFor1099 = dr["IsVendorEligibleFor1099"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        dtl.IsVendorEligibleFor1099 = dr["IsVendorEligibleFor1099"].ToString();
                                    }

                                }
                            }

                        }
                    }

                    // The opening balance is validated in the same way as the credit limit: a
                    // culture-aware decimal parse, with a prompt when parsing fails.
                    if (dt.Columns.Contains("OpenBalance") && dr["OpenBalance"].ToString() != string.Empty)
                    {
                        decimal amount;
                        if (!decimal.TryParse(dr["OpenBalance"].ToString(), out amount))
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This OpenBalance( " + dr["OpenBalance"].ToString() + " ) is not valid for quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // The text that failed to parse is stored as written under
                                    // Ignore, Abort or isIgnoreAll.
                                    dtl.OpenBalance = dr["OpenBalance"].ToString();
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.OpenBalance = dr["OpenBalance"].ToString();
                                }
                            }
                            else
                            {
                                dtl.OpenBalance = dr["OpenBalance"].ToString();
                            }
                        }
                        else
                        {
                            // A valid balance is formatted with at least eight integer digits and
                            // two decimals, so -250 becomes -00000250.00 and 42.1 becomes
                            // 00000042.10.
                            dtl.OpenBalance = string.Format("{0:00000000.00}", Convert.ToDouble(dr["OpenBalance"].ToString()));
                        }

                    }

                    // The date is first tried with DateTime.TryParse under the current culture,
                    // and only when that fails is the fixed day/month/year layout tried. Both
                    // successful paths write the date out as yyyy-MM-dd.
                    if (dt.Columns.Contains("OpenBalanceDate") && dr["OpenBalanceDate"].ToString() != string.Empty)
                    {
                        strDate = dr["OpenBalanceDate"].ToString();
                        // Because the culture parse runs first, a value whose day and month are
                        // both 12 or less is read in the culture's order. Only values the culture
                        // rejects, such as a day-first value with a day above 12 under a
                        // month-first culture, reach the dd/MM/yyyy fallback.
                        if (!DateTime.TryParse(strDate, out outDate))
                        {
                            DateTime expdate = new DateTime();
                            bool isValidDate = false;
                            try
                            {
                                // ParseExact needs a two-digit day, a two-digit month and a
                                // four-digit year separated by slashes. The invariant culture
                                // fixes the separator as /. Any mismatch throws, and the catch
                                // turns that into isValidDate = false.
                                expdate = DateTime.ParseExact(strDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) ;
                                isValidDate = true;
                            }
                            catch
                            {
                                isValidDate = false;
                            }
                            if (!isValidDate)
                            {
                                if (!isIgnoreAll)
                                {
                                    // A date that fails both parses raises a warning. Ignore,
                                    // Abort and the isIgnoreAll path all store the raw text rather
                                    // than a yyyy-MM-dd value.
                                    string strMessages = "This OpenBalanceDate (" + strDate + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                    if (Convert.ToString(result1) == "Cancel")
                                    {
                                        continue;
                                    }
                                    else if (Convert.ToString(result1) == "No")
                                    {
                                        return null;
                                    }
                                    else if (Convert.ToString(result1) == "Ignore")
                                    {
                                        dtl.OpenBalanceDate = strDate;
                                    }
                                    else if (Convert.ToString(result1) == "Abort")
                                    {
                                        isIgnoreAll = true;
                                        dtl.OpenBalanceDate = strDate;
                                    }
                                }
                                else
                                {
                                    dtl.OpenBalanceDate = strDate;
                                }
                            }
                            else
                            {
                                outDate = expdate;
                                // The day-first reading is written out year first, in the same
                                // form as the culture-parsed path below.
                                dtl.OpenBalanceDate = expdate.ToString("yyyy-MM-dd");
                            }
                        }
                        else
                        {
                            // TryParse has already succeeded on this text under this culture, so
                            // Convert.ToDateTime and DateTime.Parse read the same value and cannot
                            // throw.
                            outDate = Convert.ToDateTime(strDate);
                            dtl.OpenBalanceDate = DateTime.Parse(strDate).ToString("yyyy-MM-dd");
                        }
                    }
                    // The billing rate name is checked against QBLengthConstants.MAXLENGTH_31 and
                    // wrapped in a BillingRateRef.
                    if (dt.Columns.Contains("BillingRateFullName") && dr["BillingRateFullName"].ToString() != string.Empty)
                    {
                        if (dr["BillingRateFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This BillingRate FullName  (" + dr["BillingRateFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    dtl.BillingRateRef = new QuickBookEntities.BillingRateRef(dr["BillingRateFullName"].ToString());
                                    if (dtl.BillingRateRef.FullName == null)
                                    {
                                        dtl.BillingRateRef.FullName = null;
                                    }
                                    else
                                    {
                                        // The rebuilt BillingRateRef holds the name cut to
                                        // QBLengthConstants.MAXLENGTH_31.
                                        dtl.BillingRateRef = new QuickBookEntities.BillingRateRef(dr["BillingRateFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                    }
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.BillingRateRef = new QuickBookEntities.BillingRateRef(dr["BillingRateFullName"].ToString());
                                    if (dtl.BillingRateRef.FullName == null)
                                    {
                                        dtl.BillingRateRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                dtl.BillingRateRef = new QuickBookEntities.BillingRateRef(dr["BillingRateFullName"].ToString());
                                if (dtl.BillingRateRef.FullName == null)
                                {
                                    dtl.BillingRateRef.FullName = null;
                                }
                            }

                        }
                        else
                        {
                            dtl.BillingRateRef = new QuickBookEntities.BillingRateRef(dr["BillingRateFullName"].ToString());
                            if (dtl.BillingRateRef.FullName == null)
                            {
                                dtl.BillingRateRef.FullName = null;
                            }
                        }
                    }
                    // ExternalGUID is checked only for a length of at most 41 characters, not for
                    // being a well-formed GUID, so any text within that length is accepted.
                    if (dt.Columns.Contains("ExternalGUID") && dr["ExternalGUID"].ToString() != string.Empty)
                    {
                        if (dr["ExternalGUID"].ToString().Length > 41)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This ExternalGUID (" + dr["ExternalGUID"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // An over-long value keeps its first 41 characters under
                                    // Ignore.
                                    dtl.ExternalGUID = dr["ExternalGUID"].ToString().Substring(0, 41);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.ExternalGUID = dr["ExternalGUID"].ToString();
                                }
                            }
                            else
                            {
                                dtl.ExternalGUID = dr["ExternalGUID"].ToString();
                            }

                        }
                        else
                        {
                            dtl.ExternalGUID = dr["ExternalGUID"].ToString();
                        }
                    }
                    #endregion
                    #region Mapping for Sales tax Information
                    // The sales tax code has its own limit, QBLengthConstants.TAXCODE3, which is
                    // used for both the check and the Ignore cut.
                    if (dt.Columns.Contains("SalesTaxCodeFullName") && dr["SalesTaxCodeFullName"].ToString() != string.Empty)
                    {
                        if (dr["SalesTaxCodeFullName"].ToString().Length > QBLengthConstants.TAXCODE3)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This SalesTaxCode FullName  (" + dr["SalesTaxCodeFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    dtl.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                    if (dtl.SalesTaxCodeRef.FullName == null)
                                    {
                                        dtl.SalesTaxCodeRef.FullName = null;
                                    }
                                    else
                                    {
                                        // The second SalesTaxCodeRef replaces the first and holds
                                        // the cut name.
                                        dtl.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString().Substring(0, QBLengthConstants.TAXCODE3));
                                    }
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                    if (dtl.SalesTaxCodeRef.FullName == null)
                                    {
                                        dtl.SalesTaxCodeRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                dtl.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                                if (dtl.SalesTaxCodeRef.FullName == null)
                                {
                                    dtl.SalesTaxCodeRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            dtl.SalesTaxCodeRef = new QuickBookEntities.SalesTaxCodeRef(dr["SalesTaxCodeFullName"].ToString());
                            if (dtl.SalesTaxCodeRef.FullName == null)
                            {
                                dtl.SalesTaxCodeRef.FullName = null;
                            }
                        }
                    }

                    // The sales tax country uses the same QBLengthConstants.MAXLENGTH_31 limit as
                    // the address country, but it is stored directly on the entry rather than on
                    // the address object.
                    if (dt.Columns.Contains("SalesTaxCountry") && dr["SalesTaxCountry"].ToString() != string.Empty)
                    {
                        if (dr["SalesTaxCountry"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This SalesTax Country (" + dr["SalesTaxCountry"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    dtl.SalesTaxCountry = dr["SalesTaxCountry"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.SalesTaxCountry = dr["SalesTaxCountry"].ToString();
                                }
                            }
                            else
                            {
                                dtl.SalesTaxCountry = dr["SalesTaxCountry"].ToString();
                            }

                        }
                        else
                        {
                            dtl.SalesTaxCountry = dr["SalesTaxCountry"].ToString();
                        }
                    }
                    // The sales tax agency flag follows the same number-or-true/false rules as
                    // IsActive.
                    if (dt.Columns.Contains("IsSalesTaxAgency"))
                    {
                        if (dr["IsSalesTaxAgency"].ToString() != "<None>" && dr["IsSalesTaxAgency"].ToString() != string.Empty)
                        {
                            int result = 0;
                            if (int.TryParse(dr["IsSalesTaxAgency"].ToString(), out result))
                            {
                                // Any integer above 0 marks the vendor as a sales tax agency; 0
                                // and negative numbers give false.
                                dtl.IsSalesTaxAgency = Convert.ToInt32(dr["IsSalesTaxAgency"].ToString()) > 0 ? "true" : "false";
                            }
                            else
                            {
                                string invalidtext = string.Empty;
                                if (dr["IsSalesTaxAgency"].ToString().ToLower() == "true")
                                {
                                    dtl.IsSalesTaxAgency = dr["IsSalesTaxAgency"].ToString().ToLower();
                                }
                                else if (dr["IsSalesTaxAgency"].ToString().ToLower() != "false")
                                {
                                    invalidtext = "invalid";
                                }
                                else
                                {
                                    dtl.IsSalesTaxAgency = dr["IsSalesTaxAgency"].ToString().ToLower();
                                }
                                if (invalidtext != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This IsSalesTaxAgency (" + dr["IsSalesTaxAgency"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result1) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result1) == "Ignore")
                                        {
                                            dtl.IsSalesTaxAgency = dr["IsSalesTaxAgency"].ToString();
                                        }
                                        else if (Convert.ToString(result1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            dtl.IsSalesTaxAgency = dr["IsSalesTaxAgency"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        dtl.IsSalesTaxAgency = dr["IsSalesTaxAgency"].ToString();
                                    }

                                }
                            }

                        }
                    }
                    // The sales tax return name is checked against QBLengthConstants.MAXLENGTH_31
                    // and wrapped in a SalesTaxReturnRef.
                    if (dt.Columns.Contains("SalesTaxReturnFullName") && dr["SalesTaxReturnFullName"].ToString() != string.Empty)
                    {
                        if (dr["SalesTaxReturnFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This SalesTaxReturn FullName  (" + dr["SalesTaxReturnFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    dtl.SalesTaxReturnRef = new QuickBookEntities.SalesTaxReturnRef(dr["SalesTaxReturnFullName"].ToString());
                                    if (dtl.SalesTaxReturnRef.FullName == null)
                                    {
                                        dtl.SalesTaxReturnRef.FullName = null;
                                    }
                                    else
                                    {
                                        dtl.SalesTaxReturnRef = new QuickBookEntities.SalesTaxReturnRef(dr["SalesTaxReturnFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
                                    }
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.SalesTaxReturnRef = new QuickBookEntities.SalesTaxReturnRef(dr["SalesTaxReturnFullName"].ToString());
                                    if (dtl.SalesTaxReturnRef.FullName == null)
                                    {
                                        dtl.SalesTaxReturnRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                dtl.SalesTaxReturnRef = new QuickBookEntities.SalesTaxReturnRef(dr["SalesTaxReturnFullName"].ToString());
                                if (dtl.SalesTaxReturnRef.FullName == null)
                                {
                                    dtl.SalesTaxReturnRef.FullName = null;
                                }
                            }
                        }
                        else
                        {
                            dtl.SalesTaxReturnRef = new QuickBookEntities.SalesTaxReturnRef(dr["SalesTaxReturnFullName"].ToString());
                            if (dtl.SalesTaxReturnRef.FullName == null)
                            {
                                dtl.SalesTaxReturnRef.FullName = null;
                            }
                        }
                    }

                    // The tax registration number allows 30 characters. This limit is a literal,
                    // not one of the shared constants.
                    if (dt.Columns.Contains("TaxRegistrationNumber") && dr["TaxRegistrationNumber"].ToString() != string.Empty)
                    {
                        if (dr["TaxRegistrationNumber"].ToString().Length > 30)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This TaxRegistration Number (" + dr["TaxRegistrationNumber"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    // A 35-character registration number keeps its first 30
                                    // characters under Ignore.
                                    dtl.TaxRegistrationNumber = dr["TaxRegistrationNumber"].ToString().Substring(0, 30);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.TaxRegistrationNumber = dr["TaxRegistrationNumber"].ToString();
                                }
                            }
                            else
                            {
                                dtl.TaxRegistrationNumber = dr["TaxRegistrationNumber"].ToString();
                            }

                        }
                        else
                        {
                            dtl.TaxRegistrationNumber = dr["TaxRegistrationNumber"].ToString();
                        }
                    }
                    // The reporting period is treated as free text limited only by length. No
                    // check restricts it to a set of allowed words.
                    if (dt.Columns.Contains("ReportingPeriod") && dr["ReportingPeriod"].ToString() != string.Empty)
                    {
                        if (dr["ReportingPeriod"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This Reporting Period (" + dr["ReportingPeriod"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    dtl.ReportingPeriod = dr["ReportingPeriod"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.ReportingPeriod = dr["ReportingPeriod"].ToString();
                                }
                            }
                            else
                            {
                                dtl.ReportingPeriod = dr["ReportingPeriod"].ToString();
                            }
                        }
                        else
                        {
                            dtl.ReportingPeriod = dr["ReportingPeriod"].ToString();
                        }

                    }
                    #endregion
                    #region Mapping for Tax Tracking
                    // Tax tracking on purchases is a flag column with the IsActive rules. Blank or
                    // <None> leaves it unset, and it is not given a default value.
                    if (dt.Columns.Contains("IsTaxTrackedOnPurchases"))
                    {
                        if (dr["IsTaxTrackedOnPurchases"].ToString() != "<None>" && dr["IsTaxTrackedOnPurchases"].ToString() != string.Empty)
                        {
                            int result = 0;
                            if (int.TryParse(dr["IsTaxTrackedOnPurchases"].ToString(), out result))
                            {
                                dtl.IsTaxTrackedOnPurchases = Convert.ToInt32(dr["IsTaxTrackedOnPurchases"].ToString()) > 0 ? "true" : "false";
                            }
                            else
                            {
                                string invalidtext = string.Empty;
                                if (dr["IsTaxTrackedOnPurchases"].ToString().ToLower() == "true")
                                {
                                    dtl.IsTaxTrackedOnPurchases = dr["IsTaxTrackedOnPurchases"].ToString().ToLower();
                                }
                                else if (dr["IsTaxTrackedOnPurchases"].ToString().ToLower() != "false")
                                {
                                    invalidtext = "invalid";
                                }
                                else
                                {
                                    dtl.IsTaxTrackedOnPurchases = dr["IsTaxTrackedOnPurchases"].ToString().ToLower();
                                }
                                if (invalidtext != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This IsTaxTrackedOnPurchases (" + dr["IsTaxTrackedOnPurchases"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result1) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result1) == "Ignore")
                                        {
                                            dtl.IsTaxTrackedOnPurchases = dr["IsTaxTrackedOnPurchases"].ToString();
                                        }
                                        else if (Convert.ToString(result1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            dtl.IsTaxTrackedOnPurchases = dr["IsTaxTrackedOnPurchases"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        dtl.IsTaxTrackedOnPurchases = dr["IsTaxTrackedOnPurchases"].ToString();
                                    }

                                }
                            }

                        }
                    }
                    // The purchases tax account name allows 159 characters, the same as the other
                    // account-style references.
                    if (dt.Columns.Contains("TaxOnPurchasesAccountFullName") && dr["TaxOnPurchasesAccountFullName"].ToString() != string.Empty)
                    {
                        if (dr["TaxOnPurchasesAccountFullName"].ToString().Length > 159)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This TaxOnPurchasesAccount FullName  (" + dr["TaxOnPurchasesAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    dtl.TaxOnPurchasesAccountRef = new QuickBookEntities.TaxOnPurchasesAccountRef(dr["TaxOnPurchasesAccountFullName"].ToString());
                                    if (dtl.TaxOnPurchasesAccountRef.FullName == null)
                                    {
                                        dtl.TaxOnPurchasesAccountRef.FullName = null;
                                    }
                                    else
                                    {
                                        // The rebuilt reference holds the first 159 characters of
                                        // the account name.
                                        dtl.TaxOnPurchasesAccountRef = new QuickBookEntities.TaxOnPurchasesAccountRef(dr["TaxOnPurchasesAccountFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.TaxOnPurchasesAccountRef = new QuickBookEntities.TaxOnPurchasesAccountRef(dr["TaxOnPurchasesAccountFullName"].ToString());
                                    if (dtl.TaxOnPurchasesAccountRef.FullName == null)
                                    {
                                        dtl.TaxOnPurchasesAccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                dtl.TaxOnPurchasesAccountRef = new QuickBookEntities.TaxOnPurchasesAccountRef(dr["TaxOnPurchasesAccountFullName"].ToString());
                                if (dtl.TaxOnPurchasesAccountRef.FullName == null)
                                {
                                    dtl.TaxOnPurchasesAccountRef.FullName = null;
                                }
                            }

                        }
                        else
                        {
                            dtl.TaxOnPurchasesAccountRef = new QuickBookEntities.TaxOnPurchasesAccountRef(dr["TaxOnPurchasesAccountFullName"].ToString());
                            if (dtl.TaxOnPurchasesAccountRef.FullName == null)
                            {
                                dtl.TaxOnPurchasesAccountRef.FullName = null;
                            }
                        }
                    }
                    // Tax tracking on sales is decided separately from the purchases flag, so a
                    // row can set one, both or neither.
                    if (dt.Columns.Contains("IsTaxTrackedOnSales"))
                    {
                        if (dr["IsTaxTrackedOnSales"].ToString() != "<None>" && dr["IsTaxTrackedOnSales"].ToString() != string.Empty)
                        {
                            int result = 0;
                            if (int.TryParse(dr["IsTaxTrackedOnSales"].ToString(), out result))
                            {
                                dtl.IsTaxTrackedOnSales = Convert.ToInt32(dr["IsTaxTrackedOnSales"].ToString()) > 0 ? "true" : "false";
                            }
                            else
                            {
                                string invalidtext = string.Empty;
                                if (dr["IsTaxTrackedOnSales"].ToString().ToLower() == "true")
                                {
                                    dtl.IsTaxTrackedOnSales = dr["IsTaxTrackedOnSales"].ToString().ToLower();
                                }
                                else if (dr["IsTaxTrackedOnSales"].ToString().ToLower() != "false")
                                {
                                    invalidtext = "invalid";
                                }
                                else
                                {
                                    dtl.IsTaxTrackedOnSales = dr["IsTaxTrackedOnSales"].ToString().ToLower();
                                }
                                if (invalidtext != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This IsTaxTrackedOnSales (" + dr["IsTaxTrackedOnSales"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result1) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result1) == "Ignore")
                                        {
                                            dtl.IsTaxTrackedOnSales = dr["IsTaxTrackedOnSales"].ToString();
                                        }
                                        else if (Convert.ToString(result1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            dtl.IsTaxTrackedOnSales = dr["IsTaxTrackedOnSales"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        dtl.IsTaxTrackedOnSales = dr["IsTaxTrackedOnSales"].ToString();
                                    }

                                }
                            }

                        }
                    }
                    // The sales tax account name uses the 159-character limit and the same
                    // two-step Ignore build as the purchases account.
                    if (dt.Columns.Contains("TaxOnSalesAccountFullName") && dr["TaxOnSalesAccountFullName"].ToString() != string.Empty)
                    {
                        if (dr["TaxOnSalesAccountFullName"].ToString().Length > 159)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This TaxOnSalesAccount FullName  (" + dr["TaxOnSalesAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    dtl.TaxOnSalesAccountRef = new QuickBookEntities.TaxOnSalesAccountRef(dr["TaxOnSalesAccountFullName"].ToString());
                                    if (dtl.TaxOnSalesAccountRef.FullName == null)
                                    {
                                        dtl.TaxOnSalesAccountRef.FullName = null;
                                    }
                                    else
                                    {
                                        dtl.TaxOnSalesAccountRef = new QuickBookEntities.TaxOnSalesAccountRef(dr["TaxOnSalesAccountFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.TaxOnSalesAccountRef = new QuickBookEntities.TaxOnSalesAccountRef(dr["TaxOnSalesAccountFullName"].ToString());
                                    if (dtl.TaxOnSalesAccountRef.FullName == null)
                                    {
                                        dtl.TaxOnSalesAccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                dtl.TaxOnSalesAccountRef = new QuickBookEntities.TaxOnSalesAccountRef(dr["TaxOnSalesAccountFullName"].ToString());
                                if (dtl.TaxOnSalesAccountRef.FullName == null)
                                {
                                    dtl.TaxOnSalesAccountRef.FullName = null;
                                }
                            }

                        }
                        else
                        {
                            dtl.TaxOnSalesAccountRef = new QuickBookEntities.TaxOnSalesAccountRef(dr["TaxOnSalesAccountFullName"].ToString());
                            if (dtl.TaxOnSalesAccountRef.FullName == null)
                            {
                                dtl.TaxOnSalesAccountRef.FullName = null;
                            }
                        }
                    }
                    // The tax-on-tax flag is the last flag column, and it uses the same
                    // number-or-true/false rules as the others.
                    if (dt.Columns.Contains("IsTaxOnTax"))
                    {
                        if (dr["IsTaxOnTax"].ToString() != "<None>" && dr["IsTaxOnTax"].ToString() != string.Empty)
                        {
                            int result = 0;
                            if (int.TryParse(dr["IsTaxOnTax"].ToString(), out result))
                            {
                                // For example 2 gives true and -1 gives false.
                                dtl.IsTaxOnTax = Convert.ToInt32(dr["IsTaxOnTax"].ToString()) > 0 ? "true" : "false";
                            }
                            else
                            {
                                string invalidtext = string.Empty;
                                if (dr["IsTaxOnTax"].ToString().ToLower() == "true")
                                {
                                    dtl.IsTaxOnTax = dr["IsTaxOnTax"].ToString().ToLower();
                                }
                                else if (dr["IsTaxOnTax"].ToString().ToLower() != "false")
                                {
                                    invalidtext = "invalid";
                                }
                                else
                                {
                                    dtl.IsTaxOnTax = dr["IsTaxOnTax"].ToString().ToLower();
                                }
                                if (invalidtext != string.Empty)
                                {
                                    if (!isIgnoreAll)
                                    {
                                        string strMessages = "This IsTaxOnTax (" + dr["IsTaxOnTax"].ToString() + ") is invalid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                        if (Convert.ToString(result1) == "Cancel")
                                        {
                                            continue;
                                        }
                                        else if (Convert.ToString(result1) == "No")
                                        {
                                            return null;
                                        }
                                        else if (Convert.ToString(result1) == "Ignore")
                                        {
                                            dtl.IsTaxOnTax = dr["IsTaxOnTax"].ToString();
                                        }
                                        else if (Convert.ToString(result1) == "Abort")
                                        {
                                            isIgnoreAll = true;
                                            dtl.IsTaxOnTax = dr["IsTaxOnTax"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        dtl.IsTaxOnTax = dr["IsTaxOnTax"].ToString();
                                    }

                                }
                            }

                        }
                    }
                    #endregion
                    #region Mapping Preferences
                    // The prefill account name allows 159 characters and is wrapped in a
                    // PrefillAccountRef.
                    if (dt.Columns.Contains("PrefillAccountFullName") && dr["PrefillAccountFullName"].ToString() != string.Empty)
                    {
                        if (dr["PrefillAccountFullName"].ToString().Length > 159)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This PrefillAccount FullName   (" + dr["PrefillAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    dtl.PrefillAccountRef = new QuickBookEntities.PrefillAccountRef(dr["PrefillAccountFullName"].ToString());
                                    if (dtl.PrefillAccountRef.FullName == null)
                                    {
                                        dtl.PrefillAccountRef.FullName = null;
                                    }
                                    else
                                    {
                                        dtl.PrefillAccountRef = new QuickBookEntities.PrefillAccountRef(dr["PrefillAccountFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.PrefillAccountRef = new QuickBookEntities.PrefillAccountRef(dr["PrefillAccountFullName"].ToString());
                                    if (dtl.PrefillAccountRef.FullName == null)
                                    {
                                        dtl.PrefillAccountRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                dtl.PrefillAccountRef = new QuickBookEntities.PrefillAccountRef(dr["PrefillAccountFullName"].ToString());
                                if (dtl.PrefillAccountRef.FullName == null)
                                {
                                    dtl.PrefillAccountRef.FullName = null;
                                }
                            }

                        }
                        else
                        {
                            dtl.PrefillAccountRef = new QuickBookEntities.PrefillAccountRef(dr["PrefillAccountFullName"].ToString());
                            if (dtl.PrefillAccountRef.FullName == null)
                            {
                                dtl.PrefillAccountRef.FullName = null;
                            }
                        }
                    }
                    // The currency name allows 159 characters. It is the last column mapped, so a
                    // Cancel here still discards every field of the row that has already been
                    // mapped.
                    if (dt.Columns.Contains("CurrencyFullName") && dr["CurrencyFullName"].ToString() != string.Empty)
                    {
                        if (dr["CurrencyFullName"].ToString().Length > 159)
                        {
                            if (!isIgnoreAll)
                            {
                                string strMessages = "This Currency FullName   (" + dr["CurrencyFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult result1 = CommonUtilities.ShowMessage(strMessages, MessageBoxIcon.Warning);
                                if (Convert.ToString(result1) == "Cancel")
                                {
                                    continue;
                                }
                                else if (Convert.ToString(result1) == "No")
                                {
                                    return null;
                                }
                                else if (Convert.ToString(result1) == "Ignore")
                                {
                                    dtl.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString());
                                    if (dtl.CurrencyRef.FullName == null)
                                    {
                                        dtl.CurrencyRef.FullName = null;
                                    }
                                    else
                                    {
                                        // The rebuilt CurrencyRef holds the first 159 characters
                                        // of the currency name.
                                        dtl.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString().Substring(0, 159));
                                    }
                                }
                                else if (Convert.ToString(result1) == "Abort")
                                {
                                    isIgnoreAll = true;
                                    dtl.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString());
                                    if (dtl.CurrencyRef.FullName == null)
                                    {
                                        dtl.CurrencyRef.FullName = null;
                                    }
                                }
                            }
                            else
                            {
                                dtl.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString());
                                if (dtl.CurrencyRef.FullName == null)
                                {
                                    dtl.CurrencyRef.FullName = null;
                                }
                            }

                        }
                        else
                        {
                            dtl.CurrencyRef = new QuickBookEntities.CurrencyRef(dr["CurrencyFullName"].ToString());
                            if (dtl.CurrencyRef.FullName == null)
                            {
                                dtl.CurrencyRef.FullName = null;
                            }
                        }
                    }
                    #endregion
                    // Reached only when no dialog for this row answered Cancel or No. The entry is
                    // added with whatever fields were set, so a row of empty strings, which the
                    // null check above does not catch, still yields an entry with no fields set.
                    dtlColl.Add(dtl);
                    #endregion
                }
                else
                {
                    // A cancellation is pending: the rows collected so far are discarded and the
                    // log handling below is skipped.
                    return null;
                }
            }

            // The log folder is resolved only after every row has been mapped. Its value comes
            // from the LOGS application setting and replaces whatever the caller passed in
            // logDirectory. The setting must exist, because a missing key gives null and the
            // StartsWith call below then throws.
            logDirectory = ConfigurationManager.AppSettings.Get("LOGS");
            // A value that starts with the directory separator, such as \Logs, is treated as
            // relative to the application's startup folder and joined to it by plain string
            // concatenation.
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = Application.StartupPath + logDirectory;
                // Any failure while reading the OS name is swallowed, and the path is then left as
                // it was before redirection.
                try
                {
                    // When the startup folder lies under Program Files, the path is moved into the
                    // shared public Documents folder. The older Documents and Settings layout is
                    // used when the OS name contains XP. Replace is case-sensitive, so a path
                    // without that exact segment is left unchanged.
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
                { }
            }
            // The same redirection runs again when the folder does not exist, which covers
            // absolute LOGS values that point into Program Files. A relative value that was
            // already redirected above no longer contains the segment, so the second Replace
            // leaves it alone.
            if (!Directory.Exists(logDirectory))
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
                { }
                // CreateDirectory also creates any missing parent folders. An invalid or
                // unwritable path throws here, and nothing in this method catches that exception.
                Directory.CreateDirectory(logDirectory);
            }
            // GetFiles returns full paths, so the TI_Request test below is matched against the
            // folder path as well as the file name.
            string[] previousFiles = Directory.GetFiles(logDirectory);
            foreach (string fileToDelete in previousFiles)
            {
                if (fileToDelete.Contains("TI_Request"))
                {
                    // Request files from earlier runs are deleted before the new collection is
                    // returned; other files in the folder are left in place. If a delete fails,
                    // the exception leaves the method instead of the collection being returned.
                    File.Delete(fileToDelete);
                }
            }
            // The entries are returned in table order, without the empty and cancelled rows.
            return dtlColl;
        }
        #endregion
    }
}
